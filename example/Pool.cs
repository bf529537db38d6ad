using System.Collections.Generic;
using UnityEngine;

// The 8-ball scenes: against the computer ("GameScene", "GameScene_2ndEnvrmnt") and two-player play
// ("MultiPlayerScene", "Multiplayer_2ndEnvrmnt"). The rooms differ only in their art, blank here.
// Balls 1-7 are the player's group ("ball"), 9-15 the other group ("AIBall"), the 8 is "8Ball".
// The table runs along z: the cue ball starts in the head area (Table.CuePosition), the rack's
// apex (ball 1) sits on the foot spot straight ahead of it.
public static class Pool
{
    public const float Left = -11.5f, Right = 5.5f, HeadRail = -17.5f, FootRail = 14.5f, Middle = -1.5f, FootSpot = 6.5f;

    // Whether the last shot against the computer was a foul.
    public static bool Foul;

    // The rack, row by row from the apex: five rows of touching balls, the 8 in the middle.
    static readonly int[] Rack = { 1, 9, 2, 10, 8, 3, 11, 4, 12, 5, 13, 6, 14, 7, 15 };

    public static void VsComputer(int room)
    {
        Table table = Table.Build<UserControl>();
        GameControl game = table.gameControl;
        game.playerChance = true;
        game.breakshot = true;
        AI ai = new GameObject("AI").AddComponent<AI>();
        ai.gamecontrol = game;
        Foul = false;
        Bed(game);
        GameObject[] balls = Balls(table);
        GameObject shadows = new GameObject("Shadows");
        AudioClip inHole = Clip("BallInHole");
        foreach (GameObject ball in balls)
        {
            ball_fixposscript rules = ball.AddComponent<ball_fixposscript>();
            rules.gamec = game;
            rules.shadowPlane = Shadow(ball, shadows);
            rules.ball8 = balls[7];
            rules.ballinHoleClip = inHole;
            boundrycollision contact = ball.AddComponent<boundrycollision>();
            contact.gamecontrol = game;
            contact.audioS = ball.AddComponent<AudioSource>();
            contact.mainCam = table.userCamera;
            contact.topCam = table.topCamera;
            contact.aiScript = ai;
            contact.myCollider = ball.GetComponent<SphereCollider>();
        }
        game.allballs = balls;
        game.Ball_FixPos = table.whiteball.GetComponent<ball_fixposscript>();
        Screens();
    }

    // The match as MultiPlayerScreen left it: PlayerPrefs Network (1 GameCenter, 2 Bluetooth) and
    // Player (1 plays first). The first player's cue is live from the start; in two-player play
    // GamePlayArcade does not hand the cue over (it does so only in local play).
    public static void TwoPlayer(int room)
    {
        Table table = Table.Build<UserControl>();
        GameObject control = new GameObject("MultiPlayerControl");
        MultiPlayerControl match = control.AddComponent<MultiPlayerControl>();
        SenderReceiver sender = control.AddComponent<SenderReceiver>();
        match.myChance = PlayerPrefs.GetInt("Player") == 1;
        match.senderReceiver = sender;
        match.pocketedBall = table.gameControl.pocketedBall;
        sender.multiPlayerControl = match;
        sender.uiHandler = table.gameControl.uiHandler;
        table.cue.senderreceiver = sender;
        table.cue.enabled = match.myChance;
        Bed(null);
        GameObject[] balls = Balls(table);
        GameObject shadows = new GameObject("Shadows");
        AudioClip inHole = Clip("BallInHole"), click = Clip("BallCollision");
        foreach (GameObject ball in balls)
        {
            MultiPlayerBallFixPos rules = ball.AddComponent<MultiPlayerBallFixPos>();
            rules.multiPlayerControl = match;
            rules.senderreceiver = sender;
            rules.shadowPlane = Shadow(ball, shadows);
            rules.ball8 = balls[7];
            rules.ballinHoleClip = inHole;
            MultiPlayerBoundryClsn contact = ball.AddComponent<MultiPlayerBoundryClsn>();
            contact.multiPlayerControl = match;
            contact.ballCollisionClip = click;
        }
        Screens();
    }

    // One shot as the player and the physics engine give it: the strike (against the computer, on its
    // turn, the computer's own), the cue ball's contact with each named object ball (the first is the
    // one judged), each named ball ("whiteball" for the cue ball) falling into the hole of the nearest
    // pocket, then every ball stopping.
    public static void Shot(params string[] pocketed)
    {
        List<string> touched = new List<string>(pocketed);
        touched.Remove("whiteball");
        Shot(touched.ToArray(), pocketed);
    }

