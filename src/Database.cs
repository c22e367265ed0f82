/*
 * Holds game-wide state in static fields that every script reads and writes, and these survive
 * scene loads. Run defaults are set here, such as two lives and stage one. Awake reloads the saved
 * settings and equipment from PlayerPrefs, and uses defaults when a key was never saved: three
 * gems, BGM 8, SE 6, speed 8 and a black player. lifeNum, ballNum and newScore are not reloaded;
 * other scripts reset them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Database : MonoBehaviour
{
    public static bool restartFlg = true;
    public static int lifeNum = 2;
    //球が打てるかどうか判定するフラグ
    public static bool bulletFlg = true;
    public static bool connectCheck;
    public static int ballNum = 1;
    public static int newScore;
    public static int destroyBallNum;
    public static int gemNum;
    public static bool movieFlg;
    public static int metalFlg;
    //プレイヤーの色
    public static string playerColor = "Black";

    //bgmの値取得
    public static int bgmValue;

    //seの値取得
    public static int seValue;

    //プレイヤーの速度取得
    public static int playerSpeedValue;

    //bgmスタートフラグ
    public static bool bgmStartFlg;

    //武器フラグ
    public static int weaponFlg;

    //貫通フラグ
    public static int kantuuFlg;

    //3wayフラグ
    public static int threewayFlg;

    //ハードモードフラグ
    public static bool hardModeFlg;

    //リセットフラグ
    public static bool resetFlg;

    void Awake()
    {
        //装備してるアイテム取得。
        metalFlg = PlayerPrefs.GetInt("metalFlg",0);

        //宝石の取得。
        gemNum = PlayerPrefs.GetInt("gemNum", 3);

        //bgmの取得
        bgmValue = PlayerPrefs.GetInt("bgmValue", 8);

        //seの取得
        seValue = PlayerPrefs.GetInt("seValue", 6);

        //プレイヤーの速度取得。
        playerSpeedValue = PlayerPrefs.GetInt("playerSpeedValue",8);

        //武器フラグの取得。
        weaponFlg = PlayerPrefs.GetInt("weaponFlg", 0);

        //貫通フラグの取得。
        kantuuFlg = PlayerPrefs.GetInt("kantuuFlg", 0);

        //3wayフラグの取得。
        threewayFlg = PlayerPrefs.GetInt("threewayFlg", 0);

        //プレイヤーの色取得。
        playerColor = PlayerPrefs.GetString("playerColor", "Black");
    }
}
