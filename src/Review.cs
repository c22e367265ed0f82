/*
 * Shows a rate-the-app dialog once the persistent reviewFlg counter reaches 2, and grants five
 * gems when the player rates. Start keeps the first instance as Instance and advances the counter.
 * When it opens the dialog, the dialog is a MobileNativeRateUs in Japanese or English, and its
 * close event goes to OnRatePopUpClose.
 */
using UnityEngine;

public class Review : MonoBehaviour {

    public static Review Instance;

    string appleId = "YOUR_APPLE_APP_ID";//アプリのダウンロードのためのID。
    string androidUrl = "https://play.google.com/store/apps/details?id=jp.co.telbedex.splitcircle";//パッケージ名

    void Start () {
        if (null == Instance)
        {
            Instance = this;
            
            // The counter runs 0, 1, 2 over successive starts. At 2 the dialog opens and the value
            // becomes 3. From then on neither branch matches, so no dialog appears unless REMIND
            // resets it.
            int flg = PlayerPrefs.GetInt("reviewFlg", 0);

            if (flg == 2)
            {
                flg += 1;
                // The value is saved before the dialog opens, so the dialog counts as shown even
                // if the app closes while it is up.
                PlayerPrefs.SetInt("reviewFlg",flg);
                string msg = "Split Circleにレビューをして頂けたら\n宝石を5個プレゼント！";

                MobileNativeRateUs iosAppREview = null;
                if (Application.systemLanguage == SystemLanguage.Japanese)
                {
                    iosAppREview = new MobileNativeRateUs("レビューのお願い", msg, "レビューをする", "また後で", "遠慮します");
                }
                else
                {
                    iosAppREview = new MobileNativeRateUs("Like this game?", "Please rate to support future updates!");
                }

                iosAppREview.SetAppleId(appleId);
                iosAppREview.SetAndroidAppUrl(androidUrl);
                iosAppREview.Start();

                iosAppREview.OnComplete += OnRatePopUpClose;

            }
            else if (flg < 2)
            {
                //レビュー数を増やす
                flg += 1;
                PlayerPrefs.SetInt("reviewFlg", flg);
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
        //ゲーム開始時にこのスクリプトを既にアタッチしているシーン(GameStart)から載せ移す
        DontDestroyOnLoad(this.gameObject);
    }

    void OnRatePopUpClose(MNDialogResult result)
    {
        switch (result)
        {
            //Button 1
            case MNDialogResult.RATED:

                // The new gem total is written to PlayerPrefs immediately, so the reward survives
                // a restart.
                Database.gemNum += 5;
                PlayerPrefs.SetInt("gemNum", Database.gemNum);

                Debug.Log("Rate Option picked");

                break;
            //Button 2
            case MNDialogResult.REMIND:

                // Resetting to 0 restarts the count, so the dialog opens again on the third
                // following start.
                PlayerPrefs.SetInt("reviewFlg", 0);

                Debug.Log("Remind Option picked");
                break;
            //Button 3
            case MNDialogResult.DECLINED:
                Debug.Log("Declined Option picked");
                break;
        }
    }


}
