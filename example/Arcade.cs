using System.Collections.Generic;
using UnityEngine;

// The skill-shot (arcade) scene: the table with the arcade cue, the round's managers, the levels'
// balls, the pockets, the cue-left and time-left texts, the tips banner and the round's screens.
// Arcade.Shot plays one shot as the player and the physics engine would give it.
public static class Arcade
{
    // Stage 2 level 1 adds a ball to avoid.
    public const string AvoidLevel = "2_1";

    public static void Build(int room)
    {
        Table table = Table.Build<UserControl2>();
        CueBallManager cueManager = table.whiteball.AddComponent<CueBallManager>();
        // The cue reads and writes GameControl's flags here too, but no 8-ball shot is judged.
        table.gameControl.enabled = false;

        GameObject pockets = new GameObject("Pockets");
        float[] xs = { -11, 5 }, zs = { -21, -5, 11 };
        foreach (float x in xs)
            foreach (float z in zs)
            {
                GameObject pocket = Ui.Node("Pocket", pockets);
                pocket.tag = "Hole";
                pocket.transform.position = new Vector3(x, -0.49f, z);
                SphereCollider trigger = pocket.AddComponent<SphereCollider>();
                trigger.isTrigger = true;
                trigger.radius = 0.8f;
                pocket.AddComponent<ArcadePocket>();
            }

        GameObject hud = new GameObject("Hud");
        GameObject cueLeftBG = Ui.Picture(hud.transform, "CueLeftBG").gameObject;
        cueLeftBG.GetComponent<GUITexture>().texture = Ui.Art("CueLeftBG_room" + room);
        GUIText cueLeftText = Ui.Text(hud.transform, "CueLeftText");
        cueLeftText.transform.position = cueLeftBG.transform.position;
        GUIText timeLeftText = Ui.Text(hud.transform, "TimeLeftText");
        timeLeftText.transform.position = new Vector3(0.5f, 0.95f, 0);

        TipsBannerManager tips = new GameObject("TipsBannerManager").AddComponent<TipsBannerManager>();
        tips._challengeObject = Message("TipsBanner");

        GameObject plain = Balls("Balls", null);
        GameObject avoid = Balls("BallsToAvoid", new Vector3(1, -0.49f, -6));
        LevelManager levels = new GameObject("LevelManager").AddComponent<LevelManager>();
        levels._level = new LevelInfo[Scenes.Stages * Scenes.LevelsPerStage];
        for (int i = 0; i < levels._level.Length; i++)
        {
            int stage = i / Scenes.LevelsPerStage + 1, level = i % Scenes.LevelsPerStage + 1;
            levels._level[i] = Scenes.Level(stage, level, stage + "_" + level == AvoidLevel ? avoid : plain);
        }
        levels._cueBall = table.whiteball.transform;
        levels._textCueLeft = cueLeftText;
        levels._textTimeLeft = timeLeftText;
        levels._gamePlay = table.gamePlay;

        ScreenManager screens = new GameObject("ScreenManager").AddComponent<ScreenManager>();
        screens._screens = new[]
        {
            GameplayScreen(true), PauseScreen(), Finish("LevelFinishScreen"), Finish("Last_LevelFinish"),
            Failed(), Ui.Screen<ArcadeFoulScreen>("ArcadeFoul", true).gameObject, Menus.InitialScreen()
        };

        ArcadeGameHandler handler = new GameObject("GameManager").AddComponent<ArcadeGameHandler>();
        handler._currectState = ArcadeGameHandler._gameStates.RUNNING;
        handler._userCamera = table.userCamera;
        handler._topCamera = table.topCamera;
        handler._cueLeftBG = cueLeftBG;
        handler._cueLeftText = cueLeftText.gameObject;
        handler.bgVolume = table.userCamera.GetComponent<AudioSource>();
        handler._userControl = (UserControl2)table.cue;
        handler._gamePlay = table.gamePlay;
        handler._cueManager = cueManager;
        handler._levelManager = levels;
        handler._screenManager = screens;
        handler._tipsBannerManager = tips;
        levels._arcadeGameHandler = handler;
        // The gameplay screen starts after the handler it reports to.
        GameplayScreen(false);
    }

    // A level's balls: "1" and "2" to sink ahead of the cue ball; with a position, a third ball "3"
    // to avoid. CheckForVelocity's last slot is left for the cue ball.
    static GameObject Balls(string name, Vector3? avoid)
    {
        GameObject root = EngineHost.Prefab(name);
        List<GameObject> balls = new List<GameObject>
        {
            Table.Ball("1", "ball", new Vector3(-3, -0.49f, -7), root),
            Table.Ball("2", "ball", new Vector3(-1.5f, -0.49f, -3), root)
        };
        if (avoid.HasValue)
        {
            GameObject third = Table.Ball("3", "ball", avoid.Value, root);
            balls.Add(third);
            NonSinkBallsManager nonSink = root.AddComponent<NonSinkBallsManager>();
            nonSink._ballNotToSink = new[] { third };
            nonSink._challengeMessage = "Do not pocket ball 3";
            nonSink._challengeObject = Message("ChallengeMessage");
        }
        balls.Add(null);
        root.AddComponent<CheckForVelocity>()._balls = balls.ToArray();
        return root;
    }

