using System.Linq;
using UnityEngine;
using Xunit;

public class PoolTests
{
    // Loads an 8-ball scene as the menus leave it: guide lines on, the sound, stick power and
    // difficulty given; for two-player play a GameCenter match with this device as the player given.
    static void Load(string scene, int difficulty = 1, float stickPower = 1, float sound = 1, int player = 0)
    {
        Scenes.Start("none");
        PlayerPrefs.SetInt("GuideLines", 2);
        PlayerPrefs.SetFloat("gameSound", sound);
        PlayerPrefs.SetFloat("StickPower", stickPower);
        PlayerPrefs.SetInt("Difficult", difficulty);
        if (player != 0)
        {
            Bonjour.Connect(500, 1);
            PlayerPrefs.SetInt("Network", 1);
            PlayerPrefs.SetInt("Player", player);
        }
        EngineHost.LoadScene(scene);
        EngineHost.Step(5);
    }

    static GameObject Find(string name) { return GameObject.Find(name); }

    static GameObject Ball(string number) { return Find("/otherballs/" + number); }

    static GameObject Hole(int pocket) { return Find("/Snooker_table/Pocket" + pocket + "/Hole"); }

    static GameControl Game { get { return Find("GameControl").GetComponent<GameControl>(); } }

    static MultiPlayerControl Match { get { return Find("MultiPlayerControl")?.GetComponent<MultiPlayerControl>(); } }

