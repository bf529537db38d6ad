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

        // Aimed at a cushion the strike is as strong as at a ball, and weaker only within a unit of it.
        foreach (float gap in new[] { 4f, 1.2f })
        {
            Load("GameScene");
            GameObject cushion = new GameObject("Cushion") { tag = "board" };
            cushion.AddComponent<SphereCollider>();
            cushion.transform.position = from + (gap + 0.5f) * aim;
            Table.Strike();
            Near((gap > 2 ? 1 : 0.4f) * shot, Body(Find("whiteball")).velocity);
        }

        // On a 512 x 384 screen a press 22 pixels left of the spin disc's centre puts spin on.
        Load("GameScene");
        EngineHost.SetScreenSize(512, 384);
        EngineHost.LoadScene("GameScene");
        EngineHost.Step(5);
        EngineHost.SetMousePosition(new Vector2(478.06f - 22, 48.14f));
        EngineHost.MouseDown();
        EngineHost.Step(2);
        Near(new Vector3(-22 / 15000f, 0, 0), Find("User_stick").transform.localPosition);
        EngineHost.MouseUp();

        // In two-player play the strike goes to the other device: aim, spin, power.
        Load("MultiPlayerScene", player: 1);
        Table.Strike();
        float[] sent = Assert.Single(Bonjour.SentShots);
        Assert.Equal(7, sent.Length);
        Near(aim, new Vector3(sent[0], sent[1], sent[2]));
        Assert.Equal(Body(Find("whiteball")).velocity.magnitude, sent[6] * Time.fixedDeltaTime, 3);
        Assert.Empty(EngineHost.Errors);
    }

    // A match from the break to a win, judged by GameControl, with the computer taking its shots.
    [Fact]
    public void J15_EightBallAgainstTheComputer_FromTheBreakToAWin()
    {
        Load("GameScene");
        GameControl game = Game;
        AI ai = Find("AI").GetComponent<AI>();
        GameObject white = Find("whiteball");
        Texture one = Ball("1").GetComponent<Renderer>().material.mainTexture;

        // The break pots the 1: the player takes 1-7 and keeps the turn; the ball shows in its pocket.
        Pool.Shot("1");
        Assert.True(game.groupAsigned && game.playerChance && !game.breakshot);
        Assert.Equal(1, game.playerpoints);
        Assert.Equal(new[] { "ball", "8Ball", "AIBall" }, new[] { Ball("2").tag, Ball("8").tag, Ball("9").tag });
        Assert.Same(one, Find("1_InPocket").GetComponent<Renderer>().material.mainTexture);
        Assert.Contains(EngineHost.PlayedClips, c => c.name == "BallInHole");

        // A miss passes the turn: the computer aims at its nearest ball, 0.4 behind it on the line
        // from the hole nearest to it, and strikes.
        Pool.Shot(new[] { "2" }, new string[0]);
        Assert.True(game.aiChance && game.counting && !game.playerChance);
        Assert.Equal("9", ai.selectedObject);
        Assert.Same(Hole(5).transform, ai.holeSelected);
        Assert.False(ai.reflactionSelected);
        Vector3 nine = Ball("9").transform.position, behindNine = nine - (Hole(5).transform.position - nine).normalized * 0.4f;
        Near((behindNine - white.transform.position).normalized * ai.speedToGo, Body(white).velocity);

        // Its scratch gives the player the cue ball back, free, at the head spot.
        Pool.Shot("whiteball");
        Assert.True(game.playerChance && !game.aiChance);
        Near(Table.CuePosition, white.transform.position);
        Assert.False(Body(white).isKinematic || game.uiHandler.putBall);
        Assert.Equal(RigidbodyConstraints.None, Body(white).constraints);

        // The 8 with seven down wins and ends the match; the game goes back to the menu.
        Pool.Shot("2", "3", "4", "5", "6", "7");
        Assert.Equal(7, game.playerpoints);
        Pool.Shot("8");
        Assert.True(game.playerwin && !game.aiwin && !game.playerChance && !game.aiChance);
        Assert.True(EngineHost.StepUntil(() => Application.loadedLevelName == "GUIScene", 200));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void EightBallJudging_FoulOpenTableAndBankShot()
    {
        // Two pots on the break leave the table open, and the breaker keeps the turn.
        Load("GameScene");
        GameControl game = Game;
        Pool.Shot("1", "9");
        Assert.False(game.groupAsigned);
        Assert.True(game.playerChance);
        Assert.Equal(0, game.playerpoints + game.AIpoints);

        // A shot whose cue ball touches no ball is a foul: the turn passes.
        Pool.Shot();
        Assert.True(game.aiChance && !game.playerChance);

        // The computer's pot on the open table gives it that ball's group; each side's points count
        // its balls already down.
        Pool.Shot("10");
        Assert.True(game.groupAsigned);
        Assert.Equal(new[] { 1, 2 }, new[] { game.playerpoints, game.AIpoints });
        Assert.True(game.playerChance);

        // Touching the computer's ball first is a foul: the turn passes even though the 2 went down.
        Pool.Shot(new[] { "11" }, new[] { "2" });
        Assert.Equal(2, game.playerpoints);
        Assert.True(game.aiChance);

        // With the 2 in the way to its 9, the computer banks off the nearest cushion.
        BankShot(1);
        AI ai = Find("AI").GetComponent<AI>();
        Assert.Equal("9", ai.selectedObject);
        Assert.True(ai.reflactionSelected);
        Transform white = Find("whiteball").transform, headCushion = Find("/Snooker_table/Cushion5").transform;
        Near((headCushion.position - white.position).normalized * ai.speedToGo, Body(white.gameObject).velocity);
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
            Pool.Shot("1");
            Pool.Shot(Enumerable.Range(2, down - 1).Select(n => n.ToString()).ToArray());
            Pool.Shot(scratchFirst ? new[] { "whiteball", "8" } : new[] { "8" });
        }
        else
        {
            match.breakShot = false;
            match.groupAssigned = true;
            match.senderReceiver.myScore = down;
            EngineHost.Collide(Ball("8"), Hole(6));
        }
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

        Pool.Settle();
        Assert.False(game.breakshot);
        EngineHost.Collide(Ball("5"), cushion);
        Assert.Equal(1, game.HsBreak[11]);
        Assert.Equal(1, game.HsBreak.Sum());
        Assert.Empty(EngineHost.Errors);
    }

    // The computer's turn with its bank onto the 9 planned: the break pots the 1, and the player's
    // miss leaves the 2 in front of the 9.
    static void BankShot(int difficulty)
    {
        Load("GameScene", difficulty);
        Pool.Shot("1");
        Ball("2").transform.position = new Vector3(-3, Table.CuePosition.y, 0);
        Pool.Shot(new[] { "2" }, new string[0]);
    }

    // The computer's bank onto its 9 (the 2 in the way), toward pocket 5.
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void ComputerAssists_FollowTheDifficulty(int difficulty)
    {
        BankShot(difficulty);
        GameObject white = Find("whiteball"), nine = Ball("9"), six = Ball("6");
        Transform hole = Hole(5).transform;
        Vector3 shot = Body(white).velocity;

        EngineHost.Collide(white, Find("/Snooker_table/Cushion5"), "OnCollisionExit");
        Vector3 behindNine = nine.transform.position - (hole.position - nine.transform.position).normalized * 0.4f;
        Near(difficulty >= 2 ? (behindNine - white.transform.position).normalized * 10 : shot, Body(white).velocity);

        EngineHost.Collide(white, nine);
        Near(difficulty >= 3 ? (hole.position - nine.transform.position).normalized * 10 : Vector3.zero, Body(nine).velocity);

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