    // A message that slides down into view, stays two seconds and slides back out.
    static GameObject Message(string name)
    {
        GameObject message = EngineHost.Prefab(name);
        message.transform.position = new Vector3(0.5f, 1.1f, 0);
        message.AddComponent<GUIText>().fontSize = 10;
        AnimateMessage animate = message.AddComponent<AnimateMessage>();
        animate._displayPosition = new Vector3(0.5f, 0.8f, 0);
        animate._displayForTime = 2;
        animate._speed = 1;
        return message;
    }

    static GameObject GameplayScreen(bool prefab)
    {
        PauseButton screen = Ui.Screen<PauseButton>("GameplaySceen", prefab);
        Ui.Button(screen, "PauseButton");
        screen.turMsg = new[] { "TipsBanner", "ChallengeMessage", "RightToLeftHand", "TopToDown" };
        return screen.gameObject;
    }

    static GameObject PauseScreen()
    {
        PauseScreen screen = Ui.Screen<PauseScreen>("PauseScreen", true);
        Ui.Buttons(screen, "Resume", "Restart", "Menu");
        return screen.gameObject;
    }

    static GameObject Finish(string name)
    {
        Arcade_Level_Finish screen = Ui.Screen<Arcade_Level_Finish>(name, true);
        Ui.Buttons(screen, "Next", "Restart", "Menu");
        screen._enableStar = Ui.Art("StarOn");
        screen._disableStar_alpha = Ui.Art("StarOff");
        screen._starGUITexture = new GUITexture[3];
        for (int i = 0; i < 3; i++)
        {
            screen._starGUITexture[i] = Ui.Picture(screen, "Star" + (i + 1));
            screen._starGUITexture[i].texture = screen._disableStar_alpha;
        }
        ParticlesManager particles = Ui.Node("Particles", screen.gameObject).AddComponent<ParticlesManager>();
        particles.transform.position = new Vector3(0.5f, 0.6f, 0);
        particles._fireworks = EngineHost.Prefab("Fireworks");
        particles._starsToCheck = 3;
        particles._delay = 1;
        return screen.gameObject;
    }

    static GameObject Failed()
    {
        Arcade_Level_Failed screen = Ui.Screen<Arcade_Level_Failed>("LevelFailedScreen", true);
        Ui.Buttons(screen, "Restart", "Menu");
        return screen.gameObject;
    }

    // The screens that end a shot's wait besides the cue being ready again.
    static readonly string[] sOutcomes = { "LevelFinishScreen", "Last_LevelFinish", "LevelFailedScreen", "ArcadeFoul" };

    // Steps until the cue can be aimed: its control script enabled and taking input.
    public static bool WaitForCue(int maxFrames = 500)
    {
        return EngineHost.StepUntil(CueReady, maxFrames);
    }

    public static bool CueReady()
    {
        GameObject stick = GameObject.Find("/Stick_pivotcenter/User_stick");
        UserControl cue = stick == null ? null : stick.GetComponent<UserControl>();
        return cue != null && cue.enabled && cue.controlflag;
    }

    // One shot: the cue ball touches and pockets each named ball ("whiteball" pockets the cue ball;
    // no names: it touched nothing), then everything stops and the round reacts.
    public static void Shot(params string[] pocketed)
    {
        List<string> touched = new List<string>(pocketed);
        touched.Remove("whiteball");
        Shot(touched.ToArray(), pocketed);
    }

    // A shot whose cue ball touches some balls and pockets others.
    public static void Shot(string[] touched, string[] pocketed)
    {
        if (!WaitForCue()) return;
        Table.Strike();
        GameObject whiteball = GameObject.Find("whiteball");
        foreach (string name in touched)
            EngineHost.Collide(whiteball, GameObject.Find(name));
        foreach (string name in pocketed)
        {
            GameObject ball = GameObject.Find(name);
            GameObject pocket = Nearest(ball.transform.position);
            ball.transform.position = pocket.transform.position;
            EngineHost.Trigger(pocket, ball);
        }
        GameObject balls = GameObject.Find("Balls(Clone)") ?? GameObject.Find("BallsToAvoid(Clone)");
        List<Rigidbody> bodies = new List<Rigidbody>(balls.GetComponentsInChildren<Rigidbody>(true));
        bodies.Add(whiteball.GetComponent<Rigidbody>());
        foreach (Rigidbody body in bodies)
            body.velocity = body.angularVelocity = Vector3.zero;
        EngineHost.StepUntil(() => CueReady() || System.Array.Exists(sOutcomes, s => GameObject.Find(s) != null), 500);
    }

    static GameObject Nearest(Vector3 position)
    {
        GameObject best = null;
        foreach (Transform pocket in GameObject.Find("Pockets").transform)
            if (best == null || (pocket.position - position).sqrMagnitude < (best.transform.position - position).sqrMagnitude)
                best = pocket.gameObject;
        return best;
    }
}
