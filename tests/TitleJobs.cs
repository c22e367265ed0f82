/*
 * Drives the title scene through the Launch helpers. It checks saved settings, sliders, player
 * colour, weapon unlocks, hard mode, the shop, leaderboards, the review prompt, localisation,
 * frame rate and the fade helper. Settings travel through PlayerPrefs: a test writes keys,
 * relaunches with Launch.Title(false) so the title reads them, then checks slider values, UI texts
 * and Database fields. Store, leaderboard, dialog and URL calls are seen as console lines captured
 * by Launch.Output, and dialog answers are fed in with MNPopup.Answer.
 */
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleJobs
{
    /// <summary>
    /// Slider values in a fixed order: BGM, SE, then speed.
    /// </summary>
    static float[] Sliders()
    {
        return new[] { "BGMSlider", "SESlider", "SpeedSlider" }.Select(n => GameObject.Find(n).GetComponent<Slider>().value).ToArray();
    }

    static bool Interactable(string button)
    {
        return GameObject.Find(button).GetComponent<Button>().interactable;
    }

    [Fact]
    public void SavedSettingsLoadAtLaunch()
    {
        Launch.Title();
        // A fresh launch shows defaults of 8, 6 and 8, three gems and the normal shot selected.
        Assert.Equal(new[] { 8f, 6f, 8f }, Sliders());
        Assert.Equal("x3", Launch.Text("GemCount"));
        Assert.Equal("Selected", Launch.Text("NomalSelectedText"));

        PlayerPrefs.SetInt("bgmValue", 2);
        PlayerPrefs.SetInt("seValue", 9);
        PlayerPrefs.SetInt("playerSpeedValue", 5);
        PlayerPrefs.SetInt("gemNum", 12);
        // kantuuFlg marks that weapon as owned, so its button reads Select, and weaponFlg 1 makes
        // it the selected one; the unowned three-way still shows its 30-gem price.
        PlayerPrefs.SetInt("kantuuFlg", 1);
        PlayerPrefs.SetInt("weaponFlg", 1);
        Launch.Title(false);
        Assert.Equal(new[] { 2f, 9f, 5f }, Sliders());
        Assert.Equal("x12", Launch.Text("GemCount"));
        Assert.Equal("", Launch.Text("NomalSelectedText"));
        Assert.Equal("Selected", Launch.Text("KantuuSelectedText"));
        Assert.Equal("Select", Launch.Text("KantuuButtonText"));
        Assert.Equal("Gem x30", Launch.Text("3wayButtonText"));
    }

    [Fact]
    public void SlidersSaveVolumesAndTheNextGamesSpeed_AlsoAfterComingBackFromAGame()
    {
        // Going to a game and back home first checks that sliders still save after the title is
        // reloaded.
        Launch.Title();
        Launch.Game();
        Launch.Find<GameOver>().ReturnHome();
        EngineLoop.Run(3.2f);

        GameObject.Find("BGMSlider").GetComponent<Slider>().value = 3;
        GameObject.Find("SESlider").GetComponent<Slider>().value = 10;
        GameObject.Find("SpeedSlider").GetComponent<Slider>().value = 2;
        // Sliders save ints, and volumes are a tenth of them, so 3 gives 0.3 and 10 gives 1.
        Assert.Equal(new[] { 3, 10, 2 }, new[] { "bgmValue", "seValue", "playerSpeedValue" }.Select(k => PlayerPrefs.GetInt(k, 0)));
        Assert.Equal(0.3f, BGM.Instance.GetComponent<AudioSource>().volume, 3);
        Assert.Equal(1f, SE.Instance.GetComponent<AudioSource>().volume, 3);

        // Speed 2 shows up in the next game as a player Rigidbody2D mass of 1.
        Launch.Game();
        Assert.Equal(1f, GameObject.Find("Player").GetComponent<Rigidbody2D>().mass, 3);
    }

    [Fact]
    public void PlayerColourIsSavedAndWornInTheNextGame()
    {
        Launch.Title();
        // The colour name is saved under playerColor, and the next game tints the player image (1,
        // 0.56, 0.82) for Pink.
        Launch.Find<TitleManager>().ColorChange("Pink");
        Launch.Title(false);
        Assert.Equal("Pink", PlayerPrefs.GetString("playerColor", ""));
        Launch.Game();
        Assert.Equal(new Color(1f, 0.56f, 0.82f), GameObject.Find("Player").GetComponent<Image>().color);
    }

    [Fact]
    public void WeaponsUnlockWithGemsThenSelect()
    {
        Launch.Title();
        // With the three fresh gems both weapon buttons are locked, and a push spends nothing.
        Assert.False(Interactable("KantuuSelectButton"));
        Assert.False(Interactable("3waySelectButton"));
        Launch.Find<TitleManager>().BulletButtonPush(1);
        Assert.Equal(3, Database.gemNum);
        Assert.Equal("Gem x10", Launch.Text("KantuuButtonText"));

        PlayerPrefs.SetInt("gemNum", 40);
        Launch.Title(false);
        Assert.True(Interactable("KantuuSelectButton") && Interactable("3waySelectButton"));
        TitleManager title = Launch.Find<TitleManager>();
        // With 40 gems both unlock; the first push on each buys it (10 + 30 gems, leaving 0) and
        // sets its owned flag, while the normal shot stays selected.
        title.BulletButtonPush(1);
        title.BulletButtonPush(2);
        Assert.Equal(new[] { 0, 1, 1 }, new[] { "gemNum", "kantuuFlg", "threewayFlg" }.Select(k => PlayerPrefs.GetInt(k, -1)));
        Assert.Equal("Select", Launch.Text("3wayButtonText"));
        Assert.Equal("Selected", Launch.Text("NomalSelectedText"));

        // A push on an owned weapon selects it, moving the Selected label and saving weaponFlg.
        title.BulletButtonPush(2);
        Assert.Equal("", Launch.Text("NomalSelectedText"));
        Assert.Equal("Selected", Launch.Text("3waySelectedText"));
        Assert.Equal(2, PlayerPrefs.GetInt("weaponFlg", 0));
    }

    [Fact]
    public void HardModeShowsFromBestStageEightAndStartsAHardGame()
    {
        Launch.Title();
        // The hard-mode button is hidden on a fresh launch and shown once bestStage is 8.
        Assert.Null(GameObject.Find("HardModeButton"));
        PlayerPrefs.SetInt("bestStage", 8);
        Launch.Title(false);
        Assert.NotNull(GameObject.Find("HardModeButton"));

        string said = Launch.Output(() =>
        {
            Launch.Find<GameStart>().HardGameSceneStart();
            EngineLoop.Run(0.5f);
        });
        // After 0.5 s the start sound has played at the default SE volume and the title music is
        // partly faded; the main scene with the hard background loads by 1.1 s.
        Assert.Contains("sound: gameStartSe at volume 0.6", said);
        Assert.InRange(BGM.Instance.GetComponent<AudioSource>().volume, 0.3f, 0.5f);
        Assert.Equal("title", Launch.Scene);
        EngineLoop.Run(0.6f);
        Assert.Equal("main", Launch.Scene);
        Assert.True(Database.hardModeFlg);
        Assert.Equal("hardBackGround", GameObject.Find("BackGround").GetComponent<Image>().sprite.name);
    }

    static Product Product(string id)
    {
        // A product with the given id as both ids and empty metadata, fed straight to
        // ProcessPurchase.
        return new Product(new ProductDefinition(id, id), new ProductMetadata(""));
    }

    [Fact]
    public void ShopAnswersUnpaidAndOnlyAGrantedPurchaseGivesGems()
    {
        Launch.Title();
        Purchaser shop = Launch.Find<Purchaser>();
        string said = Launch.Output(() =>
        {
            shop.BuyGem10();
            shop.BuyGem30();
            shop.BuyMetalMode();
        });
        // Here the three buy calls each end in OnPurchaseFailed and grant nothing.
        Assert.Equal(3, said.Split("OnPurchaseFailed").Length - 1);
        Assert.Equal(3, Database.gemNum);
        Assert.Equal(0, Database.metalFlg);

        shop.PriceCheck();
        Assert.Equal(new[] { "¥120", "¥360", "¥240" }, new[] { "Gem10PriceText", "Gem30PriceText", "MetalModePriceText" }.Select(Launch.Text));

        // A granted gem10 takes the gems from 3 to 13, enough for the 10-gem weapon but not the
        // 30-gem one; gem30 then unlocks that too, and metalMode saves metalFlg.
        shop.ProcessPurchase(new PurchaseEventArgs(Product("gem10")));
        Assert.Equal(13, PlayerPrefs.GetInt("gemNum", 0));
        Assert.True(Interactable("KantuuSelectButton"));
        Assert.False(Interactable("3waySelectButton"));
        shop.ProcessPurchase(new PurchaseEventArgs(Product("gem30")));
        Assert.True(Interactable("3waySelectButton"));
        shop.ProcessPurchase(new PurchaseEventArgs(Product("metalMode")));
        Assert.Equal(1, PlayerPrefs.GetInt("metalFlg", 0));
    }

    [Fact]
    public void LeaderboardsGetTheSavedBestsAndShow()
    {
        Launch.Title();
        PlayerPrefs.SetInt("bestScore", 1200);
        PlayerPrefs.SetInt("bestStage", 5);
        PlayerPrefs.SetInt("hardBestScore", 300);
        PlayerPrefs.SetInt("hardBestStage", 2);
        // The four saved bests are reported under their leaderboard names when the ranking button
        // is pushed.
        string said = Launch.Output(() =>
        {
            Launch.Find<Ranking>().RankingButtonPush();
            EngineLoop.Run(0.1f);
        });
        Assert.Contains("leaderboards:", said);
        foreach (string board in new[] { "bestScore: 1200", "bestStageNumber: 5", "hardBestScore: 300", "hardBestStageNumber: 2" })
        {
            Assert.Contains(board, said);
        }

        // Pushed again after the title was left and loaded anew: each submit is reported once.
        SceneManager.LoadScene("title");
        EngineLoop.Run(0.1f);
        Launch.Find<Ranking>().RankingButtonPush();
        // Only the second push after the reload is captured, and it must give exactly 8 of each
        // report.
        said = Launch.Output(() => Launch.Find<Ranking>().RankingButtonPush());
        Assert.Equal(8, said.Split("Score submitted").Length - 1);
        Assert.Equal(8, said.Split(" submitted to ").Length - 1);
    }

    [Fact]
    public void ReviewIsAskedOnTheThirdLaunch()
    {
        Launch.Title();
        Launch.Title(false);
        // The first two launches pass quietly and the third shows the review dialog; rating gives
        // 5 gems (3 to 8), and the dialog does not come back.
        Assert.Contains("dialog: Like this game?", Launch.Output(() => Launch.Title(false)));
        MNPopup.Answer(MNDialogResult.RATED);
        Assert.Equal(8, PlayerPrefs.GetInt("gemNum", 0));
        Assert.DoesNotContain("dialog:", Launch.Output(() => Launch.Title(false)));

        PlayerPrefs.SetInt("reviewFlg", 2);
        Launch.Title(false);
        // Answering Remind on the launch after reviewFlg is set to 2 puts reviewFlg back at 0.
        MNPopup.Answer(MNDialogResult.REMIND);
        Assert.Equal(0, PlayerPrefs.GetInt("reviewFlg", -1));
    }

    [Fact]
    public void TitleTextsAreEnglishUnlessTheSystemIsJapanese()
    {
        Launch.Title();
        // English texts, with the colour label at font size 30; a launch under ja-JP switches them
        // to Japanese.
        Assert.Equal(new[] { "Select", "Gem x10", "Speed", "Player color" }, new[] { "NomalButtonText", "KantuuButtonText", "SpeedText", "ColorText" }.Select(Launch.Text));
        Assert.Equal(30, GameObject.Find("ColorText").GetComponent<Text>().fontSize);

        Launch.Japanese(() => Launch.Title());
        Assert.Equal(new[] { "選択", "宝石x10", "移動速度", "選択中" }, new[] { "NomalButtonText", "KantuuButtonText", "SpeedText", "NomalSelectedText" }.Select(Launch.Text));
    }

    [Fact]
    public void FrameRateIsSetAndFramesRunAtIt()
    {
        Launch.Title();
        // The title sets 60 frames per second, and the engine loop steps each frame by 1/60 s.
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(1 / 60f, Time.deltaTime, 5);
    }

    [Fact]
    public void DevelopersAppsPageOpens()
    {
        Launch.Title();
        // The developer-apps button reports opening the store's developer page.
        Assert.Contains("open URL: https://play.google.com/store/apps/developer?id=Sample+Studio", Launch.Output(() => Launch.Find<TitleManager>().JishaApplyPush()));
    }

    [Fact]
    public void FadeSampleFadesOutOverTwoSecondsThenLoadsScene1()
    {
        Launch.Title();
        // Scene1 loads between 1.9 and 2.1 s; the fade is still running then and has ended by
        // about 4.1 s.
        Launch.Find<FadeSample>().FadeScene();
        EngineLoop.Run(1.9f);
        Assert.Equal("title", Launch.Scene);
        EngineLoop.Run(0.2f);
        Assert.Equal("Scene1", Launch.Scene);
        Assert.True(FadeManager.Instance.isFading);
        EngineLoop.Run(2f);
        Assert.False(FadeManager.Instance.isFading);
    }
}
