using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game keeps its state in statics and singletons, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the app as the host does and plays the player's part.</summary>
static class Launch
{
    static Launch()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt"));
    }

    /// <summary>A launch of the app into the title; fresh wipes what earlier launches saved.</summary>
    public static void Title(bool fresh = true)
    {
        EngineLoop.Reset();
        if (fresh)
        {
            PlayerPrefs.DeleteAll();
        }
        // A new process starts the statics at their first values.
        Database.restartFlg = true;
        Database.lifeNum = 2;
        Database.ballNum = 1;
        Database.newScore = 0;
        Database.movieFlg = false;
        Database.bgmStartFlg = false;
        Database.resetFlg = false;
        Database.hardModeFlg = false;
        SceneManager.LoadScene("title");
        EngineLoop.Run(0.1f);
    }

    /// <summary>From the title into a stage whose balls are out.</summary>
    public static void Game(bool hard = false)
    {
        if (hard)
        {
            Find<GameStart>().HardGameSceneStart();
        }
        else
        {
            Find<GameStart>().NomalGameSceneStart();
        }
        EngineLoop.Run(4.2f);
    }

    public static T Find<T>() where T : Component
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    public static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>The contact: the first ball's OnCollisionEnter2D with the named object.</summary>
    public static void Hit(string other)
    {
        EngineLoop.SendMessage(GameObject.Find("Ball(Clone)"), "OnCollisionEnter2D", new Collision2D(GameObject.Find(other)));
    }

    /// <summary>With the finger held, one frame fires a bullet, which hits the first ball.</summary>
    public static void Shoot()
    {
        EngineLoop.Frame();
        Hit("NomalBullet(Clone)");
    }

    /// <summary>What the game printed while the action ran.</summary>
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static void Japanese(Action action)
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
        try
        {
            action();
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
