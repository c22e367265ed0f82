// Stand-in for the scene files "title" and "main", which the Unity editor made and which are not
// here: what Unity would load from them is put in place in code. Only the objects, names,
// components, field links, prefabs and animation events that the scripts look up or use; art and
// sounds are blank placeholders with a name.
using System;
using System.Collections.Generic;
using CompleteProject;
using DG.Tweening;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class Scenes
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
        {
            { "title", TitleScene },
            { "main", MainScene }
        };

        /// <summary>An unknown name gives an empty scene.</summary>
        internal static void Build(string name)
        {
            Action build;
            if (scenes.TryGetValue(name, out build))
            {
                build();
            }
        }

        static void TitleScene()
        {
            new GameObject("Database").AddComponent<Database>();

            GameObject bgmObject = new GameObject("BGM");
            bgmObject.AddComponent<AudioSource>();
            BGM bgm = bgmObject.AddComponent<BGM>();
            bgm._titleBgm = new AudioClip("titleBgm");
            bgm._mainBgm = new AudioClip("mainBgm");

            GameObject seObject = new GameObject("SE");
            seObject.AddComponent<AudioSource>();
            SE se = seObject.AddComponent<SE>();
            se._gameStartSe = new AudioClip("gameStartSe");
            se._gameClearSe = new AudioClip("gameClearSe");
            se._gameOverSe = new AudioClip("gameOverSe");
            se._buttonClickSe = new AudioClip("buttonClickSe");
            se._playerDeadSe = new AudioClip("playerDeadSe");
            se._bulletHitSe = new AudioClip("bulletHitSe");

            new GameObject("FadeManager").AddComponent<FadeManager>();
            new GameObject("Review").AddComponent<Review>();
            new GameObject("FrameRate").AddComponent<FrameRate>().frameRate = 60;
            new GameObject("FadeSample").AddComponent<FadeSample>();

            GameObject hardModeButton = new GameObject("HardModeButton");
            hardModeButton.AddComponent<Button>();
            Localized(Label("HardModeButtonText", "ハード", hardModeButton), "Hard", 0);
            hardModeButton.SetActive(false);

            TitleManager titleManager = new GameObject("TitleManager").AddComponent<TitleManager>();
            titleManager._seObject = seObject;
            titleManager._hardModeObject = hardModeButton;
            titleManager._selectedText = new[] { Label("NomalSelectedText", ""), Label("KantuuSelectedText", ""), Label("3waySelectedText", "") };

            // The sliders' On Value Changed events, as set in the editor, pass the slider itself.
            Slider bgmSlider = new GameObject("BGMSlider").AddComponent<Slider>();
            bgmSlider.onValueChanged.AddListener(v => titleManager.BGMValueChange(bgmSlider));
            Slider seSlider = new GameObject("SESlider").AddComponent<Slider>();
            seSlider.onValueChanged.AddListener(v => titleManager.SEValueChange(seSlider));
            Slider speedSlider = new GameObject("SpeedSlider").AddComponent<Slider>();
            speedSlider.onValueChanged.AddListener(v => titleManager.SpeedValueChange(speedSlider));

            Label("NomalButtonText", "選択");
            Label("KantuuButtonText", "選択");
            Label("3wayButtonText", "選択");
            new GameObject("KantuuSelectButton").AddComponent<Button>();
            new GameObject("3waySelectButton").AddComponent<Button>();

            new GameObject("GameStart").AddComponent<GameStart>();
            Label("GemCount", "x0").gameObject.AddComponent<Gem>();

            Purchaser purchaser = new GameObject("Purchaser").AddComponent<Purchaser>();
            purchaser.gem10PriceText = Label("Gem10PriceText", "");
            purchaser.gem30PriceText = Label("Gem30PriceText", "");
            purchaser.metalModePriceText = Label("MetalModePriceText", "");

            new GameObject("Ranking").AddComponent<Ranking>();

            Localized(Label("NomalStartText", "ノーマル"), "Normal", 0);
            Localized(Label("SpeedText", "移動速度"), "Speed", 0);
            Localized(Label("ColorText", "プレイヤーの色"), "Player color", 30);
            Localized(Label("ShopText", "ショップ"), "Shop", 0);
            Localized(Label("MetalModeText", "メタルモード\n一度だけ敵のタマを防ぐ"), "Metal mode\nBlocks one ball once", 24);
        }

        static void MainScene()
        {
            new GameObject("Main Camera").AddComponent<Camera>();

            // The canvas panel: children placed with SetParent(panel, false) take its scale.
            GameObject panel = new GameObject("Panel");
            panel.transform.localScale = new Vector3(0.01f, 0.01f, 1);

            GameObject backGround = new GameObject("BackGround");
            backGround.AddComponent<Image>();
            backGround.AddComponent<GameBackGround>().backgrounds = new[] { new Sprite("normalBackGround"), new Sprite("hardBackGround") };

            GameObject playerObject = new GameObject("Player");
            playerObject.transform.position = new Vector3(0, -3);
            playerObject.AddComponent<Image>().material = new Material("MetalFX");
            playerObject.AddComponent<Rigidbody2D>();
            playerObject.AddComponent<Animator>();
            playerObject.AddComponent<_2dxFX_MetalFX>();
            Player player = playerObject.AddComponent<Player>();
            player.standUpSprite = new Sprite("playerStandUp");
            player.nomalBulletObject = BulletPrefab("NomalBullet", false);
            player.kantuuBulletObject = BulletPrefab("KantuuBullet", false);
            player.threeWayCenterBulletObject = BulletPrefab("3wayCenterBullet", false);
            player.threeWayLeftBulletObject = BulletPrefab("3wayLeftBullet", true);
            player.threeWayRightBulletObject = BulletPrefab("3wayRightBullet", true);

            new GameObject("Yuka").transform.position = new Vector3(0, -3.5f);
            new GameObject("LeftKabe").transform.position = new Vector3(-3, 0);
            new GameObject("RightKabe").transform.position = new Vector3(3, 0);

            GameObject gemDrop = new GameObject("GemDrop", false);
            gemDrop.AddComponent<SpriteRenderer>().sprite = new Sprite("gem");
            gemDrop.AddComponent<GemDrop>();

            GameObject explosion = new GameObject("Exprosion", false);
            explosion.AddComponent<SpriteRenderer>().sprite = new Sprite("exprosion");

            GameObject ballPrefab = new GameObject("Ball", false);
            ballPrefab.tag = "1stBall";
            ballPrefab.AddComponent<Rigidbody2D>();
            ballPrefab.AddComponent<CircleCollider2D>();
            ballPrefab.AddComponent<SpriteRenderer>().sprite = new Sprite("ball");
            Ball ball = ballPrefab.AddComponent<Ball>();
            ball.newBall = ballPrefab;
            ball.exprosionObject = explosion;
            ball.GemDropObject = gemDrop;

            StartInstantiate startInstantiate = new GameObject("StartInstantiate").AddComponent<StartInstantiate>();
            startInstantiate.ballObject = ballPrefab;
            startInstantiate.panel = panel;
            startInstantiate.stageText = Label("StageText", "");
            DOTweenAnimation intro = startInstantiate.stageText.gameObject.AddComponent<DOTweenAnimation>();
            intro.duration = 2;
            intro.onStart = startInstantiate.StageTextChange;
            intro.onComplete = startInstantiate.StartFlgOn;

            Text scoreText = Label("ScoreText", "Score: 0");
            scoreText.gameObject.AddComponent<Score>().scoreText = scoreText;
            Text lifeText = Label("LifeText", "");
            lifeText.gameObject.AddComponent<Life>().LifeText = lifeText;

            // Both wait off screen until their animation brings them into view.
            Text clearText = Label("ClearText", "Clear!");
            clearText.transform.position = new Vector3(0, 20);
            Clear clear = clearText.gameObject.AddComponent<Clear>();
            DOTweenAnimation clearAnimation = clearText.gameObject.AddComponent<DOTweenAnimation>();
            clearAnimation.id = "clear";
            clearAnimation.autoPlay = false;
            clearAnimation.duration = 2;
            clearAnimation.onComplete = clear.ClearScene;

            Text gameOverText = Label("GameOverText", "Game Over");
            gameOverText.transform.position = new Vector3(0, 20);
            DOTweenAnimation gameOverAnimation = gameOverText.gameObject.AddComponent<DOTweenAnimation>();
            gameOverAnimation.autoPlay = false;
            GameObject restart = new GameObject("Restart");
            restart.AddComponent<Button>();
            restart.transform.SetParent(gameOverText.transform, false);
            Text gem = Label("Gem", "", restart);
            gem.gameObject.AddComponent<Gem>();
            Label("GemText", "宝石-1 か 動画", gem.gameObject);
            Label("MovieWatch", "動画を見る", restart);
            Localized(Label("ReturnHomeText", "タイトルへ", gameOverText.gameObject), "Title", 0);

            new GameObject("GameOver").AddComponent<GameOver>().restartObject = restart;

            GameObject pauseCanvas = new GameObject("PauseCanvas");
            Localized(Label("PauseText", "ポーズ中", pauseCanvas), "Paused", 0);
            pauseCanvas.SetActive(false);
            new GameObject("Pause").AddComponent<Pause>().pouseCanvas = pauseCanvas;

            new GameObject("Share").AddComponent<Share>();
            new GameObject("AdfurikunMovieRewardUtility").AddComponent<AdfurikunMovieRewardUtility>();
        }

        static GameObject BulletPrefab(string name, bool threeway)
        {
            GameObject bullet = new GameObject(name, false);
            bullet.AddComponent<SpriteRenderer>().sprite = new Sprite("bullet");
            bullet.AddComponent<Bullet>().threewayFlg = threeway;
            return bullet;
        }

        static Text Label(string name, string text, GameObject parent = null)
        {
            Text label = new GameObject(name).AddComponent<Text>();
            label.text = text;
            if (parent != null)
            {
                label.transform.SetParent(parent.transform, false);
            }
            return label;
        }

        static void Localized(Text label, string englishText, int englishFontSize)
        {
            TextLocalizer localizer = label.gameObject.AddComponent<TextLocalizer>();
            localizer.englishText = englishText;
            localizer.englishFontSize = englishFontSize;
        }
    }
}