    // A shot whose cue ball touches some balls and pockets others.
    public static void Shot(string[] touched, string[] pocketed)
    {
        GameControl game = GameObject.Find("GameControl").GetComponent<GameControl>();
        if (game.aiChance) EngineHost.StepUntil(() => game.counting, 500);
        else if (Arcade.WaitForCue()) Table.Strike();
        else return;
        GameObject white = GameObject.Find("whiteball");
        foreach (string name in touched)
            EngineHost.Collide(white, GameObject.Find(name));
        foreach (string name in pocketed)
        {
            GameObject ball = GameObject.Find(name);
            Transform hole = null;
            foreach (Transform part in GameObject.Find("Snooker_table").transform)
            {
                Transform inPocket = part.Find("Hole");
                if (inPocket != null && (hole == null || (inPocket.position - ball.transform.position).sqrMagnitude < (hole.position - ball.transform.position).sqrMagnitude))
                    hole = inPocket;
            }
            EngineHost.Collide(ball, hole.gameObject);
        }
        Settle();
    }

    // Every ball stops, as the physics engine would end a shot; against the computer the game then
    // judges the shot and runs until the next shot can be taken or the match is over.
    public static void Settle()
    {
        GameControl game = GameObject.Find("GameControl").GetComponent<GameControl>();
        foreach (GameObject ball in GameObject.Find("GamePlay").GetComponent<GamePlayArcade>().allballs)
            ball.GetComponent<Rigidbody>().velocity = ball.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        Foul = game.allballs != null && (game.Ball_FixPos.playerFoul || game.Ball_FixPos.AIFoul || !game.anyBallTouched);
        EngineHost.Step();
        if (game.allballs != null)
            EngineHost.StepUntil(() => game.counting || Arcade.CueReady() || !game.playerChance && !game.aiChance, 500);
    }

    // Balls "1".."15" racked under "otherballs", then the cue ball: index 15, as the rules read it.
    static GameObject[] Balls(Table table)
    {
        GameObject root = new GameObject("otherballs");
        GameObject[] balls = new GameObject[16];
        int i = 0;
        for (int row = 0; row < 5; row++)
        {
            for (int j = 0; j <= row; j++, i++)
            {
                int number = Rack[i];
                string tag = number < 8 ? "ball" : number == 8 ? "8Ball" : "AIBall";
                Vector3 spot = new Vector3(Table.CuePosition.x + j - row * 0.5f, Table.CuePosition.y, FootSpot + row * 0.866f);
                balls[number - 1] = Table.Ball(number.ToString(), tag, spot, root);
            }
        }
        balls[15] = table.whiteball;
        table.gamePlay.allballs = balls;
        return balls;
    }

    // The shadow plane under a ball, on the cloth.
    static Transform Shadow(GameObject ball, GameObject root)
    {
        GameObject shadow = Ui.Node("Shadow" + ball.name, root);
        shadow.transform.position = ball.transform.position - new Vector3(0, 0.48f, 0);
        return shadow.transform;
    }

    // The table: its body ("Snooker_table", which sends a ball touching it down into a pocket), the
    // cloth ("base"), six cushions ("board") and six pockets. A pocket's mouth sits at the cloth's
    // edge and its hole ("Hole", where a falling ball lands) below it; against the computer the
    // mouth is a HoleScripAI trigger that aims at the hole.
    static void Bed(GameControl game)
    {
        GameObject body = new GameObject("Snooker_table");
        body.AddComponent<Collider>();
        Ui.Node("base", body).AddComponent<Collider>();
        Vector3[] cushions =
        {
            new Vector3(Left, 0, (HeadRail + Middle) / 2), new Vector3(Left, 0, (Middle + FootRail) / 2),
            new Vector3(Right, 0, (HeadRail + Middle) / 2), new Vector3(Right, 0, (Middle + FootRail) / 2),
            new Vector3((Left + Right) / 2, 0, HeadRail), new Vector3((Left + Right) / 2, 0, FootRail)
        };
        for (int i = 0; i < 6; i++)
        {
            GameObject cushion = Ui.Node("Cushion" + (i + 1), body);
            cushion.tag = "board";
            cushion.transform.position = cushions[i] + new Vector3(0, Table.CuePosition.y, 0);
            cushion.AddComponent<Collider>();

            GameObject pocket = Ui.Node("Pocket" + (i + 1), body);
            pocket.transform.position = new Vector3(i % 2 == 0 ? Left : Right, Table.CuePosition.y, i < 2 ? HeadRail : i < 4 ? Middle : FootRail);
            GameObject hole = Ui.Node("Hole", pocket);
            hole.tag = "Hole";
            hole.transform.localPosition = new Vector3(0, -1.5f, 0);
            hole.AddComponent<Collider>();
            if (game == null) continue;
            pocket.AddComponent<Collider>().isTrigger = true;
            HoleScripAI mouth = pocket.AddComponent<HoleScripAI>();
            mouth.backHole = hole.transform;
            mouth.gameControl = game;
        }
    }

    // The screen framework's ScreenManager with the Empty screen placed in the scene.
    static void Screens()
    {
        new GameObject("ScreenManager").AddComponent<ScreenManager>()._screens = new GameObject[0];
        Ui.Screen<Empty>("Empty", false);
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
}
