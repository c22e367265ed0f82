using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes with a fade: out over the interval, load, then in over the same interval, in scaled
/// time. Kept across scene loads so the fade-in runs in the new scene.
/// </summary>
public class FadeManager : MonoBehaviour {

    static FadeManager instance;

    //暗転の濃さ。0で透明、1で真っ暗
    public float fadeAlpha;
    //フェード中かどうか
    public bool isFading;


    public static FadeManager Instance
    {
        get
        {
            //もしインスタンスが無ければシーン内から見つけて取得します。
            if (instance == null)
            {
                instance = (FadeManager)FindObjectOfType(typeof(FadeManager));

                //シーン内にFadeManagerオブジェクトが無ければ
                if (instance == null)
                {
                    Debug.LogError(typeof(FadeManager) + "is nothing");
                }
            }

            return instance;
        }
    }



    void Start () {

        if (this != Instance) {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);

    }

    //フェードしてからシーン移動
    public void LoadLevel(string scene, float interval)
    {
        StartCoroutine(TransScene(scene, interval));
    }

    IEnumerator TransScene(string scene, float interval)
    {
        isFading = true;

        //だんだん暗く
        for (float time = 0; time < interval; time += Time.deltaTime)
        {
            fadeAlpha = time / interval;
            yield return null;
        }
        fadeAlpha = 1;

        SceneManager.LoadScene(scene);

        //だんだん明るく
        for (float time = 0; time < interval; time += Time.deltaTime)
        {
            fadeAlpha = 1 - time / interval;
            yield return null;
        }
        fadeAlpha = 0;

        isFading = false;
    }


}
