/*
 * Tests game components that no scene of the program holds. Each one is built into an empty scene
 * through EngineHost.Build and then run frame by frame with EngineHost.Step, while the host
 * supplies mouse, touch and screen input. Every test begins with Scenes.Start("Empty"). Each then
 * checks what the component produced, such as positions, colours, stored preferences, opened URLs
 * or quit requests, and most end by asserting that EngineHost.Errors is still empty. Helpers at
 * the end build the shared fixtures: the promoted games, the tray panel with its fields set by
 * reflection, the sensitivity slider and GUITextures centred on the screen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Classes with no place in the program's scenes, built in an empty scene as a scene file would.
public class ActionTests
{
    /// <summary>
    /// A 1024 by 1024 window fits the 4:3 view by width, so the height is 1024 * 0.75 = 768 and
    /// bars of 0.125 sit above and below. The 1920 by 1080 desktop fits it by height, so the width
    /// is 1080 * 4 / 3 = 1440, which is 0.75 of 1920, and the bars move to the sides.
    /// </summary>
    [Fact]
    public void J17_ScreenFitting_BarsKeep4To3AndFullScreenTakesTheDesktopSize()
    {
        Scenes.Start("Empty");
        EngineHost.SetScreenSize(1920, 1080);
        Screen.SetResolution(1024, 1024, false);
        Camera camera = null;
        EngineHost.Build(() =>
        {
            camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.gameObject.AddComponent<AdjustCameraViewPort>();
        });
        EngineHost.Step();
        AssertRect(0, 0.125f, 1, 0.75f, camera.rect);
        Screen.fullScreen = true;
        EngineHost.Step();
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
        AssertRect(0.125f, 0, 0.75f, 1, camera.rect);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// A mouse move of 100 pixels and a touch drag of 25 arrive in the same frame, so the yaw shows
    /// which input each platform reads: the mouse gives 10 degrees on Linux and the touch gives 25
    /// on Android.
    /// </summary>
    [Theory]
    [InlineData(RuntimePlatform.LinuxPlayer, 10f)]
    [InlineData(RuntimePlatform.Android, 25f)]
    public void J17_CameraRotate_TurnsByMouseOrOnAndroidByTouch(RuntimePlatform platform, float degrees)
    {
        Scenes.Start("Empty");
        EngineHost.Platform = platform;
        Transform turned = null;
        EngineHost.Build(() => turned = new GameObject("Camera").AddComponent<CameraRotate>().transform);
        EngineHost.SetTouches(new Touch { deltaPosition = new Vector2(25, 0), phase = TouchPhase.Moved });
        EngineHost.MoveMouse(new Vector2(100, 0));
        EngineHost.Step();
        Assert.Equal(degrees, turned.eulerAngles.y, 3);
    }

    /// <summary>
    /// The fade starts from the GUITexture default of 0.5 grey at alpha 0.5. After 25 frames it is
    /// halfway to red, so r is 0.75 and g and b are 0.25. Another 26 frames pass the one-second
    /// duration, so the end colour is set and the callback has fired exactly once.
    /// </summary>
    [Fact]
    public void J19_UiActions_FadeReachesEndColourAfterItsDurationAndCallsBackOnce()
    {
        Scenes.Start("Empty");
        GUITexture texture = null;
        CChangeColorGUITexture fade = null;
        EngineHost.Build(() =>
        {
            texture = new GameObject("Icon").AddComponent<GUITexture>();
            fade = texture.gameObject.AddComponent<CChangeColorGUITexture>();
        });
        int done = 0;
        fade.internalAnimationCallBack = a => done++;
        fade.actionWith(texture, new Color(1, 0, 0, 1), 1);
        fade.runAction();
        EngineHost.Step(25);
        Assert.True(Near(texture.color, 0.75f, 0.25f, 0.25f, 0.75f));
        Assert.Equal(0, done);
        EngineHost.Step(26);
        Assert.True(Near(texture.color, 1, 0, 0, 1));
        Assert.Equal(1, done);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// With zero duration runAction finishes within the call, so the colour is final before any
    /// Step. The log order shows that the CCallFunc user callback runs before the internal one.
    /// </summary>
    [Fact]
    public void J19_InstantActions_ZeroDurationFadeAndCallFuncCompleteAtOnce()
    {
        Scenes.Start("Empty");
        GameObject go = null;
        EngineHost.Build(() => go = new GameObject("Actions"));
        GUITexture texture = go.AddComponent<GUITexture>();
        CChangeColorGUITexture fade = go.AddComponent<CChangeColorGUITexture>();
        CCallFunc call = go.AddComponent<CCallFunc>();
        List<string> log = new List<string>();
        fade.internalAnimationCallBack = a => log.Add("fade");
        fade.actionWith(texture, new Color(0, 1, 0, 1), 0);
        fade.runAction();
        Assert.True(Near(texture.color, 0, 1, 0, 1));
        call.actionWithCallBack(() => log.Add("user"));
        call.internalAnimationCallBack = a => log.Add("internal");
        call.runAction();
        Assert.Equal(new[] { "fade", "user", "internal" }, log);
        Assert.Equal(CAction.ActionState.ActionComplete, call.meState);
    }

    /// <summary>
    /// AnimationCurve.Linear(0, 0, 1, 2) gives 2t, so the values 0.04, 0.08 and 0.12 mean the curve
    /// was read at 0.02, 0.04 and 0.06 seconds, once per step.
    /// </summary>
    [Fact]
    public void J19_CurveEffect_GetsTheCurveAtTimeEachFrame()
    {
        Scenes.Start("Empty");
        CurveProbe probe = null;
        EngineHost.Build(() =>
        {
            probe = new GameObject("Glow").AddComponent<CurveProbe>();
            probe._Curve = AnimationCurve.Linear(0, 0, 1, 2);
        });
        EngineHost.Step(3);
        Assert.Equal(new[] { 0.04f, 0.08f, 0.12f }, probe.values.Select(v => (float)System.Math.Round(v, 4)));
    }

    /// <summary>
    /// The panel holds its first game, slides down, changes to the next game only when fully hidden
    /// and slides back up. A selection then opens the URL of the game currently on show.
    /// </summary>
    [Fact]
    public void J20_PromotedPanel_ShowsAGameSlidesOutAndBackWithTheNextAndOpensItsPage()
    {
        Scenes.Start("Empty");
        List<PromotedGame> games = Games(2);
        PromotedGamesWithDescriptionHandler handler = null;
        EngineHost.Build(() =>
        {
            new GameObject("CrossPromotionGamesHandler").AddComponent<CrossPromotionGamesHandler>()._lFinalGamesList = games;
            handler = Tray(new GameObject("Tray"));
        });
        EngineHost.Step();
        Transform panel = GameObject.Find("Tray/Panel").transform;
        Text title = GameObject.Find("Tray/Panel/Title").GetComponent<Text>();
        PromotedGame first = games.Single(g => g._Name == title.text);
        Assert.Same(first._Icon, GameObject.Find("Tray/Panel/Icon").GetComponent<Image>().sprite);
        // The panel height of 100 is scaled by 768 / 720 to about 106.67. Shown is 0.56 of that,
        // about 59.73, and hidden is one height plus 10 lower, about -56.93.
        float height = 100 * (768 / 720f), shown = height * 0.56f, hidden = shown - height - 10;
        Assert.Equal(shown, panel.position.y, 3);
        // The panel is still in place after 145 frames. Ten frames later it is partway down but
        // still shows the first game.
        EngineHost.Step(145);
        Assert.Equal(shown, panel.position.y, 3);
        EngineHost.Step(10);
        Assert.InRange(panel.position.y, hidden + 1, shown - 1);
        Assert.Equal(first._Name, title.text);
        // The title changes only at the bottom of the slide, so at that moment the panel sits
        // exactly at the hidden height.
        Assert.True(EngineHost.StepUntil(() => title.text != first._Name, 20));
        Assert.Equal(hidden, panel.position.y, 3);
        Assert.True(EngineHost.StepUntil(() => Mathf.Abs(panel.position.y - shown) < 1e-3f, 20));
        // Exactly one URL is opened, and it belongs to the game whose title is shown.
        handler.SendMessage("OnSelectedEvent");
        Assert.Equal(new[] { games.Single(g => g._Name == title.text)._GameURL }, EngineHost.OpenedURLs);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// With no CrossPromotionGamesHandler in the scene there is no game list, and after one frame
    /// the tray's root is inactive.
    /// </summary>
    [Fact]
    public void J20_PromotedPanel_HidesWithNoGamesListed()
    {
        Scenes.Start("Empty");
        GameObject tray = null;
        EngineHost.Build(() => tray = Tray(new GameObject("Tray")).gameObject);
        EngineHost.Step();
        Assert.False(tray.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// The quit screen instantiates the tray prefab, so the test finds the copy under the "(Clone)"
    /// name. After two steps the copy has a filled title and its panel sits at the shown height of
    /// 100 * 768 / 720 * 0.56.
    /// </summary>
    [Fact]
    public void J20_QuitScreen_ShowsTrayAtBottomYesQuitsCancelCallsBackAndCloses()
    {
        Scenes.Start("Empty");
        QuitScreenGUIItemsManager quit = null;
        EngineHost.Build(() =>
        {
            new GameObject("CrossPromotionGamesHandler").AddComponent<CrossPromotionGamesHandler>()._lFinalGamesList = Games(2);
            GameObject prefab = EngineHost.Prefab("IconCanvasTray");
            Tray(Ui.Node("Tray", prefab));
            quit = new GameObject("QuitScreen").AddComponent<QuitScreenGUIItemsManager>();
            quit.IconCanvasTray = prefab;
        });
        EngineHost.Step(2);
        GameObject tray = GameObject.Find("IconCanvasTray(Clone)");
        Assert.StartsWith("Game", GameObject.Find("IconCanvasTray(Clone)/Tray/Panel/Title").GetComponent<Text>().text);
        Assert.Equal(100 * 768 / 720f * 0.56f, tray.transform.Find("Tray/Panel").position.y, 3);
        // OnYes both asks the host to quit and sends an "ApplicationQuit" request to
        // PhonePlatform.
        quit.OnYes();
        Assert.True(EngineHost.QuitRequested);
        Assert.Contains("ApplicationQuit", PhonePlatform.Requests);
        int called = 0;
        quit.AddCallBack(() => called++);
        quit.OnCancel();
        Assert.Equal(1, called);
        // Destroyed objects compare equal to null, so this checks that OnCancel ran the added
        // callback once and destroyed both the tray copy and the quit screen.
        Assert.True(tray == null && quit == null);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Tab positions are viewport shares of a 1024-wide screen. The strip runs from 0.2 to 0.8, and
    /// the stored value is the tab's share of that range. A press at x 307.2 (0.3) but y 100, below
    /// the strip, followed by a move up onto it, does not grab the tab; a fresh press there does.
    /// Moving right by 700 clamps the tab at 0.8. Moving back by 341.6 lands at 665.6 / 1024 =
    /// 0.65, which is stored on release as (0.65 - 0.2) / 0.6 = 0.75.
    /// </summary>
    [Fact]
    public void J21_AimSensitivity_DragOnTheStripMovesTheTabAndStoresTheMappedValue()
    {
        Scenes.Start("Empty");
        SliderManager slider = Slider();
        EngineHost.Step();
        Transform tab = slider._sliderTab.transform;
        // The stored 0.78 is a share of the strip: 0.2 + 0.78 * 0.6.
        Assert.Equal(0.668f, tab.position.x, 3);
        // A press off the strip does not take the tab.
        EngineHost.SetMousePosition(new Vector2(307.2f, 100));
        EngineHost.MouseDown();
        EngineHost.Step();
        EngineHost.MoveMouse(new Vector2(0, 284));
        EngineHost.Step();
        Assert.Equal(0.668f, tab.position.x, 3);
        EngineHost.MouseUp();
        EngineHost.Step();
        EngineHost.MouseDown();
        EngineHost.Step();
        Assert.Equal(0.3f, tab.position.x, 3);
        EngineHost.MoveMouse(new Vector2(700, 0));
        EngineHost.Step();
        Assert.Equal(0.8f, tab.position.x, 3);
        EngineHost.MoveMouse(new Vector2(-341.6f, 0));
        EngineHost.Step();
        Assert.Equal(0.65f, tab.position.x, 3);
        // The filled bar starts at the strip's left edge, 512 - 307 = 205 pixels. Up to the tab it
        // is 665.6 - 205 = 460.6 pixels, which matches 0.45 of 1024 within the tolerance of 1.
        Assert.Equal(0.45f * 1024, slider._filledBar.pixelInset.width, 1);
        EngineHost.MouseUp();
        EngineHost.Step();
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("Sensitivity"), 3);
        // The tab stays where it was let go, and the next visit keeps the choice.
        EngineHost.Step();
        Assert.Equal(0.65f, tab.position.x, 3);
        // After the reload a new slider reads the stored 0.75 back and places its tab at 0.65.
        EngineHost.LoadScene("Empty");
        slider = Slider();
        EngineHost.Step();
        Assert.Equal(0.65f, slider._sliderTab.transform.position.x, 3);
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("Sensitivity"), 3);
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Builds the sensitivity slider from three GUITextures centred on the screen. The background
    /// is 614 by 40 pixels, the tab range is 0.2 to 0.8 and the preference key is "Sensitivity".
    /// </summary>
    static SliderManager Slider()
    {
        SliderManager slider = null;
        EngineHost.Build(() =>
        {
            slider = new GameObject("Slider").AddComponent<SliderManager>();
            slider._sliderBG = Picture("Background", new Rect(-307, -20, 614, 40));
            slider._sliderTab = Picture("Tab", new Rect(-10, -20, 20, 40));
            slider._filledBar = Picture("Filled", new Rect(-307, -10, 0, 20));
            slider._tabMinimumPosition = 0.2f;
            slider._tabMaximumPosition = 0.8f;
            slider._key = "Sensitivity";
        });
        return slider;
    }

    /// <summary>
    /// The mouse is measured from the bottom of the screen and the GUI from the top. Mouse y 40
    /// becomes GUI y 728, which lies off the slider, so the value stays 0. Mouse y 728 becomes GUI
    /// y 40, which lies on it, and gives 5. Once the button is released, moving the mouse leaves
    /// the value at 5.
    /// </summary>
    [Fact]
    public void J21_SliderTest_FollowsAHeldMouseOverItsRectMeasuredFromTheTop()
    {
        Scenes.Start("Empty");
        SliderTest slider = null;
        EngineHost.Build(() => slider = new GameObject("SliderTest").AddComponent<SliderTest>());
        EngineHost.SetMousePosition(new Vector2(75, 40));
        EngineHost.MouseDown();
        EngineHost.Step();
        Assert.Equal(0, slider.hSliderValue);
        EngineHost.SetMousePosition(new Vector2(75, 768 - 40));
        EngineHost.Step();
        Assert.Equal(5, slider.hSliderValue, 3);
        EngineHost.MouseUp();
        EngineHost.SetMousePosition(new Vector2(100, 768 - 40));
        EngineHost.Step();
        Assert.Equal(5, slider.hSliderValue, 3);
    }

    /// <summary>
    /// The encoded keys keep their insertion order, and decoding and printing gives back the same
    /// text. jsonObjectify does not accept a List&lt;int&gt;, so it returns null.
    /// </summary>
    [Fact]
    public void J22_Json_EncodesAndDecodesAndRefusesUnsupportedTypes()
    {
        Scenes.Start("Empty");
        Dictionary<string, object> data = new Dictionary<string, object>
        {
            { "name", "pool" }, { "score", 12.5 }, { "won", true }, { "balls", new ArrayList { 1, "two", false } }
        };
        string text = JSONObjectExt.encode(data);
        Assert.Equal("{\"name\":\"pool\",\"score\":12.5,\"won\":true,\"balls\":[1,\"two\",false]}", text);
        Assert.Equal(text, JSONObjectExt.decode(text).print());
        Assert.Null(JSONObjectExt.jsonObjectify(new List<int> { 1 }));
    }

    /// <summary>
    /// The level manager is built inactive and only holds the level data. On the first frame the
    /// editor writes the cue ball's position into level 1 alone and clears its flag, so a later
    /// move of the ball is not saved.
    /// </summary>
    [Fact]
    public void J23_LevelEditing_TickSavesTheCueBallPositionOnceIntoTheChosenLevel()
    {
        Scenes.Start("Empty");
        LevelManager levels = null;
        Transform cue = null;
        Edit_CuePosition edit = null;
        EngineHost.Build(() =>
        {
            levels = new GameObject("LevelManager").AddComponent<LevelManager>();
            levels._level = new[] { new LevelInfo(), new LevelInfo() };
            levels.gameObject.SetActive(false);
            cue = new GameObject("CueBall").transform;
            cue.position = new Vector3(1, 2, 3);
            edit = new GameObject("Editor").AddComponent<Edit_CuePosition>();
            edit._levelManager = levels;
            edit._cueBall = cue;
            edit._saveAtIndex = 1;
            edit._saveCuePosition = true;
        });
        EngineHost.Step();
        Assert.True(levels._level[1]._cuePosition == new Vector3(1, 2, 3) && levels._level[0]._cuePosition == Vector3.zero);
        Assert.False(edit._saveCuePosition);
        cue.position = new Vector3(4, 5, 6);
        EngineHost.Step();
        Assert.True(levels._level[1]._cuePosition == new Vector3(1, 2, 3));
        Assert.Empty(EngineHost.Errors);
    }

    /// <summary>
    /// Each value is rounded to four decimal places so that float noise from the screen arithmetic
    /// does not fail the exact comparison.
    /// </summary>
    static void AssertRect(float x, float y, float w, float h, Rect r)
    {
        Assert.Equal(new[] { x, y, w, h }, new[] { r.x, r.y, r.width, r.height }.Select(v => (float)System.Math.Round(v, 4)));
    }

    /// <summary>
    /// Returns true when the summed absolute difference of the four channels is below 0.001.
    /// </summary>
    static bool Near(Color c, float r, float g, float b, float a)
    {
        return Mathf.Abs(c.r - r) + Mathf.Abs(c.g - g) + Mathf.Abs(c.b - b) + Mathf.Abs(c.a - a) < 1e-3f;
    }

    /// <summary>
    /// The names run Game0, Game1 and so on, and the tests find a game by matching its _Name to the
    /// title text.
    /// </summary>
    static List<PromotedGame> Games(int count)
    {
        return Enumerable.Range(0, count).Select(i => new PromotedGame
        {
            _Icon = new Sprite(), _Name = "Game" + i, _Description = "About " + i, _GameURL = "https://games.example/" + i
        }).ToList();
    }

    // The promoted-games panel as its scene file sets it: the [SerializeField] fields by reflection.
    static PromotedGamesWithDescriptionHandler Tray(GameObject root)
    {
        PromotedGamesWithDescriptionHandler handler = root.AddComponent<PromotedGamesWithDescriptionHandler>();
        GameObject panel = Ui.Node("Panel", root);
        RectTransform rect = panel.AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(400, 100);
        // The handler's fields are non-public, so Set writes them by name. The panel height of 100
        // set above is the figure the tests scale to work out the slide heights.
        Set(handler, "mPanel", rect);
        Set(handler, "_Icon", Ui.Node("Icon", panel).AddComponent<Image>());
        Set(handler, "_Title", Ui.Node("Title", panel).AddComponent<Text>());
        Set(handler, "_Description", Ui.Node("Description", panel).AddComponent<Text>());
        Set(handler, "_AnimationSpeed", 500f);
        return handler;
    }

    /// <summary>
    /// If no field has that name, GetField returns null and the SetValue call then throws a
    /// NullReferenceException.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Position 0.5, 0.5 puts the texture's origin at the screen centre, so each inset counts from
    /// there. On a 1024-wide screen the background inset of -307 spans pixels 205 to 819.
    /// </summary>
    static GUITexture Picture(string name, Rect inset)
    {
        GUITexture texture = new GameObject(name).AddComponent<GUITexture>();
        texture.transform.position = new Vector3(0.5f, 0.5f, 0);
        texture.pixelInset = inset;
        return texture;
    }
}

/// <summary>
/// Records every value that CAnimateWithCurve passes to OnCurveEvaluation, so the curve test can
/// check them in order.
/// </summary>
public class CurveProbe : CAnimateWithCurve
{
    public List<float> values = new List<float>();

    public override void OnCurveEvaluation(float pEvaluatedValue)
    {
        values.Add(pEvaluatedValue);
    }
}
