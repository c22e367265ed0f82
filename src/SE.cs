/*
 * Plays the game's sound effects through the AudioSource on one persistent singleton. The Instance
 * getter finds the SE object in the scene on first use and caches it. Start destroys any other
 * copy and keeps the survivor across scene loads. It also sets the volume from Database.seValue.
 * The clear and game-over sounds are delayed by coroutines, and SePause and SeResume act on the
 * same source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SE : MonoBehaviour {

    static SE instance;

    //ゲームスタート時の音
    public AudioClip _gameStartSe;
    //ゲームクリア時の音
    public AudioClip _gameClearSe;
    //ゲームオーバー時の音
    public AudioClip _gameOverSe;
    //タイトルのボタン音
    public AudioClip _buttonClickSe;
    //自機死亡時
    public AudioClip _playerDeadSe;
    //自機、别のタマに当たった時
    public AudioClip _bulletHitSe;


    public static SE Instance
    {
        get
        {
            //もしインスタンスが無ければシーン内から見つけて取得します。
            if (instance == null)
            {
                // The lookup runs only while the cached reference is null, for example on first
                // access or after the cached object was destroyed.
                instance = (SE)FindObjectOfType(typeof(SE));

                //シーン内にSEオブジェクトが無ければ
                if (instance == null)
                {
                    //Debugで文とそれに型名を教えてくれます
                    Debug.LogError(typeof(SE) + "is nothing");
                }
            }

            return instance;
        }
    }



    // Use this for initialization
    void Start () {

        // Reading Instance here caches the first SE found. A second SE that arrives with a new
        // scene finds the survivor already cached and destroys its own object.
        if (this != Instance) {
            Destroy(this.gameObject);
            return;
        }
        
        DontDestroyOnLoad(this.gameObject);

      // Divides by 10 to reach the AudioSource range; for example, a seValue of 7 gives a volume
      // of 0.7.
      this.GetComponent<AudioSource>().volume = Database.seValue / 10.0f;

    }

    public void GameStartSeStart()
    {
        this.GetComponent<AudioSource>().PlayOneShot(_gameStartSe);
    }

    public void GameClearSeStart()
    {
        // The coroutine runs on this component, so the sound is lost if this object is destroyed
        // during the 0.5 s wait.
        StartCoroutine(GameClearSeDelay());
    }

    public IEnumerator GameClearSeDelay()
    {
        yield return new WaitForSeconds(0.5f);
        this.GetComponent<AudioSource>().PlayOneShot(_gameClearSe);
    }

    public void GameOverSeStart()
    {
        StartCoroutine(GameOverSeDelay());
    }

    IEnumerator GameOverSeDelay()
    {
        yield return new WaitForSeconds(1);
        this.GetComponent<AudioSource>().PlayOneShot(_gameOverSe);
    }

    public void ButtonClickSeStart()
    {
        this.GetComponent<AudioSource>().PlayOneShot(_buttonClickSe);
    }
    

    public void PlayerDeadSeStart()
    {
        this.GetComponent<AudioSource>().PlayOneShot(_playerDeadSe);
    }


    public void BulletHitSeStart()
    {
        this.GetComponent<AudioSource>().PlayOneShot(_bulletHitSe);
    }


    public void SePause()
    {
        
        // Delayed sounds still waiting in GameClearSeDelay or GameOverSeDelay are not cancelled by
        // this.
        this.GetComponent<AudioSource>().Pause();

    }


    public void SeResume()
    {
        this.GetComponent<AudioSource>().UnPause();

    }


}
