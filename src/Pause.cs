/*
 * Pausing sets Time.timeScale to 0 along with pausing BGM and SE, and resuming sets it back to 1;
 * the pause canvas is shown or hidden to match. Returning home resets the run state and restores
 * the time scale first, because timeScale carries over across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Pause : MonoBehaviour
{
    public GameObject pouseCanvas;

    //ポーズ。
    public void PauseButtonPush()
    {
        Time.timeScale = 0;
        //bgmを止める。
        BGM.Instance.BgmPause();
        //seを止める。
        SE.Instance.SePause();

        //ポーズ画面表示。
        pouseCanvas.SetActive(true);
    }

    //再開ボタンを押した時
    public void ResumeButtonPush()
    {
        Time.timeScale = 1;
        //bgmを再開。
        BGM.Instance.BgmResume();
        //seを再開。
        SE.Instance.SeResume();

        //ポーズ画面非表示。
        pouseCanvas.SetActive(false);
    }

    //ホーム画面へボタンを押した時
    public void HomeButtonPush()
    {
        Database.ballNum = 1;
        Database.newScore = 0;
        Database.lifeNum = 2;
        Database.movieFlg = false;
        Time.timeScale = 1;
        Database.bgmStartFlg = false;
        // Stops any fade already running on FadeManager before starting a near-instant fade to the
        // title scene.
        FadeManager.Instance.StopAllCoroutines();
        FadeManager.Instance.LoadLevel("title",0.01f);

    }
}