    static Rigidbody Body(GameObject go) { return go.GetComponent<Rigidbody>(); }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
    }

    [Theory]
    [InlineData(1, "MultiPlayerScene")]
    [InlineData(2, "Multiplayer_2ndEnvrmnt")]
    public void J5_TwoPlayerMatchUp_ConnectsAndStartsTheRoom(int room, string scene)
    {
        Scenes.Start("GUIScene");
        EngineHost.Step(2);
        PlayerPrefs.SetInt("Room_Selected", room);
        // The main menu hides its MultiPlayer button in every build type: shown here as a build would.
        Find("MainScreen").GetComponent<MainScreen>()._MultiplayerButton.gameObject.SetActive(true);
        Player.Click("MultiPlayer");
        Assert.NotNull(Find("MultiPlayerScreen"));
        Assert.True(Bonjour.Authenticated);

        Player.Click("GameCenter");
        Assert.True(Bonjour.Connected(1));
        Assert.InRange(PlayerPrefs.GetInt("Player"), 1, 2);
        Assert.NotNull(Find("Waiting(Clone)"));
        Player.Click("Home");
        Player.Back();
        Assert.NotNull(Find("MultiPlayerScreen"));
        Assert.Null(Find("MainScreen"));

        EngineHost.Step(180);
        Assert.Equal("GUIScene", Application.loadedLevelName);
        Assert.True(EngineHost.StepUntil(() => Application.loadedLevelName == scene, 100));
        EngineHost.Step(5);
        Assert.Equal(PlayerPrefs.GetInt("Player") == 1, Match.myChance);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void J14_Cue_AimGuideTopCameraAndStrikeWithStickPower()
    {
        Load("GameScene");
        GameObject white = Find("whiteball"), one = Ball("1");
        Vector3 aim = Vector3.forward, from = white.transform.position, target = one.transform.position;
        Vector3 ghost = from + (Vector3.Distance(from, target) - 1) * aim;
        Near(ghost, Find("testBall").transform.position);
        LineRenderer main = Find("mainLineRenderer").GetComponent<LineRenderer>();
        LineRenderer second = Find("secondLineRenderer").GetComponent<LineRenderer>();
        Assert.True(main.enabled && second.enabled);
        Near(from, main.GetPosition(0));
        Near(ghost, main.GetPosition(1));
        Near(target, second.GetPosition(0));
        Near(target + 4 * aim, second.GetPosition(1));
        Assert.Equal(Find("GameControl").GetComponent<ArrowColorManager>()._arrowColors[0], second.startColor);

        // The corner button swaps to the top camera and back.
        Camera user = Find("userCamera").GetComponent<Camera>(), top = Find("topCamera").GetComponent<Camera>();
        EngineHost.Click(new Vector2(10, 10));
        Assert.True(top.enabled && !user.enabled);
        EngineHost.Click(new Vector2(10, 10));
        Assert.True(user.enabled && !top.enabled);

        Table.Strike();
        Vector3 shot = Body(white).velocity;
        Assert.True(shot.magnitude > 1);
        Near(aim, shot.normalized);
        Load("GameScene", stickPower: 1.5f);
        Table.Strike();
        Near(1.5f * shot, Body(Find("whiteball")).velocity);
        Assert.Empty(EngineHost.Errors);

        // In two-player play the strike goes to the other device: aim, spin, power.
        Load("MultiPlayerScene", player: 1);
        Table.Strike();
        float[] sent = Assert.Single(Bonjour.SentShots);
        Assert.Equal(7, sent.Length);
        Near(aim, new Vector3(sent[0], sent[1], sent[2]));
        Assert.Equal(Body(Find("whiteball")).velocity.magnitude, sent[6] * Time.fixedDeltaTime, 3);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void J15_EightBallRules_FoulPotAndScratchAgainstTheComputer()
    {
        Load("GameScene");
        GameControl game = Game;
        game.breakshot = false;
        game.groupAsigned = true;
        Table.Strike();
        GameObject white = Find("whiteball"), three = Ball("3"), hole = Hole(5);

        EngineHost.Collide(white, Ball("9"));
        Assert.True(game.anyBallTouched);
        Assert.True(game.Ball_FixPos.playerFoul);
        game.Ball_FixPos.playerFoul = false;

        EngineHost.Collide(three, hole);
        Assert.Equal(1, game.playerpoints);
        Assert.True(game.playerBallCl);
        Assert.False(three.activeSelf);
        Assert.True(Body(three).isKinematic);
        Transform shown = hole.transform.Find("3_InPocket");
        Assert.Same(three.GetComponent<Renderer>().material.mainTexture, shown.GetComponent<Renderer>().material.mainTexture);
        Assert.Contains(EngineHost.PlayedClips, c => c.name == "BallInHole");

        EngineHost.Collide(white, hole);
        Assert.True(game.Ball_FixPos.playerFoul);
        Assert.False(game.playerBallCl);
        Assert.Equal(new Vector3(100, 100, 100), white.transform.position);
        Assert.True(Body(white).isKinematic);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void J16_EightBallRules_FoulPotAndScratchInTwoPlayerPlay()
    {
        Load("MultiPlayerScene", player: 1);
        MultiPlayerControl match = Match;
        SenderReceiver sender = match.senderReceiver;
        match.breakShot = false;
        match.groupAssigned = true;
        Table.Strike();
        GameObject white = Find("whiteball"), three = Ball("3"), hole = Hole(2);

        EngineHost.Collide(white, Ball("9"));
        Assert.True(sender.anyBallCollision);
        Assert.True(sender.scratch);
        Assert.True(sender.uiHandler.putBall);
        Assert.Contains(EngineHost.PlayedClips, c => c.name == "BallCollision");
        sender.scratch = false;

        EngineHost.Collide(three, hole);
        Assert.Equal(1, sender.myScore);
        Assert.True(match.myBallinHole);
        Assert.False(three.activeSelf);
        Assert.NotNull(hole.transform.Find("3_InPocket"));

        EngineHost.Collide(white, hole);
        Assert.True(sender.scratch);
        Assert.False(match.myBallinHole);
        Near(new Vector3(-3, -0.4905274f, -9.558641f), white.transform.position);
        Assert.Empty(EngineHost.Errors);
    }

    [Theory]
    [InlineData("GameScene", 7, false, true)]
    [InlineData("GameScene", 6, false, false)]
    [InlineData("GameScene", 7, true, false)]
    [InlineData("MultiPlayerScene", 7, false, true)]
    [InlineData("MultiPlayerScene", 6, false, false)]
    public void EightBall_WinsOnlyWithSevenDownAndNoScratch(string scene, int down, bool scratchFirst, bool wins)
    {
        Load(scene, player: scene == "GameScene" ? 0 : 1);
        GameControl game = Game;
        MultiPlayerControl match = Match;
        if (match == null)
        {
            game.breakshot = false;
            game.groupAsigned = true;
            game.playerpoints = down;
        }
        else
        {
            match.breakShot = false;
            match.groupAssigned = true;
            match.senderReceiver.myScore = down;
        }
        if (scratchFirst)
            EngineHost.Collide(Find("whiteball"), Hole(1));
        EngineHost.Collide(Ball("8"), Hole(6));
        bool won = match == null ? game.playerwin : match.senderReceiver.iWon;
        bool lost = match == null ? game.aiwin : match.senderReceiver.otherPlayerWon;
        Assert.Equal(wins, won);
        Assert.Equal(!wins, lost);
    }

    [Fact]
    public void Break_CountsPotsForAchievements5And6AndRecordsCushions()
    {
        Load("GameScene");
        GameControl game = Game;
        Table.Strike();
        GameObject white = Find("whiteball"), hole = Hole(5), cushion = Find("/Snooker_table/Cushion2");

        EngineHost.Collide(Ball("12"), cushion);
        EngineHost.Collide(white, cushion);
        EngineHost.Collide(Ball("2"), hole);
        Assert.True(game.divide);
        EngineHost.Collide(Ball("10"), hole);
        Assert.False(game.divide);
        EngineHost.Collide(Ball("4"), hole);
        Assert.Equal(3, game.onBreakballsPotted);
        Assert.Equal(4, game.onBreakBallPotted);
        Assert.Equal(0, game.playerpoints);
        Assert.Equal(new[] { "Send_Achievement 5", "Send_Achievement 6" }, PhonePlatform.Requests.Where(r => r.StartsWith("Send_Achievement")));

        game.breakshot = false;
        EngineHost.Collide(Ball("5"), cushion);
        Assert.Equal(1, game.HsBreak[11]);
        Assert.Equal(1, game.HsBreak.Sum());
        Assert.Empty(EngineHost.Errors);
    }

    // The computer's plan (no computer player here: its shot is set as its planner would): a bank
    // off a cushion onto ball 5, to go into pocket 6.
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void ComputerAssists_FollowTheDifficulty(int difficulty)
    {
        Load("GameScene", difficulty);
        GameControl game = Game;
        game.playerChance = false;
        game.aiChance = true;
        AI ai = Find("AI").GetComponent<AI>();
        GameObject white = Find("whiteball"), five = Ball("5"), six = Ball("6");
        Transform hole = Hole(6).transform;
        ai.reflactionSelected = true;
        ai.selectedObject = "5";
        ai.holeSelected = hole;
        ai.speedToGo = 10;
        Vector3 shot = new Vector3(3, 0, 12);
        Body(white).velocity = shot;

        EngineHost.Collide(white, Find("/Snooker_table/Cushion3"), "OnCollisionExit");
        Vector3 behindFive = five.transform.position - (hole.position - five.transform.position).normalized * 0.4f;
        Near(difficulty >= 2 ? (behindFive - white.transform.position).normalized * 10 : shot, Body(white).velocity);

        EngineHost.Collide(white, five);
        Near(difficulty >= 3 ? (hole.position - five.transform.position).normalized * 10 : Vector3.zero, Body(five).velocity);

        // A pocket's mouth pulls a moving ball toward its back, and stops a slow cue ball.
        GameObject mouth = Find("/Snooker_table/Pocket4");
        Body(six).velocity = new Vector3(5, 0, 0);
        EngineHost.Trigger(mouth, six);
        Vector3 back = mouth.transform.Find("Hole").position;
        Near(difficulty >= 3 ? (back - six.transform.position).normalized * 5 : new Vector3(5, 0, 0), Body(six).velocity);
        Body(white).velocity = new Vector3(0.5f, 0, 0);
        EngineHost.Trigger(mouth, white);
        Near(Vector3.zero, Body(white).velocity);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void BallClick_VolumeFromSpeedAndGameSound()
    {
        Load("GameScene", sound: 0.5f);
        Table.Strike();
        GameObject white = Find("whiteball"), two = Ball("2");
        EngineHost.Collide(white, two);
        AudioSource click = white.GetComponent<AudioSource>();
        Assert.True(click.isPlaying);
        Assert.Equal(Body(white).velocity.magnitude * 0.04f * 0.5f, click.volume, 4);
        Assert.False(two.GetComponent<AudioSource>().isPlaying);
    }
}
