/*
 * Plays background music through the AudioSource on its own object and keeps one instance across
 * scene loads. A clip starts from the top at the volume taken from Database.bgmValue. A fade
 * coroutine lowers that volume to zero over _fadeTime, then stops the source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BGM : MonoBehaviour {

    static BGM instance;

    //タイトルの曲
    public AudioClip _titleBgm;
    //ゲーム中の曲
    public AudioClip _mainBgm;

    //フェードアウトにかける秒数
    public float _fadeTime = 1.0f;


    public static BGM Instance
    {
        get
        {
            //もしインスタンスが無ければシーン内から見つけて取得します。
            if (instance == null)
            {
                // Found once and cached; once the cached object is destroyed, the next call
                // searches again.
                instance = (BGM)FindObjectOfType(typeof(BGM));

                //シーン内にBGMオブジェクトが無ければ
                if (instance == null)
                {
                    Debug.LogError(typeof(BGM) + "is nothing");
                }
            }

            return instance;
        }
    }



    // Use this for initialization
    void Start () {

        // A copy that arrives with a later scene sees the kept instance and removes its own
        // object.
        if (this != Instance) {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);

    }

    public void TitleBgmStart()
    {
        BgmStart(_titleBgm);
    }

    public void MainBgmStart()
    {
        BgmStart(_mainBgm);
    }

    //曲を最初から設定の音量で流す
    void BgmStart(AudioClip clip)
    {
        //フェードアウト中なら止める
        StopAllCoroutines();
        AudioSource source = this.GetComponent<AudioSource>();
        source.clip = clip;
        // A setting of 7 gives a volume of 0.7.
        source.volume = Database.bgmValue / 10.0f;
        source.Play();
    }

    public void BgmFadeout()
    {
        StartCoroutine(BgmFadeoutDelay());
    }

    IEnumerator BgmFadeoutDelay()
    {
        AudioSource source = this.GetComponent<AudioSource>();
        float startVolume = source.volume;

        for (float time = 0; time < _fadeTime; time += Time.deltaTime)
        {
            source.volume = startVolume * (1 - time / _fadeTime);
            yield return null;
        }

        // The last pass of the loop ran with time below _fadeTime, so the volume is still above
        // zero until this line.
        source.volume = 0;
        source.Stop();
    }


    public void BgmPause()
    {

        this.GetComponent<AudioSource>().Pause();

    }


    public void BgmResume()
    {
        this.GetComponent<AudioSource>().Play();

    }


}
