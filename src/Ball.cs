/*
 * Controls one bouncing ball. A bullet hit splits it into two smaller balls of the same colour, or
 * destroys it outright at its final size; it also handles contact with the player, the floor and
 * the walls. Shared state lives in Database static fields: every bullet hit adds 100 to newScore
 * and may re-enable firing, and final-size hits count destroyBallNum down toward the stage-clear
 * effect. A player hit either spends a metal charge or costs a life, and the last life saves best
 * scores and triggers game over. A coroutine keeps the ball from staying above y 6.1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Prefab instantiated twice per split; each copy's Ball component is given this ball's force,
    /// colour and the next tag in the size sequence.
    /// </summary>
    public GameObject newBall;
    public GameObject exprosionObject;
    public GameObject stageClearObject;
    public Color ThisBallColor;
    /// <summary>
    /// Horizontal force magnitude, handed unchanged to every child ball; walls push back with twice
    /// this value.
    /// </summary>
    public int addforcePower;
    /// <summary>
    /// Found by name in Start and used as the parent for every explosion, gem and child ball
    /// spawned here.
    /// </summary>
    private GameObject panel;
    public GameObject GemDropObject;
    /// <summary>
    /// Set on the first floor contact so the bounce material is replaced only once per ball.
    /// </summary>
    private bool boundFlg;

    // Use this for initialization
    void Start()
    {
        panel = GameObject.Find("Panel");
        StartCoroutine(BallFound());
    }

    //画面外に行かないように。
    private IEnumerator BallFound()
    {
        while (true)
        {
            // Checked once per second rather than every frame; a ball above 6.1 is snapped to x 0,
            // y 6.1, so it also jumps to the horizontal centre.
            yield return new WaitForSeconds(1);
            if (transform.position.y > 6.1f)
            {

                transform.position = new Vector2(0, 6.1f);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.name == "Yuka")
        {
            // Only the first floor contact swaps the material: a frictionless one with bounciness
            // 0.99 replaces the height-based material a split child was given in PhysicsSetting.
            if (boundFlg)
            {
                return;
            }

            boundFlg = true;

            //摩擦設定した物を取得。
            PhysicsMaterial2D TmpPhysicsSetting = new PhysicsMaterial2D();
            TmpPhysicsSetting.friction = 0f;
            TmpPhysicsSetting.bounciness = 0.99f;
            GetComponent<CircleCollider2D>().sharedMaterial = TmpPhysicsSetting;
        }

        //左の壁に当たった時。
        if (col.gameObject.name == "LeftKabe")
        {
            // Pushes the ball away from the wall with twice addforcePower, e.g. 300 becomes a push
            // of 600 to the right from the left wall.
            GetComponent<Rigidbody2D>().AddForce(new Vector2(addforcePower * 2, 0f));
        }
        //右の壁に当たった時。
        else if (col.gameObject.name == "RightKabe")
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(addforcePower * -2, 0f));
        }
        else if (col.gameObject.name == "Player")//プレイヤーに当たった時。
        {
            //メタル状態でない時。
            if (Database.metalFlg == 0)
            {
                GameObject TmpPlayerExprosion = Instantiate(exprosionObject);
                TmpPlayerExprosion.transform.SetParent(panel.transform, false);
                TmpPlayerExprosion.transform.position = new Vector2(col.gameObject.transform.position.x, col.gameObject.transform.position.y);
                Destroy(col.gameObject);
                BGM.Instance.BgmFadeout();
                Database.bgmStartFlg = false;
                SE.Instance.PlayerDeadSeStart();

                //今装備しているアイテムの取得。
                Database.metalFlg = PlayerPrefs.GetInt("metalFlg", 0);

            }
            else//メタル状態の時
            {
                // Each absorbed hit uses one charge; when none are left, the player's metal effect
                // and material are turned off.
                Database.metalFlg--;

                if (Database.metalFlg == 0)
                {
                    GameObject.Find("Player").GetComponent<_2dxFX_MetalFX>().enabled = false;
                    GameObject.Find("Player").GetComponent<Image>().material = null;
                }


                // Knocks the ball upward by 800 and returns early, so no life is lost.
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 800f));
                return;
            }

            //最後の残機が残っていた時。
            if (Database.lifeNum == 0)
            {
                DOTween.Play(GameObject.Find("GameOverText"));
                SE.Instance.GameOverSeStart();

                //通常モード時
                if (!Database.hardModeFlg)
                {
                    //ベストスコアの保存
                    if (PlayerPrefs.GetInt("bestScore", 0) < Database.newScore)
                    {
                        PlayerPrefs.SetInt("bestScore", Database.newScore);
                    }

                    //ベストスコアのステージ保存
                    if (PlayerPrefs.GetInt("bestStage", 0) < Database.ballNum)
                    {
                        PlayerPrefs.SetInt("bestStage", Database.ballNum);
                    }
                }
                else//ハードモード時
                {
                    //ベストスコアの保存
                    if (PlayerPrefs.GetInt("hardBestScore", 0) < Database.newScore)
                    {
                        PlayerPrefs.SetInt("hardBestScore", Database.newScore);
                    }

                    //ベストスコアのステージ保存
                    if (PlayerPrefs.GetInt("hardBestStage", 0) < Database.ballNum)
                    {
                        PlayerPrefs.SetInt("hardBestStage", Database.ballNum);
                    }
                }

                //リスタート出来る時
                if (!Database.restartFlg)
                {
                    Database.restartFlg = true;

                    if (Database.movieFlg)
                    {
                        StartCoroutine(MovieStart());
                    }
                }
            }
            else//最後の残機が残っていなかった時
            {
                Database.resetFlg = true;
            }

            Database.lifeNum--;
        }
        else if (col.gameObject.name == "NomalBullet(Clone)" ||
           col.gameObject.name == "KantuuBullet(Clone)" ||
           col.gameObject.name == "3wayLeftBullet(Clone)" ||
           col.gameObject.name == "3wayRightBullet(Clone)" ||
           col.gameObject.name == "3wayCenterBullet(Clone)"
           )//球が当たったら。
        {
            SE.Instance.BulletHitSeStart();

            // Every bullet hit scores 100, whatever the ball's size.
            Database.newScore += 100;

            // Normal and three-way centre bullets are destroyed and re-enable firing. Three-way
            // side bullets are destroyed without re-enabling it, and KantuuBullet(Clone) is
            // neither destroyed nor changes bulletFlg.
            if (col.gameObject.name == "NomalBullet(Clone)")
            {
                Database.bulletFlg = true;
                Destroy(col.gameObject);
            }
            else if (col.gameObject.name == "3wayLeftBullet(Clone)" ||
               col.gameObject.name == "3wayRightBullet(Clone)")
            {
               Destroy(col.gameObject);
            }
            else if (col.gameObject.name == "3wayCenterBullet(Clone)")
            {
                Database.bulletFlg = true;
                Destroy(col.gameObject);
            }

            // A 3rdBall in normal mode, or a 4thBall in hard mode, is the smallest size and is
            // removed instead of splitting.
            if (gameObject.tag == "3rdBall" && !Database.hardModeFlg)//通常モード時
            {
                Database.destroyBallNum--;

                int TmpGem;

                if (col.gameObject.name == "3wayLeftBullet(Clone)" ||
                   col.gameObject.name == "3wayRightBullet(Clone)" ||
                   col.gameObject.name == "3wayCenterBullet(Clone)"
                   )//球が当たったら。
                {
                    // Only a roll of 0 drops a gem. Because Random.Range with int arguments
                    // excludes its upper bound, the chance is 1 in 150 for three-way bullets and 1
                    // in 50 otherwise.
                    TmpGem = Random.Range(0, 150);
                }
                else
                {
                    TmpGem = Random.Range(0, 50);
                }              

                if (TmpGem == 0)
                {
                    GameObject GemDropTmpObject = Instantiate(GemDropObject);
                    GemDropTmpObject.transform.SetParent(panel.transform, false);
                    GemDropTmpObject.transform.position = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);

                    // The gem count is saved immediately, so the gem is kept even if the stage is
                    // never finished.
                    Database.gemNum++;
                    PlayerPrefs.SetInt("gemNum",Database.gemNum);
                }

                // Destroy takes effect at the end of the frame, so the clear check below still
                // runs in this call.
                Destroy(gameObject);

                //全部のボールが消えたかどうか。
                if (Database.destroyBallNum == 0)
                {
                    SE.Instance.GameClearSeStart();

                    //今装備しているアイテムの取得。
                    Database.metalFlg = PlayerPrefs.GetInt("metalFlg", 0);

                    GameObject TmpClearTextObject = GameObject.Find("ClearText");
                    DOTween.Play(TmpClearTextObject,"clear");
                }
            }
            else if(gameObject.tag == "4thBall" && Database.hardModeFlg)//ハードモード時
            {
                // Same removal, gem roll and clear check as the normal-mode branch, applied to
                // hard mode's smaller final size.
                Database.destroyBallNum--;

                int TmpGem;

                if (col.gameObject.name == "3wayLeftBullet(Clone)" ||
                   col.gameObject.name == "3wayRightBullet(Clone)" ||
                   col.gameObject.name == "3wayCenterBullet(Clone)"
                   )//球が当たったら。
                {
                    TmpGem = Random.Range(0, 150);
                }
                else
                {
                    TmpGem = Random.Range(0, 50);
                }

                if (TmpGem == 0)
                {
                    GameObject GemDropTmpObject = Instantiate(GemDropObject);
                    GemDropTmpObject.transform.SetParent(panel.transform, false);
                    GemDropTmpObject.transform.position = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y);

                    Database.gemNum++;
                    PlayerPrefs.SetInt("gemNum", Database.gemNum);
                }

                Destroy(gameObject);

                //全部のボールが消えたかどうか。
                if (Database.destroyBallNum == 0)
                {
                    SE.Instance.GameClearSeStart();

                    //今装備しているアイテムの取得。
                    Database.metalFlg = PlayerPrefs.GetInt("metalFlg", 0);

                    GameObject TmpClearTextObject = GameObject.Find("ClearText");
                    DOTween.Play(TmpClearTextObject, "clear");
                }
            }
            else
            {
                //球を増やす
                GameObject newLeftBall = Instantiate(newBall);	//画面のどこかに召喚
                // Both children spawn 0.5 left and right of this ball and 0.2 higher, at
                // two-thirds of its scale; e.g. a scale of 1.5 gives 1.0, then about 0.67.
                GameObject newRightBall = Instantiate(newBall);	//画面のどこかに召喚
                newLeftBall.transform.SetParent(panel.transform, false);
                newRightBall.transform.SetParent(panel.transform, false);
                newLeftBall.transform.position = new Vector2(transform.position.x - 0.5f, transform.position.y + 0.2f);
                newRightBall.transform.position = new Vector2(transform.position.x + 0.5f, transform.position.y + 0.2f);


                newLeftBall.transform.localScale = new Vector2(transform.localScale.x / 1.5f, transform.localScale.y / 1.5f);
                newRightBall.transform.localScale = new Vector2(transform.localScale.x / 1.5f, transform.localScale.y / 1.5f);
                // Opposite horizontal pushes of addforcePower send the two children apart.
                newLeftBall.GetComponent<Rigidbody2D>().AddForce(new Vector2(-addforcePower, 0f));
                newRightBall.GetComponent<Rigidbody2D>().AddForce(new Vector2(addforcePower, 0f));
                newLeftBall.GetComponent<Ball>().addforcePower = addforcePower;
                newRightBall.GetComponent<Ball>().addforcePower = addforcePower;
                // Each child's bounciness depends on this ball's height when it split; see
                // PhysicsSetting.
                newLeftBall.GetComponent<CircleCollider2D>().sharedMaterial = PhysicsSetting();
                newRightBall.GetComponent<CircleCollider2D>().sharedMaterial = PhysicsSetting();
                newLeftBall.GetComponent<SpriteRenderer>().color = ThisBallColor;
                newLeftBall.GetComponent<Ball>().ThisBallColor = ThisBallColor;
                newRightBall.GetComponent<SpriteRenderer>().color = ThisBallColor;
                newRightBall.GetComponent<Ball>().ThisBallColor = ThisBallColor;

                // Tags advance 1st to 2nd, then 2nd to 3rd, and anything else becomes 4th. Because
                // normal mode removes 3rdBall instead of splitting it, 4thBall appears only in
                // hard mode.
                if (gameObject.tag == "1stBall")
                {
                    newLeftBall.tag = "2ndBall";
                    newRightBall.tag = "2ndBall";
                }
                else if (gameObject.tag == "2ndBall")
                {
                    newLeftBall.tag = "3rdBall";
                    newRightBall.tag = "3rdBall";
                }
                else
                {
                    newLeftBall.tag = "4thBall";
                    newRightBall.tag = "4thBall";
                }

                Destroy(gameObject);
            }
        }
    }

    //物理マテリアル設定。
    public PhysicsMaterial2D PhysicsSetting()
    {
        //摩擦設定した物を取得。
        PhysicsMaterial2D TmpPhysicsSetting = new PhysicsMaterial2D();
        // Balls that split lower get bouncier children, from 1 above y 3 up to 1.85 at or below y
        // -2. The first threshold the y exceeds wins: y 0.7 gives 1.4, and y exactly 3 gives 1.1.
        // Values above 1 gain height on each bounce until the first floor contact installs the
        // 0.99 material.
        TmpPhysicsSetting.friction = 0f;

        float TmpY = transform.position.y;

        if (TmpY > 3f)
        {
            TmpPhysicsSetting.bounciness = 1f;
        }
        else if (TmpY > 2.5f)
        {
            TmpPhysicsSetting.bounciness = 1.1f;
        }
        else if (TmpY > 2f)
        {
            TmpPhysicsSetting.bounciness = 1.15f;
        }
        else if (TmpY > 1.5f)
        {
            TmpPhysicsSetting.bounciness = 1.2f;
        }
        else if (TmpY > 1f)
        {
            TmpPhysicsSetting.bounciness = 1.25f;
        }
        else if (TmpY > 0.5f)
        {
            TmpPhysicsSetting.bounciness = 1.4f;
        }
        else if (TmpY > 0f)
        {
            TmpPhysicsSetting.bounciness = 1.45f;
        }
        else if (TmpY > -0.5f)
        {
            TmpPhysicsSetting.bounciness = 1.5f;
        }
        else if (TmpY > -1f)
        {
            TmpPhysicsSetting.bounciness = 1.55f;
        }
        else if (TmpY > -1.5f)
        {
            TmpPhysicsSetting.bounciness = 1.7f;
        }
        else if (TmpY > -2f)
        {
            TmpPhysicsSetting.bounciness = 1.8f;
        }
        else
        {
            TmpPhysicsSetting.bounciness = 1.85f;
        }

        return TmpPhysicsSetting;
    }

    private IEnumerator MovieStart()
    {
        // Waits one second after the game-over hit before starting the reward video.
        yield return new WaitForSeconds(1f);

        AdfurikunMovieRewardUtility AD = GameObject.Find("AdfurikunMovieRewardUtility").GetComponent<AdfurikunMovieRewardUtility>();
        AD.playMovieReward();

        // Cleared so the owed video plays only once per video continue.
        Database.movieFlg = false;
    }
}
