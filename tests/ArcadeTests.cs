/*
 * Drives the skill-shot arcade levels end to end through the test host. Each test starts a scene
 * with a chosen level, plays scripted shots, steps the engine, and then checks the screens, the
 * game state, the stored stars and locks, and the requests sent to the phone platform. The static
 * helpers share one path: Play sets up the level, Miss and Arcade.Shot spend cues, and Up, Text,
 * State, Cue and Requests read back what the game shows. Most tests end by asserting that the host
 * logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ArcadeTests
{
    /// <summary>
    /// Empty ball list, passed to Arcade.Shot where a shot should touch or pocket no ball.
    /// </summary>
    static readonly string[] None = new string[0];

    // A skill-shot level as the level screen leaves it chosen, with the main menu's stick power.
    static void Play(string level, string scene = "ArcadeScene")
    {
        Scenes.Start(scene);
        PlayerPrefs.SetString("Selected_Stage_Level", level);
        PlayerPrefs.SetFloat("StickPower", 1);
    }

    /// <summary>
    /// A shot that touches ball 1 and pockets nothing. It spends one cue without a foul, so tests
    /// use it to burn cues before the finishing shots.
    /// </summary>
    static void Miss()
    {
        Arcade.Shot(new[] { "1" }, None);
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so Up is false both for a destroyed screen and
    /// for a hidden one.
    /// </summary>
    static bool Up(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>
    /// Throws instead of failing an assert when no active object has the name, so call it only
    /// where the object is expected.
    /// </summary>
    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<GUIText>().text;
    }

    /// <summary>
    /// Read fresh from the ArcadeGameHandler on the GameManager object at every access.
    /// </summary>
    static ArcadeGameHandler._gameStates State
    {
        get { return GameObject.Find("GameManager").GetComponent<ArcadeGameHandler>()._currectState; }
    }

    static UserControl Cue
    {
        get { return GameObject.Find("User_stick").GetComponent<UserControl>(); }
    }

    /// <summary>
    /// Counts exact matches, so the request must include its argument, as in "Show_FullScreen_Ads
    /// 3".
    /// </summary>
    static int Requests(string request)
    {
        return PhonePlatform.Requests.Count(r => r == request);
    }

    [Fact]
    public void J11_ArcadeRound_TwoShotsSinkBothBallsForThreeStars()
    {
        Play("1_1");
        Assert.True(Arcade.WaitForCue());
        Assert.False(GameObject.Find("whiteball").GetComponent<Rigidbody>().isKinematic);
        // Level 1_1 starts with four cues and each shot takes one: sinking ball 1 leaves 3, and
        // ball 2 leaves 2.
        Assert.Equal("Cue Left:4", Text("CueLeftText"));
        Arcade.Shot("1");
        Assert.Equal("Cue Left:3", Text("CueLeftText"));
        // Ball 1 is a child named "1" of the spawned Balls(Clone) object and is deactivated once
        // pocketed.
        Assert.False(GameObject.Find("Balls(Clone)").transform.Find("1").gameObject.activeSelf);
        Assert.True(Up("GameplaySceen"));
        Arcade.Shot("2");
        Assert.True(Up("LevelFinishScreen"));
        // CueLeftText is gone once the finish screen is up, so the count is read through the
        // LevelManager's own text field.
        Assert.Equal("Cue Left:2", GameObject.Find("LevelManager").GetComponent<LevelManager>()._textCueLeft.text);
        // Two cues left at the finish earn all three stars and unlock level 2 of stage 1.
        Assert.Equal(3, PlayerPrefs.GetInt("Stage_1Level_1_stars"));
        Assert.Equal(1, PlayerPrefs.GetInt("1_Level_2_Lock"));
        Assert.False(Up("CueLeftText"));
        Assert.Empty(EngineHost.Errors);
    }

    [Theory]
    [InlineData(1, "ArcadeScene")]
    [InlineData(2, "ArcadeScene_2ndEnvrmnt")]
    public void J7_LevelIntro_ShowsTargetsAndLetsPlayLoadsTheRoomsArcade(int room, string scene)
    {
        Play("1_2");
        PlayerPrefs.SetInt("Room_Selected", room);
        Arcade.WaitForCue();
        // Reopening InitialScreen shows the level intro, and one step fills its texts.
        GameObject.Find("ScreenManager").GetComponent<ScreenManager>().LoadScreen("InitialScreen");
        EngineHost.Step();
        Assert.Equal("Stage 1", Text("StageText"));
        Assert.Equal("Skill Shot  #2", Text("LevelText"));
        Assert.Equal(new[] { "Clear In 4 Shots", "Clear In 3 Shots", "Clear In 2 Shots" }, new[] { Text("Star1Text"), Text("Star2Text"), Text("Star3Text") });
        Player.Click("Let's Play");
        // LevelToLoad follows the room: 5 for room 1, 7 for room 2.
        Assert.Equal(room == 1 ? 5 : 7, PlayerPrefs.GetInt("LevelToLoad"));
        // The room's scene is reached through TempScene within ten steps.
        Assert.True(EngineHost.StepUntil(() => Application.loadedLevelName == scene, 10));
        Assert.Contains("TempScene", EngineHost.LoadedScenes);
        Assert.True(Arcade.WaitForCue());
        Assert.Equal(1, GameObject.Find("LevelManager").GetComponent<LevelManager>().GetLevel());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void J12_Pause_ResumeRestartAndMenu()
    {
        Play("1_1");
        Arcade.WaitForCue();
        Player.Click("PauseButton");
        Assert.True(Up("PauseScreen"));
        // Pausing stops the game and disables the player's stick until Resume.
        Assert.Equal(ArcadeGameHandler._gameStates.PAUSED, State);
        Assert.False(Cue.enabled);
        Player.Click("Resume");
        Assert.True(Up("GameplaySceen"));
        Assert.False(Up("PauseScreen"));
        Assert.Equal(ArcadeGameHandler._gameStates.RUNNING, State);
        Assert.True(Arcade.WaitForCue(5));

        Player.Click("PauseButton");
        Player.Click("Restart");
        // Restart reloads ArcadeScene, so it appears twice: Play's start and the reload.
        Assert.Equal(2, EngineHost.LoadedScenes.Count(s => s == "ArcadeScene"));
        Assert.True(Arcade.WaitForCue());
        Player.Click("PauseButton");
        Assert.Empty(EngineHost.Errors);
        Player.Click("Menu");
        Assert.Equal("GUIScene", Application.loadedLevelName);
    }

    [Fact]
    public void J13_RoundResult_FinishShowsStarsAndAdThenNextOpensTheNextLevelsIntro()
    {
        Play("1_1");
        Arcade.Shot("1");
        Arcade.Shot("2");
        // Thirty steps let the finish screen run before the ad request and the star textures are
        // checked.
        EngineHost.Step(30);
        Assert.Equal(1, Requests("Show_FullScreen_Ads 3"));
        Assert.Equal(new[] { "StarOn", "StarOn", "StarOn" }, new[] { "Star1", "Star2", "Star3" }.Select(s => GameObject.Find(s).GetComponent<GUITexture>().texture.name));
        // Next selects level 1_2 and returns to the intro screen rather than going straight into
        // play.
        Player.Click("Next");
        Assert.Equal("1_2", PlayerPrefs.GetString("Selected_Stage_Level"));
        Assert.True(Up("InitialScreen"));
        Assert.False(Up("LevelFinishScreen"));
        EngineHost.Step();
        Assert.Equal("Skill Shot  #2", Text("LevelText"));
        Assert.Empty(EngineHost.Errors);
    }

    // Shots beyond the two that sink the balls cost stars; only three stars set off fireworks.
    [Theory]
    [InlineData(0, 3, true)]
    [InlineData(1, 2, false)]
    [InlineData(2, 1, false)]
    public void StarsFollowTheShotsTakenAndFireworksNeedThree(int misses, int stars, bool fireworks)
    {
        Play("1_1");
        // Worked case: one miss plus the two sinking shots spends three of four cues for 2 stars;
        // two misses spend all four for 1 star.
        for (int i = 0; i < misses; i++) Miss();
        Arcade.Shot("1");
        Arcade.Shot("2");
        Assert.True(Up("LevelFinishScreen"));
        Assert.Equal(stars, PlayerPrefs.GetInt("Stage_1Level_1_stars"));
        // Fireworks are checked 60 steps after the finish.
        EngineHost.Step(60);
        Assert.Equal(fireworks, Up("Fireworks(Clone)"));
        // The finish screen shows as many StarOn textures as stars stored.
        Assert.Equal(stars, GameObject.Find("LevelFinishScreen").GetComponentsInChildren<GUITexture>().Count(t => t.texture.name == "StarOn"));
    }

    [Fact]
    public void RatingPromptComesOnEveryFifthFinish()
    {
        Play("1_1");
        // Counted against a baseline, so only the prompts from these five rounds are measured.
        int before = Requests("RateApplication");
        for (int round = 0; round < 5; round++)
        {
            Arcade.Shot("1");
            Arcade.Shot("2");
            Player.Click("Restart");
        }
        Assert.Equal(before + 1, Requests("RateApplication"));
        // Six scene loads: the first start plus one reload per Restart.
        Assert.Equal(6, EngineHost.LoadedScenes.Count);
        Assert.Empty(EngineHost.Errors);
    }

    // A shot that touches no ball is a foul; the foul screen gives way to the failed screen.
    [Theory]
    [InlineData("Restart", "ArcadeScene")]
    [InlineData("Menu", "GUIScene")]
    public void FoulWhileCuesRemainShowsFoulThenFailedScreen(string button, string scene)
    {
        Play("1_1");
        // With no ball list the cue touches nothing, which is a foul.
        Arcade.Shot();
        Assert.True(Up("ArcadeFoul"));
        Assert.False(Up("LevelFailedScreen"));
        // The foul already sets GAMEOVER while the foul screen is still up.
        Assert.Equal(ArcadeGameHandler._gameStates.GAMEOVER, State);
        Assert.True(EngineHost.StepUntil(() => Up("LevelFailedScreen"), 55));
        Assert.False(Up("ArcadeFoul"));
        // A failed level writes no star key.
        Assert.False(PlayerPrefs.HasKey("Stage_1Level_1_stars"));
        Assert.Empty(EngineHost.Errors);
        Player.Click(button);
        Assert.Equal(scene, EngineHost.LoadedScenes.Last());
    }

    // The last cue ends the level failed, whether or not it touched a ball.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LastCueWithoutFinishingFailsTheLevel(bool touches)
    {
        Play("1_1");
        // Three misses leave the last of four cues with the gameplay screen still up.
        for (int i = 0; i < 3; i++) Miss();
        Assert.True(Up("GameplaySceen"));
        Arcade.Shot(touches ? new[] { "1" } : None, None);
        // On the last cue even a shot that touches nothing goes straight to the failed screen,
        // with no foul screen.
        Assert.True(Up("LevelFailedScreen"));
        Assert.False(Up("ArcadeFoul"));
        Assert.Equal("Cue Left:0", GameObject.Find("LevelManager").GetComponent<LevelManager>()._textCueLeft.text);
    }

    [Fact]
    public void PocketedCueBallReturnsForTheNextShotButLosesTheFinishingShot()
    {
        Play("1_1");
        // Ball 1 sinks along with the cue ball. The cue ball comes back to Table.CuePosition and
        // is drawn again.
        Arcade.Shot("1", "whiteball");
        GameObject whiteball = GameObject.Find("whiteball");
        Assert.Equal(Table.CuePosition, whiteball.transform.position);
        Assert.True(whiteball.GetComponent<Renderer>().enabled);
        Assert.True(Arcade.WaitForCue(5));

        // Sinking the last ball together with the cue ball is a foul, so there is no finish screen
        // and no stars.
        Arcade.Shot("2", "whiteball");
        Assert.True(Up("ArcadeFoul"));
        Assert.False(Up("LevelFinishScreen"));
        Assert.Equal(ArcadeGameHandler._gameStates.GAMEOVER, State);
        Assert.False(PlayerPrefs.HasKey("Stage_1Level_1_stars"));
        Assert.Empty(EngineHost.Errors);
    }

    // Stage 3 plays against a 30 s clock; other stages have none.
    [Theory]
    [InlineData("3_1", true)]
    [InlineData("1_1", false)]
    public void TimeLimitEndsATimedLevel(string level, bool timed)
    {
        Play(level);
        Arcade.WaitForCue();
        // 1600 steps run the clock past 30 s either way; only the timed level reaches the failed
        // screen.
        Assert.Equal(timed, EngineHost.StepUntil(() => Up("LevelFailedScreen"), 1600));
        Assert.True(Time.time > 30);
        // An untimed level leaves the time text empty, keeps the stick enabled and stays RUNNING.
        Assert.Equal(timed ? "Time Left:0" : "", Text("TimeLeftText"));
        Assert.Equal(!timed, Cue.enabled);
        Assert.Equal(timed ? ArcadeGameHandler._gameStates.GAMEOVER : ArcadeGameHandler._gameStates.RUNNING, State);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TipsCountTheCuesLeftForThreeTwoAndOneStars()
    {
        Play("1_1");
        // Expected tips after the first, second and third miss, with strings kept exactly as the
        // game prints them, spacing included.
        foreach (string tip in new[] { "1 Cue Balls Left for 3 Stars", "1  Cue Balls Left for 2 Stars", "1 Cue Balls Left for 1 Stars" })
        {
            Miss();
            Assert.Equal(tip, Text("TipsBanner(Clone)"));
            // Waiting for each banner to go makes the next Text read the new banner, not the old
            // one.
            Assert.True(EngineHost.StepUntil(() => !Up("TipsBanner(Clone)"), 200));
        }
        Assert.Empty(EngineHost.Errors);
    }

    [Theory]
    [InlineData("1_4", "LevelFinishScreen", "2_Level_1_Lock", "2_1")]
    [InlineData("3_4", "Last_LevelFinish", "4_Level_1_Lock", "4_1")]
    public void LastLevelOfAStageUnlocksTheNextStage(string level, string screen, string unlocked, string next)
    {
        Play(level);
        Arcade.Shot("1");
        Arcade.Shot("2");
        // Stage 3's last level uses its own Last_LevelFinish screen, while stage 1's uses the
        // normal one.
        Assert.True(Up(screen));
        Assert.Equal(1, PlayerPrefs.GetInt(unlocked));
        Player.Click("Next");
        Assert.Equal(next, PlayerPrefs.GetString("Selected_Stage_Level"));
        Assert.Empty(EngineHost.Errors);
    }

    // Level 2_1 carries a ball to avoid: it is marked, announced, and pocketing it counts nothing.
    [Fact]
    public void BallToAvoidIsMarkedAnnouncedAndNotCounted()
    {
        Play(Arcade.AvoidLevel);
        Arcade.WaitForCue();
        // Ball 3 is the one to avoid and carries the AIBall tag.
        Assert.Equal("AIBall", GameObject.Find("3").tag);
        Assert.Equal("Do not pocket ball 3", Text("ChallengeMessage(Clone)"));
        Arcade.Shot("3");
        // Pocketing ball 3 adds nothing to the LevelManager's sink count, and play goes on.
        Assert.Equal(0, GameObject.Find("LevelManager").GetComponent<LevelManager>()._sinkCount);
        Assert.True(Arcade.WaitForCue(5));
        Player.Click("PauseButton");
        Assert.False(Up("ChallengeMessage(Clone)"));
        Assert.Empty(EngineHost.Errors);
    }
}
