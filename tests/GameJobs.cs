/*
 * Plays the main stage end to end through the Launch helpers and EngineLoop. It checks stage
 * setup, touch control, firing, ball splitting, stage clear, lives, game over, continues, pause,
 * sharing and sound volumes. Each test starts with Launch.Title, which resets the engine loop and
 * the static Database fields, so the tests depend on that call coming first. State is read back
 * through Database statics, PlayerPrefs, UI texts, the active object list, and console output
 * captured by Launch.Output. The game reports sounds, ads and shares there as lines such as
 * "sound: ...".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameJobs
{
    /// <summary>
    /// Spawned balls are matched by their clone name; their tier is read from the tag (1stBall,
    /// 2ndBall and so on).
    /// </summary>
    static GameObject[] Balls()
    {
        return EngineLoop.ActiveObjects.Where(go => go.name == "Ball(Clone)").ToArray();
    }

    /// <summary>
    /// Exact-name match over the active objects, used to count spawned clones such as bullets,
    /// explosions and gem drops.
    /// </summary>
    static GameObject[] Named(string name)
    {
        return EngineLoop.ActiveObjects.Where(go => go.name == name).ToArray();
    }

    /// <summary>A game whose last life is lost: the game-over panel comes in.</summary>
    static string GameOverAt(int gems, bool hard = false)
    {
        // The first launch wipes PlayerPrefs so the gem count can be planted; the second launch
        // keeps the prefs, so the title loads that count.
        Launch.Title();
        PlayerPrefs.SetInt("gemNum", gems);
        Launch.Title(false);
        Launch.Game(hard);
        // With no lives left, the next player hit ends the game; ballNum 4 later shows up as
        // bestStage 4, and score 500 shows which best-score key receives it.
        Database.lifeNum = 0;
        Database.newScore = 500;
        Database.ballNum = 4;
        return Launch.Output(() =>
        {
            Launch.Hit("Player");
            // 1.1 seconds covers the wait before the panel and the game-over sound, which the
            // returned output holds.
            EngineLoop.Run(1.1f);
        });
    }

    [Fact]
    public void AStageBeginsWithItsBallsAndMusic()
    {
        Launch.Title();
        // ballNum sets both the stage number shown and the count of first-tier balls; with 3,
        // destroyBallNum starts at 12, while a hard stage 1 has one ball and 8.
        Database.ballNum = 3;
        string said = Launch.Output(() => Launch.Game());
        Assert.Contains("sound: mainBgm at volume 0.8", said);
        Assert.Equal("Stage 3", Launch.Text("StageText"));
        Assert.Equal(3, Balls().Count(b => b.tag == "1stBall"));
        Assert.Equal(12, Database.destroyBallNum);
        Assert.Equal("normalBackGround", GameObject.Find("BackGround").GetComponent<Image>().sprite.name);

        Launch.Title();
        Launch.Game(true);
        Assert.Single(Balls());
        Assert.Equal(8, Database.destroyBallNum);
    }

    [Fact]
    public void TouchTurnsMovesAndFires_ReleaseStops()
    {
        Launch.Title();
        Launch.Game();
        Transform player = GameObject.Find("Player").transform;
        // Touching right of the player (x = 2) moves it right, keeps it unrotated and fires one
        // bullet within 0.1 s.
        Input.Touch(2);
        EngineLoop.Run(0.1f);
        Assert.True(player.position.x > 0.5f);
        Assert.Equal(0, player.rotation.y);
        Assert.Single(Named("NomalBullet(Clone)"));

        // Touching left turns the player (rotation.y near 1), and after 0.5 s it has crossed to
        // negative x.
        Input.Touch(-2);
        EngineLoop.Run(0.5f);
        Assert.Equal(1, player.rotation.y, 3);
        Assert.True(player.position.x < 0);
        // After release, one frame must zero the velocity and bring back the standing sprite.
        Input.Release();
        EngineLoop.Frame();
        Assert.Equal(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal("playerStandUp", player.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void BulletsReArmFiringAfterSixTenthsOfASecondButNotTheSideThreeWayOnes()
    {
        Launch.Title();
        // weaponFlg 2 selects the three-way shot; touching at the player's own x fires without
        // moving it.
        Database.weaponFlg = 2;
        Launch.Game();
        Input.Touch(GameObject.Find("Player").transform.position.x);
        EngineLoop.Frame();
        Input.Release();
        // Assert.Equal compares in order, so the center bullet must come first in the active list.
        Assert.Equal(new[] { "3wayCenterBullet(Clone)", "3wayLeftBullet(Clone)", "3wayRightBullet(Clone)" }, EngineLoop.ActiveObjects.Where(go => go.name.Contains("Bullet")).Select(go => go.name));
        // While bulletFlg is false, firing is blocked until a bullet re-arms it after about 0.6 s,
        // by which time all three bullets are gone.
        Assert.False(Database.bulletFlg);
        EngineLoop.Run(0.62f);
        Assert.True(Database.bulletFlg);
        Assert.DoesNotContain(EngineLoop.ActiveObjects, go => go.name.Contains("Bullet"));

        // A lone left bullet, spawned by hand with the flag cleared, leaves firing blocked when it
        // expires, so the center bullet is the one that re-arms.
        Database.bulletFlg = false;
        Object.Instantiate(Launch.Find<Player>().threeWayLeftBulletObject);
        EngineLoop.Run(0.62f);
        Assert.False(Database.bulletFlg);
        Assert.Empty(Named("3wayLeftBullet(Clone)"));
    }

    [Fact]
    public void AHitScoresSplitsTheBallAndTheLastTierIsClearedWithAChanceOfAGem()
    {
        Launch.Title();
        Launch.Game();
        // Touch(0) holds the finger so each Shoot frame fires a bullet, which is then made to hit
        // the first ball.
        Input.Touch(0);
        Launch.Shoot();
        EngineLoop.Frame();
        Assert.Equal("Score: 100", Launch.Text("ScoreText"));
        // One hit scores 100 and turns the first-tier ball into two 2ndBall halves; two more hits
        // make four 3rdBall balls.
        Assert.Equal(new[] { "2ndBall", "2ndBall" }, Balls().Select(b => b.tag));
        Launch.Shoot();
        Launch.Shoot();
        EngineLoop.Frame();
        Assert.Equal(new[] { "3rdBall", "3rdBall", "3rdBall", "3rdBall" }, Balls().Select(b => b.tag));

        // The seed is the first in 0..999 whose first System.Random Next(0, 50) draw is 0; the
        // test relies on that draw for the gem drop.
        Random.InitState(Enumerable.Range(0, 1000).First(seed => new System.Random(seed).Next(0, 50) == 0));
        Launch.Shoot();
        EngineLoop.Frame();
        // The fourth hit clears a 3rdBall instead of splitting it: 4 balls become 3,
        // destroyBallNum reaches 3 and the saved gems go from 3 to 4.
        Assert.Equal(3, Balls().Length);
        Assert.Equal(3, Database.destroyBallNum);
        Assert.Equal(4, PlayerPrefs.GetInt("gemNum", 0));
        Assert.Single(Named("GemDrop(Clone)"));
    }

    [Fact]
    public void HardModeSplitsThirdTierBallsOnceMore()
    {
        Launch.Title();
        Launch.Game(true);
        Input.Touch(0);
        // In hard mode a third-tier ball is split once more into 4thBall balls, and destroyBallNum
        // still reads 8 after the four hits.
        for (int i = 0; i < 4; i++)
        {
            Launch.Shoot();
        }
        EngineLoop.Frame();
        Assert.Equal("4thBall", Balls().Last().tag);
        Assert.Equal(8, Database.destroyBallNum);
    }

    [Fact]
    public void ClearingTheLastBallGoesToTheNextStage()
    {
        Launch.Title();
        Launch.Game();
        Input.Touch(0);
        // Seven hits clear one first-tier ball: 1 + 2 + 4 hits over its three tiers, bringing
        // destroyBallNum to 0.
        for (int i = 0; i < 7; i++)
        {
            Launch.Shoot();
        }
        Assert.Equal(0, Database.destroyBallNum);
        // Within a second the clear sound plays; by 2.1 s more, ballNum has moved to 2, and after
        // another 2.1 s stage 2 is up with two balls.
        Assert.Contains("sound: gameClearSe", Launch.Output(() => EngineLoop.Run(1)));
        EngineLoop.Run(1.1f);
        Assert.Equal(2, Database.ballNum);
        EngineLoop.Run(2.1f);
        Assert.Equal("Stage 2", Launch.Text("StageText"));
        Assert.Equal(2, Balls().Length);
    }

    [Fact]
    public void TheShieldTakesAHit_ThenALifeIsLostAndTheStageReloads()
    {
        Launch.Title();
        // metalFlg 1 gives a shield that absorbs the first player hit: the flag drops to 0, the
        // metal effect is turned off, the ball bounces up at 16 and a life is lost.
        Database.metalFlg = 1;
        Launch.Game();
        Launch.Hit("Player");
        Assert.Equal(0, Database.metalFlg);
        Assert.False(Launch.Find<_2dxFX_MetalFX>().enabled);
        Assert.Equal(16, Balls()[0].GetComponent<Rigidbody2D>().velocity.y, 3);
        Assert.Equal(2, Database.lifeNum);

        // The next hit plays the death sound; a frame later the player is gone and an explosion is
        // spawned, and after 3.1 s the stage reloads showing one life.
        Assert.Contains("sound: playerDeadSe", Launch.Output(() => Launch.Hit("Player")));
        EngineLoop.Frame();
        Assert.Null(GameObject.Find("Player"));
        Assert.Single(Named("Exprosion(Clone)"));
        EngineLoop.Run(3.1f);
        Assert.Equal("x 1", Launch.Text("LifeText"));
        Assert.NotNull(GameObject.Find("Player"));
    }

    [Fact]
    public void GameOverSavesTheBestsAndBringsInThePanel()
    {
        // A normal game writes bestScore and bestStage and leaves hardBestScore unset; a hard game
        // writes the hard keys, and bestScore reads 0 because GameOverAt launches fresh.
        string said = GameOverAt(3);
        Assert.Contains("sound: gameOverSe", said);
        Assert.Equal(0, GameObject.Find("GameOverText").transform.position.y, 3);
        Assert.NotNull(GameObject.Find("Restart"));
        Assert.Equal(new[] { 500, 4, 0 }, new[] { "bestScore", "bestStage", "hardBestScore" }.Select(k => PlayerPrefs.GetInt(k, 0)));

        GameOverAt(3, true);
        Assert.Equal(new[] { 0, 500, 4 }, new[] { "bestScore", "hardBestScore", "hardBestStage" }.Select(k => PlayerPrefs.GetInt(k, 0)));
    }

    [Fact]
    public void AGemContinueSpendsOneAndRestoresLives_OnlyOnce()
    {
        // With gems, the video option is hidden; YES spends one gem and refills lives to 2, and
        // 2.2 s later the same stage restarts with the player back and the panel gone.
        GameOverAt(3);
        Assert.Null(GameObject.Find("MovieWatch"));
        Assert.Equal("-1 or Video", Launch.Text("GemText"));
        Launch.Find<GameOver>().RestartButtonPush();
        MNPopup.Answer(MNDialogResult.YES);
        Assert.Equal(2, PlayerPrefs.GetInt("gemNum", 0));
        Assert.Equal(2, Database.lifeNum);
        EngineLoop.Run(2.2f);
        Assert.Equal(4, Database.ballNum);
        Assert.NotNull(GameObject.Find("Player"));
        Assert.Null(GameObject.Find("Restart"));
    }

    [Fact]
    public void WithoutGemsTheContinueMeansAVideoAfterTheNextGameOver()
    {
        // With no gems the gem option is absent and the button offers a video; continuing sets up
        // a reward video that plays at the next game over.
        GameOverAt(0);
        Assert.Null(GameObject.Find("Gem"));
        Assert.Equal("Watch Video", Launch.Text("MovieWatch"));
        Launch.Find<GameOver>().RestartButtonPush();
        MNPopup.Answer(MNDialogResult.YES);
        // 4.2 s lets the restarted stage put its balls out before the next fatal hit.
        EngineLoop.Run(4.2f);
        Database.lifeNum = 0;
        Launch.Hit("Player");
        // The video plays between 0.9 and 1.1 s after that hit, and movieFlg is cleared
        // afterwards.
        Assert.DoesNotContain("ad:", Launch.Output(() => EngineLoop.Run(0.9f)));
        Assert.Contains("ad: reward video played", Launch.Output(() => EngineLoop.Run(0.2f)));
        Assert.False(Database.movieFlg);
    }

    [Fact]
    public void ReturningHomeResetsTheRun()
    {
        GameOverAt(3);
        Launch.Find<GameOver>().ReturnHome();
        // Within 3.2 s the title is loaded with its music, and the run counters are back at
        // ballNum 1, score 0 and lives 2.
        Assert.Contains("sound: titleBgm at volume 0.8", Launch.Output(() => EngineLoop.Run(3.2f)));
        Assert.Equal("title", Launch.Scene);
        Assert.Equal(new[] { 1, 0, 2 }, new[] { Database.ballNum, Database.newScore, Database.lifeNum });
    }

    [Fact]
    public void PauseStopsTimeAndSounds_ResumeUndoes_HomeGoesToTitle()
    {
        Launch.Title();
        Launch.Game();
        GameObject ball = Balls()[0];
        Vector3 at = ball.transform.position;
        Pause pause = Launch.Find<Pause>();
        // While paused, the ball stays put over a full second and both audio sources are paused.
        pause.PauseButtonPush();
        EngineLoop.Run(1);
        Assert.Equal(at, ball.transform.position);
        Assert.True(BGM.Instance.GetComponent<AudioSource>().isPaused && SE.Instance.GetComponent<AudioSource>().isPaused);
        Assert.NotNull(GameObject.Find("PauseText"));

        // One frame after resuming, the ball has moved again.
        pause.ResumeButtonPush();
        EngineLoop.Frame();
        Assert.NotEqual(at, ball.transform.position);
        Assert.False(BGM.Instance.GetComponent<AudioSource>().isPaused || SE.Instance.GetComponent<AudioSource>().isPaused);
        Assert.Null(GameObject.Find("PauseText"));

        // Going home from the pause zeros the score and must leave timeScale at 1.
        Database.newScore = 300;
        pause.PauseButtonPush();
        pause.HomeButtonPush();
        EngineLoop.Run(0.1f);
        Assert.Equal("title", Launch.Scene);
        Assert.Equal(0, Database.newScore);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ShareSendsTheScoreWithAScreenshot()
    {
        Launch.Title();
        Launch.Game();
        Database.newScore = 1200;
        Share share = Launch.Find<Share>();
        string said = Launch.Output(() =>
        {
            share.TwitterButtonPush();
            share.LineButtonPush();
            EngineLoop.Frame();
        });
        // Both buttons send the score text, so it appears twice and the split gives 3 parts; a
        // line starting "share: App " and a 750x1334 screenshot also appear after the frame.
        Assert.Contains("share to Twitter: It went up to 1200 point score", said);
        Assert.Contains("share: App ", said);
        Assert.Equal(3, said.Split("It went up to 1200 point score").Length);
        Assert.Contains("[picture 750x1334]", said);
        // Under a ja-JP UI culture the Twitter text switches to the Japanese wording.
        Launch.Japanese(() => said = Launch.Output(() =>
        {
            share.TwitterButtonPush();
            EngineLoop.Frame();
        }));
        Assert.Contains("スコア1200点まで行ったよ！", said);
    }

    [Fact]
    public void SoundsPlayAtTheSetVolumes()
    {
        Launch.Title();
        // Saved values 5 and 3 give volumes 0.5 and 0.3, a tenth of each; the asserted list also
        // fixes the order: title music, click, start sound, stage music.
        PlayerPrefs.SetInt("bgmValue", 5);
        PlayerPrefs.SetInt("seValue", 3);
        string said = Launch.Output(() =>
        {
            Launch.Title(false);
            Launch.Find<TitleManager>().ButtonSe();
            Launch.Game();
        });
        Assert.Equal(new[] { "titleBgm at volume 0.5", "buttonClickSe at volume 0.3", "gameStartSe at volume 0.3", "mainBgm at volume 0.5" },
            said.Split('\n').Where(l => l.StartsWith("sound: ")).Select(l => l.Substring(7).Trim()));
    }
}
