/*
 * Builds the shared pool-table rig and drives a player's shot through simulated mouse input.
 * Build<TCue> creates the cameras, cue ball, stick hierarchy, GameControl, GamePlayArcade and a
 * cue script of the caller's chosen type. It then wires their fields so the three scripts
 * reference one another. Strike then feeds EngineHost a press, a drag and a release, one frame
 * each.
 */
using UnityEngine;

// The pool table's common objects, shared by the skill-shot and 8-ball scenes: cameras, the cue ball,
// the cue with its control script, the aim helper, the guide lines and ghost ball, the camera and
// ball-placement script, and the match's GameControl. The cue is aimed by pressing on a layer-11
// sphere that sits in front of the user camera.
public class Table
{
    /// <summary>
    /// Used twice: as the touch sphere's layer and inside the cue's ignoreLayer mask.
    /// </summary>
    public const int TouchLayer = 11;
    /// <summary>
    /// The same point that Scenes.Level gives each level as its cue position. Here it both places
    /// the white ball and becomes gamePlay.start_Ball_startpos.
    /// </summary>
    public static readonly Vector3 CuePosition = new Vector3(-3, -0.49f, -13);

    public Camera userCamera, topCamera;
    public GameObject whiteball;
    public UserControl cue;
    public GamePlayArcade gamePlay;
    public GameControl gameControl;

    public static Table Build<TCue>() where TCue : UserControl
    {
        Table table = new Table();
        table.userCamera = Camera("userCamera", "MainCamera");
        table.userCamera.gameObject.AddComponent<AudioSource>();
        table.topCamera = Camera("topCamera", "Untagged");
        table.topCamera.transform.position = new Vector3(-3, 30, -5);
        table.topCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        GameObject touch = Ui.Node("CueTouchArea", table.userCamera.gameObject);
        touch.layer = TouchLayer;
        // The offset is local, so the sphere stays 4 units ahead of the user camera wherever it
        // moves. That lets Strike's press at the screen centre land on it.
        touch.transform.localPosition = new Vector3(0, 0, 4);
        touch.AddComponent<SphereCollider>().radius = 1.5f;

        table.whiteball = Ball("whiteball", "Wball", CuePosition);
        new GameObject("hiddenpoint");

        GameObject pivot = new GameObject("Stick_pivotcenter");
        GameObject userStick = Ui.Node("User_stick", pivot);
        Ui.Node("StartPoint", userStick);
        Ui.Node("EndPoint", userStick);
        Ui.Node("stick", userStick).AddComponent<Renderer>();

        GameObject control = new GameObject("GameControl");
        table.gameControl = control.AddComponent<GameControl>();
        table.gameControl.uiHandler = control.AddComponent<UIHandler>();
        // The prefab needs a Renderer because ReplaceBall reads the Renderer's material on every
        // copy it instantiates.
        table.gameControl.pocketedBall = EngineHost.Prefab("PocketedBall");
        table.gameControl.pocketedBall.AddComponent<Renderer>();

        GameObject gamePlay = new GameObject("GamePlay");
        table.gamePlay = gamePlay.AddComponent<GamePlayArcade>();
        table.gamePlay.stick = pivot;
        table.gamePlay.maincamera = table.userCamera.gameObject;
        table.gamePlay.topCamera = table.topCamera.gameObject;
        table.gamePlay.whiteball = table.whiteball;
        table.gamePlay.allballs = new[] { table.whiteball };
        // JudgeShot moves a pocketed cue ball back to this point before play resumes.
        table.gamePlay.start_Ball_startpos = CuePosition;
        table.gamePlay.distance = 12;
        table.gamePlay.camFwdspeed = 0.5f;
        table.gamePlay.ball_Material = new PhysicMaterial();
        // The link runs both ways: GameControl re-enables gamePlay on the player's turn, and
        // gamePlay reaches the cue through userControl below.
        table.gameControl.gamePlay = table.gamePlay;

        // The caller's TCue decides which UserControl subclass drives the stick. It is added
        // disabled so it does not act before its fields are filled.
        UserControl cue = userStick.AddComponent<TCue>();
        cue.enabled = false;
        cue.control = table.gamePlay;
        cue.gamecontrol = table.gameControl;
        // Mask 1 | (1 << 11) = 2049, covering layer 0 and the touch layer.
        cue.ignoreLayer = 1 | (1 << TouchLayer);
        cue.testBall = Ui.Node("testBall");
        cue.testBall.AddComponent<Renderer>();
        cue.line = Ui.Node("line").AddComponent<Renderer>().transform;
        cue.line2 = Ui.Node("line2").AddComponent<Renderer>().transform;
        cue.mainLine = Ui.Node("mainLine").AddComponent<Renderer>().transform;
        cue.mainLineRenderer = Ui.Node("mainLineRenderer").AddComponent<LineRenderer>();
        cue.secondLineRenderer = Ui.Node("secondLineRenderer").AddComponent<LineRenderer>();
        cue.mainStickParent = pivot.transform;
        cue.midPlane = Ui.Node("midPlane").transform;
        cue.leftPlane = Ui.Node("leftPlane").transform;
        cue.rightPlane = Ui.Node("rightPlane").transform;
        cue.horizontalHand = EngineHost.Prefab("RightToLeftHand");
        cue.TopToDownAn = EngineHost.Prefab("TopToDown");
        cue.whiteTexture = Ui.Art("spinDisc");
        cue.redTexture = Ui.Art("spinDot");
        cue.stickHit = new AudioClip();
        cue.style = new GUIStyle();
        cue._arrowColorManager = control.AddComponent<ArrowColorManager>();
        cue._arrowColorManager._arrowColors = new Color[15];
        // Yellow fades to red over i / 14: index 0 is pure yellow, 7 is about halfway, and 14 is
        // pure red. Because ArrowColorManager indexes by ball number minus one, ball 1 gets yellow
        // and ball 15 gets red.
        for (int i = 0; i < 15; i++) cue._arrowColorManager._arrowColors[i] = Color.Lerp(Color.yellow, Color.red, i / 14f);
        table.gamePlay.userControl = cue;
        table.cue = cue;
        return table;
    }

