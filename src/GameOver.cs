/*
 * Runs the game-over panel. At start it shows either the gem counter or the video option,
 * depending on whether any gems are held, translates labels on non-Japanese systems, and hides the
 * restart button when restartFlg is false. The restart button opens a native dialog whose answer
 * either spends a gem or sets movieFlg, so Ball plays a reward video at a later game over, and
 * then reloads the main scene with two lives. Update also watches resetFlg, which Ball sets when a
 * life is lost with lives left, and reloads the stage one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{
    public GameObject restartObject;

    // Use this for initialization
    void Start()
    {
        // With no gems the only continue is the video, so the gem display is hidden; with gems,
        // the standalone video label is hidden and the gem text offers both.
        if (Database.gemNum == 0)
        {
            GameObject.Find("Gem").SetActive(false);

            if (Application.systemLanguage != SystemLanguage.Japanese)
            {
                GameObject.Find("MovieWatch").GetComponent<Text>().text = "Watch Video";
            }
        }
        else
        {
            GameObject.Find("MovieWatch").SetActive(false);

            if (Application.systemLanguage != SystemLanguage.Japanese)
            {
                GameObject.Find("GemText").GetComponent<Text>().text = "-1 or Video";
            }
        }

        if (!Database.restartFlg)
        {
            restartObject.SetActive(false);
        }
    }

    void Update()
    {
        // resetFlg is a one-shot signal; clearing it before starting the coroutine stops a new
        // reload from starting on every later frame.
        if (Database.resetFlg)
        {
            Database.resetFlg = false;
            StartCoroutine(ReturnGame());

        }
    }

    //タイトルシーン表示。
    public void ReturnHome()
    {
        // Static fields would otherwise carry this run's stage, score and lives back into the next
        // game.
        Database.ballNum = 1;
        Database.newScore = 0;
        Database.lifeNum = 2;
        Database.bgmStartFlg = false;
        FadeManager.Instance.LoadLevel("title", 1.5f);
    }

    public void RestartButtonPush()
    {
        // With no gems the dialog offers only the video continue or cancel; with gems, YES spends
        // a gem and NO chooses the video.
        if (Database.gemNum == 0)
        {
            System.Action<MNDialogResult> action = OnDialogClose;

            MobileNativeDialog dialogWindow;
            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                dialogWindow = new MobileNativeDialog("コンティニュー", "プレイ後に動画を見て\nコンティニューしますか？", "YES", "NO");
            }
            else
            {
                dialogWindow = new MobileNativeDialog("Continue", "Are you sure you want to continue to watch the video after the play?", "YES", "NO");
            }

            dialogWindow.OnComplete += action;
        }
        else
        {
            System.Action<MNDialogResult> action = OnDialogClose;

            MobileNativeDialog dialogWindow;
            if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                dialogWindow = new MobileNativeDialog("コンティニュー", "どちらでコンティニューしますか？", "宝石を１つ消費する", "プレイ後に動画を見る");
            }
            else
            {
                dialogWindow = new MobileNativeDialog("Continue", "Which do you want to continue?", "Consume one Gem", "Watch the video after play");
            }                    

            dialogWindow.OnComplete += action;
        }
    }

    //動画表示ボタンを押した時。
    private void OnDialogClose(MNDialogResult result)
    {
        //宝石を持っていない時。
        if (Database.gemNum == 0)
        {
            switch (result)
            {
                //YESボタンを押せばリスタート。
                case MNDialogResult.YES:
                    // The video itself is not shown here; Ball plays it when movieFlg is set and
                    // the restarted run ends.
                    Database.movieFlg = true;
                    RestartGame();
                    break;
                //NOボタンを押せば特に何も起こらない。
                case MNDialogResult.NO:
                    break;
            }
        }
        else//宝石を持っている時
        {
            switch (result)
            {
                //YESボタンを押せば宝石を消費してリスタート。
                case MNDialogResult.YES:
                    // The spent gem is saved at once, so closing the app does not bring it back.
                    Database.gemNum--;
                    PlayerPrefs.SetInt("gemNum", Database.gemNum);
                    RestartGame();
                    break;
                //NOボタンを押せば動画見て復活出来るように。
                case MNDialogResult.NO:
                    Database.movieFlg = true;
                    RestartGame();
                    break;
            }
        }
    }

    //ゲームやり直す。
    private void RestartGame()
    {
        // Clears restartFlg, which Ball checks at the next final death to set it back and play any
        // owed video.
        Database.lifeNum = 2;
        FadeManager.Instance.LoadLevel("main", 1.0f);
        Database.restartFlg = false;
    }

    //自動的にゲーム再開。
    private IEnumerator ReturnGame()
    {
        // Gives the death effect one second before the stage reloads with the remaining lives.
        yield return new WaitForSeconds(1);
        FadeManager.Instance.LoadLevel("main", 1.0f);
    }
}
