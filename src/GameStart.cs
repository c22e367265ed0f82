/*
 * Title-screen button handlers that fade out the BGM, play the start sound, set the hard-mode flag
 * the main scene reads, and fade into that scene.
 */
using UnityEngine;

public class GameStart : MonoBehaviour
{
   //メインシーンへ。通常モード
    public void NomalGameSceneStart()
    {
        BGM.Instance.BgmFadeout();
        SE.Instance.GameStartSeStart();
        Database.hardModeFlg = false;
        FadeManager.Instance.LoadLevel("main", 1.0f);
    }

    //メインシーンへ。ハードモード
    public void HardGameSceneStart()
    {
        BGM.Instance.BgmFadeout();
        SE.Instance.GameStartSeStart();
        Database.hardModeFlg = true;
        FadeManager.Instance.LoadLevel("main", 1.0f);
    }
}