    static Camera Camera(string name, string tag)
    {
        // The tag is set before the Camera is added. A "MainCamera" tag lets Unity's Camera.main
        // return the user camera.
        GameObject go = new GameObject(name) { tag = tag };
        go.AddComponent<AdjustCameraViewPort>();
        return go.AddComponent<Camera>();
    }

    // A ball: sphere collider of radius 0.5, rigidbody, and a renderer showing its texture.
    public static GameObject Ball(string name, string tag, Vector3 position, GameObject parent = null)
    {
        GameObject ball = Ui.Node(name, parent);
        ball.tag = tag;
        ball.transform.position = position;
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<Rigidbody>();
        // The texture is named "ball" plus the ball's name, so the cue ball's texture is
        // "ballwhiteball".
        ball.AddComponent<Renderer>().material.mainTexture = Ui.Art("ball" + name);
        return ball;
    }

    // The player's shot as the mouse gives it: press on the cue's touch area at the screen centre,
    // drag down to pull the cue back, release to strike.
    public static void Strike(float pull = 100)
    {
        // A Step after each action gives the cue script separate frames in which to see the press,
        // the drag and the release. With the default pull, the mouse drops 100 pixels from the
        // centre.
        EngineHost.SetMousePosition(new Vector2(Screen.width / 2f, Screen.height / 2f));
        EngineHost.MouseDown();
        EngineHost.Step();
        EngineHost.MoveMouse(new Vector2(0, -pull));
        EngineHost.Step();
        EngineHost.MouseUp();
        EngineHost.Step();
    }
}
