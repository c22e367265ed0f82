// The engine player's part: loads the first scene, then reads the player's input from standard
// input, one command a line, until the input ends (README.md lists the commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text commands. Each non-blank line is echoed with "&gt; " and split into at
/// most three words, and Run picks an action from the first word: frame stepping, touch input,
/// reflective button clicks, slider values, simulated collisions, dialog answers or a dump of the
/// screen. A missing word, an unparsable number or an argument that cannot be converted prints "bad
/// command". Any other exception is logged through Debug.LogError, and the loop goes on to the next
/// line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        SceneManager.LoadScene("title");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                // With a count of three, the third word keeps its inner spaces: "click X.Y hello
                // world" gives click, X.Y and "hello world". Doubled spaces between words are
                // dropped.
                Run(line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidCastException)
            {
                Console.WriteLine("bad command: " + line.Trim());
            }
            catch (Exception e)
            {
                // As Unity does, a script's exception is logged and the game goes on.
                Debug.LogError(e.GetType().Name + ": " + e.Message);
            }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                EngineLoop.Run(Number(words[1]));
                break;
            case "touch":
                Input.Touch(Number(words[1]));
                break;
            case "release":
                Input.Release();
                break;
            case "click":
                // The third word, when present, is the single argument for the clicked method;
                // without it, Click gets null.
                Click(words[1], words.Length > 2 ? words[2] : null);
                break;
            case "slide":
                Slider slider = GameObject.Find(words[1])?.GetComponent<Slider>();
                if (slider == null)
                {
                    Console.WriteLine("no slider named " + words[1]);
                    break;
                }
                slider.value = Number(words[2]);
                break;
            case "hit":
                GameObject target = GameObject.Find(words[1]), other = GameObject.Find(words[2]);
                if (target == null || other == null)
                {
                    // Names the first of the two that was not found.
                    Console.WriteLine("no object named " + (target == null ? words[1] : words[2]));
                }
                else if (!EngineLoop.SendMessage(target, "OnCollisionEnter2D", new Collision2D(other)))
                {
                    Console.WriteLine(words[1] + " takes no contacts");
                }
                break;
            case "answer":
                MNDialogResult result;
                // Enum.TryParse is case-sensitive here, so "yes" fails and "YES" works; a number
                // such as "1" also parses, to NO.
                if (!Enum.TryParse(words[1], out result))
                {
                    Console.WriteLine("no such answer: " + words[1]);
                }
                else if (!MNPopup.Answer(result))
                {
                    Console.WriteLine("no dialog is open");
                }
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>A button press: the public method of the active component of that type.</summary>
    static void Click(string target, string argument)
    {
        // For "TitleManager.SEValueChange" the type is TitleManager and the method is
        // SEValueChange. With no dot, dot is -1, so the whole word serves as both the type name
        // and the method name.
        int dot = target.LastIndexOf('.');
        string typeName = dot < 0 ? target : target.Substring(0, dot);
        // Searches the assembly that holds Database, matching the simple or the full name; when
        // two types share a simple name, the first one that GetTypes returns is used.
        Type type = typeof(Database).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName || t.FullName == typeName);
        Component component = type == null ? null : UnityEngine.Object.FindObjectOfType(type) as Component;
        // Only public instance methods count; an overloaded name makes GetMethod throw
        // AmbiguousMatchException, which Main logs.
        MethodInfo method = type?.GetMethod(target.Substring(dot + 1), BindingFlags.Public | BindingFlags.Instance);
        if (component == null || method == null)
        {
            Console.WriteLine("nothing to click: " + target);
            return;
        }
        ParameterInfo[] parameters = method.GetParameters();
        // Only the first parameter is filled, converted with the invariant culture, so "2.5"
        // becomes the float 2.5. A missing argument for a value-type parameter throws
        // InvalidCastException, which Main reports as a bad command.
        object[] args = parameters.Length == 0 ? new object[0] : new[] { Convert.ChangeType(argument, parameters[0].ParameterType, CultureInfo.InvariantCulture) };
        try
        {
            method.Invoke(component, args);
        }
        catch (TargetInvocationException e)
        {
            // Unwraps the script's own exception so that the log line has the same form as the one
            // Main writes.
            Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
        }
    }

    /// <summary>The screen: the scene, then each active object and what a player sees of it.</summary>
    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (GameObject go in EngineLoop.ActiveObjects)
        {
            List<string> seen = new List<string>();
            Text text = go.GetComponent<Text>();
            if (text != null)
            {
                // Line breaks are escaped so that each object stays on one output line.
                seen.Add("text \"" + text.text.Replace("\n", "\\n") + "\" size " + text.fontSize);
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                seen.Add("slider " + slider.value.ToString(CultureInfo.InvariantCulture));
            }
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                seen.Add(button.interactable ? "button" : "button not interactable");
            }
            Image image = go.GetComponent<Image>();
            if (image != null)
            {
                seen.Add("image " + (image.sprite == null ? "none" : image.sprite.name) + " " + image.color + (image.material == null ? "" : " material " + image.material.name));
            }
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null)
            {
                seen.Add("sprite " + (sprite.sprite == null ? "none" : sprite.sprite.name) + " " + sprite.color);
            }
            AudioSource source = go.GetComponent<AudioSource>();
            if (source != null)
            {
                string state = source.isPaused ? "paused" : source.isPlaying ? "playing" : "stopped";
                // The format drops trailing zeros: 0.333 prints as 0.33, and 1 prints as 1.
                seen.Add("sound " + (source.clip == null ? "none" : source.clip.name) + " " + state + " at volume " + source.volume.ToString("0.##", CultureInfo.InvariantCulture));
            }
            if (go.tag != "Untagged")
            {
                seen.Add("tag " + go.tag);
            }
            Console.WriteLine("  " + go.name + " " + go.transform.position + (seen.Count > 0 ? ": " + string.Join(", ", seen) : ""));
        }
    }

    static float Number(string word)
    {
        // Uses the invariant culture: "0.5" parses on any machine, while "0,5" throws
        // FormatException and becomes a bad command.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }
}
