/*
 * Builds the menu scenes by creating GameObjects, attaching the screen components and wiring their
 * buttons, pictures, texts and art through the Ui helpers. GUIScene makes a main camera and a
 * ScreenManager whose screen list holds prefabs built by the private methods here, then places the
 * main menu in the scene. Level data comes from Scenes: Stages and LevelsPerStage size the
 * level-selection and intro arrays, and Scenes.Level supplies each level's name and star
 * thresholds. InitialScreen and MainScreen are public, and Arcade.Build puts InitialScreen into
 * its own screen list.
 */
using UnityEngine;

// The menu scenes: the loading scene, GUIScene (the main menu and its screens) and TempScene.
public static class Menus
{
    public static void Loading()
    {
        // This scene holds only the loading manager, with no camera or ScreenManager of its own.
        new GameObject("Loading").AddComponent<LoadingGUIItemsManager>();
    }

    public static void GUIScene()
    {
        // The MainCamera tag is what Unity's Camera.main looks for, and the AudioSource gives the
        // menu a sound source on that camera.
        GameObject camera = new GameObject("userCamera", typeof(Camera), typeof(AudioSource));
        camera.tag = "MainCamera";
        ScreenManager manager = new GameObject("ScreenManager").AddComponent<ScreenManager>();
        // Each entry is built as a prefab (the true argument); MainScreen(true) is a second copy,
        // separate from the one placed in the scene below.
        manager._screens = new[]
        {
            SinglePlayerScreen(), MultiPlayerScreen(), SettingsScreen(), LevelSelectionScreen(), InitialScreen(),
            SuppliesScreen(), RoomsScreen(), MainScreen(true), StickSelectionScreen()
        };
        // The placed main menu is built only after the manager exists and its screen list is
        // filled.
        MainScreen(false);
    }

    // TempScreen loads the scene stored in LevelToLoad.
    public static void TempScene()
    {
        // The screen is placed directly (prefab false), because this scene has no ScreenManager
        // list to draw it from.
        Ui.Screen<TempScreen>("TempScreen", false);
    }

    // The main menu: placed in GUIScene, and a prefab that other screens go back to.
    public static GameObject MainScreen(bool prefab)
    {
        MainScreen screen = Ui.Screen<MainScreen>("MainScreen", prefab);
        Ui.Button(screen, "SinglePlayer");
        // Only the buttons kept in fields can be reached by the screen later; Home-style buttons
        // such as SinglePlayer and Settings are created by name alone.
        screen._MultiplayerButton = Ui.Button(screen, "MultiPlayer");
        Ui.Buttons(screen, "Settings", "SkillShots", "Supplies");
        screen._GameCenterButton = Ui.Button(screen, "GameCenter");
        screen._AchievementButton = Ui.Button(screen, "Achievement");
        screen._FaceBookButton = Ui.Button(screen, "FaceBook");
        screen._RemoveAdsButton = Ui.Button(screen, "RemoveAds");
        screen._ReturnToMenu = Ui.Button(screen, "ReturnToMenu");
        return screen.gameObject;
    }

    static GameObject SinglePlayerScreen()
    {
        SinglePlayerScreen screen = Ui.Screen<SinglePlayerScreen>("SinglePlayerScreen", true);
        Ui.Buttons(screen, "Home", "EasyMode", "MediumMode", "HardMode");
        // Three avatars, named Avatar_1 to Avatar_3; the loop takes its bound from the array, so
        // resizing the array changes the count.
        screen._Charecters = new GUIItemImage[3];
        for (int i = 0; i < screen._Charecters.Length; i++)
            screen._Charecters[i] = Ui.Item<GUIItemImage>(screen, "Avatar_" + (i + 1));
        // Index 0 is Prev and index 1 is Next.
        screen._ArrowButton = new[] { Ui.Button(screen, "Prev"), Ui.Button(screen, "Next") };
        return screen.gameObject;
    }

    static GameObject MultiPlayerScreen()
    {
        MultiPlayerScreen screen = Ui.Screen<MultiPlayerScreen>("MultiPlayerScreen", true);
        Ui.Buttons(screen, "Home", "GameCenter", "BlueTooth");
        screen._waiting = EngineHost.Prefab("Waiting");
        screen._loopTexture = Ui.Art("Loop");
        // The loading loop image is drawn in a 64 by 64 rectangle at the origin.
        screen._loopRect = new Rect(0, 0, 64, 64);
        return screen.gameObject;
    }

    static GameObject SettingsScreen()
    {
        SettingsScreen screen = Ui.Screen<SettingsScreen>("SettingsScreen", true);
        screen._onImage = Ui.Art("On");
        screen._offImage = Ui.Art("Off");
        screen._musicToggle = Toggle(screen, "Music_On");
        screen._soundToggle = Toggle(screen, "Sound_On");
        screen._TutorialToggle = Toggle(screen, "Tutorial_On");
        screen._GuidelineToggle = Toggle(screen, "Guide_On");
        screen._OptOutOn = Ui.Button(screen, "OptOutOn").gameObject;
        screen._OptOutOff = Ui.Button(screen, "OptOutOff").gameObject;
        // Only one of the two opt-out buttons shows at a time, and the screen starts with OptOutOn
        // visible.
        screen._OptOutOff.SetActive(false);
        Ui.Buttons(screen, "PrivacyPolicy", "Home");

        // The aim sensitivity slider: a wide bar across the foot of the screen.
        SliderManager slider = screen.gameObject.AddComponent<SliderManager>();
        slider._sliderBG = Ui.Picture(screen, "SliderBG");
        slider._sliderBG.transform.position = new Vector3(0.5f, 0.1f, 0);
        slider._sliderBG.pixelInset = new Rect(-300, -20, 600, 40);
        slider._filledBar = Ui.Picture(screen, "SliderFill");
        // The fill's left edge sits at the bar's left end: 300 pixels over a 1024-pixel width is
        // about 0.293, so the edge is at about 0.207. Its pixel width of 0 means the fill starts
        // empty, and z values of 0.1 and 0.2 layer the fill and the tab above the bar.
        slider._filledBar.transform.position = new Vector3(0.5f - 300f / 1024, 0.1f, 0.1f);
        slider._filledBar.pixelInset = new Rect(0, -10, 0, 20);
        slider._sliderTab = Ui.Picture(screen, "SliderTab");
        slider._sliderTab.transform.position = new Vector3(0.5f, 0.1f, 0.2f);
        slider._sliderTab.pixelInset = new Rect(-10, -20, 20, 40);
        // The tab's range matches the bar's 600-pixel width, 0.207 to 0.793 of the screen, on the
        // same 1024-pixel basis.
        slider._tabMinimumPosition = 0.5f - 300f / 1024;
        slider._tabMaximumPosition = 0.5f + 300f / 1024;
        slider._key = "Sensitivity";
        return screen.gameObject;
    }

    // A toggle named for its state: on shows the normal texture, off the selected one.
    static GameObject Toggle(SettingsScreen screen, string name)
    {
        GUIItemButton toggle = Ui.Button(screen, name);
        // The Texture fields are cast to Texture2D for the button's state textures, and the toggle
        // starts out showing the on image.
        toggle._texNormalState = (Texture2D)screen._onImage;
        toggle._texSelectedState = (Texture2D)screen._offImage;
        toggle.GetComponent<GUITexture>().texture = screen._onImage;
        return toggle.gameObject;
    }

    static GameObject LevelSelectionScreen()
    {
        LevelSelectionScreen screen = Ui.Screen<LevelSelectionScreen>("Stage", true);
        // One background texture per stage, LevelsBG_1 to LevelsBG_N, indexed from 0 by stage
        // minus one.
        screen._totalStages = Scenes.Stages;
        screen._levelsBG = Ui.Picture(screen, "LevelsBG");
        screen._levelBGImages = new Texture2D[Scenes.Stages];
        for (int i = 0; i < Scenes.Stages; i++) screen._levelBGImages[i] = Ui.Art("LevelsBG_" + (i + 1));
        screen._alphaImage = Ui.Art("Alpha");
        screen._nextImage = Ui.Art("NextArrow");
        screen._previousImage = Ui.Art("PrvsArrow");
        screen._nextButton = Ui.Button(screen, "Next");
        screen._nextButtonImage = screen._nextButton.GetComponent<GUITexture>();
        screen._previousButton = Ui.Button(screen, "Prvs");
        screen._previousButtonImage = screen._previousButton.GetComponent<GUITexture>();
        Ui.Buttons(screen, "Home", "GoToSupplies");
        screen._levelPageText = Ui.Text(screen, "PageText");
        screen._samleChampionText = Ui.Text(screen, "ChampionText");
        // These textures are loaded once and shared by every level button on the page.
        Texture enable = Ui.Art("Star"), disable = Ui.Art("NoStar");
        Texture2D lockImage = Ui.Art("Lock"), hoverLock = Ui.Art("HoverLock"), hoverUnlock = Ui.Art("HoverUnlock");
        screen._setStars = new SetStars[Scenes.LevelsPerStage];
        for (int i = 0; i < Scenes.LevelsPerStage; i++)
        {
            // Each level button also owns three pictures named Level_n_Star1 to Level_n_Star3 and
            // a Level_n_Lock picture, found under the same screen.
            string name = "Level_" + (i + 1);
            GUIItemButton button = Ui.Button(screen, name);
            SetStars stars = button.gameObject.AddComponent<SetStars>();
            stars._myLevelButton = button;
            stars._stars = new[] { Ui.Picture(screen, name + "_Star1"), Ui.Picture(screen, name + "_Star2"), Ui.Picture(screen, name + "_Star3") };
            stars._lockGUITexture = Ui.Picture(screen, name + "_Lock");
            stars._enableStar = enable;
            stars._disableStar = disable;
            stars._lockImage = lockImage;
            stars._hoverOnLockImage = hoverLock;
            stars._hoverUnlockImage = hoverUnlock;
            // All buttons share the screen's one alpha image.
            stars._alphaImage = screen._alphaImage;
            screen._setStars[i] = stars;
        }
        return screen.gameObject;
    }

    static GameObject SuppliesScreen()
    {
        Supplies_Screen screen = Ui.Screen<Supplies_Screen>("Supplies", true);
        screen._alphaImage = Ui.Art("Alpha");
        Ui.Button(screen, "Back");
        // Each offer is a background button, a price button and a label; mCustomButtons lists
        // them remove-ads first, as the build types hide them from the front.
        screen._removeAdsBGButton = Ui.Button(screen, "RemoveAdsBG");
        screen._removeAdsBG = screen._removeAdsBGButton.GetComponent<GUITexture>();
        screen._removeAdsButton = Ui.Button(screen, "RemoveAdsValue");
        screen._removeAdsDollorImage = screen._removeAdsButton.GetComponent<GUITexture>();
        screen._removeAdsText = Ui.Picture(screen, "RemoveAdsText");
        screen._skillShotsBGButton = Ui.Button(screen, "UnLockSkillShotsBG");
        screen._skillShotsBG = screen._skillShotsBGButton.GetComponent<GUITexture>();
        screen._skillShotsPurchaseButton = Ui.Button(screen, "UnLockSkillShotsValue");
        screen._skillShotsDollorImage = screen._skillShotsPurchaseButton.GetComponent<GUITexture>();
        screen._UnlockSkillShotsText = Ui.Picture(screen, "UnlockSkillShotsText");
        // The rooms offer's background and label have no fields and are reachable only through
        // mCustomButtons.
        GUIItemButton roomsBG = Ui.Button(screen, "RoomsBG");
        screen._roomsDollorButton = Ui.Button(screen, "RoomsValue");
        screen._roomsDollorButtonImage = screen._roomsDollorButton.GetComponent<GUITexture>();
        GUITexture roomsText = Ui.Picture(screen, "RoomsText");
        // The list runs in groups of three per offer, always background, then price, then label,
        // so its order must be kept.
        screen.mCustomButtons = new[]
        {
            screen._removeAdsBGButton.gameObject, screen._removeAdsButton.gameObject, screen._removeAdsText.gameObject,
            screen._skillShotsBGButton.gameObject, screen._skillShotsPurchaseButton.gameObject, screen._UnlockSkillShotsText.gameObject,
            roomsBG.gameObject, screen._roomsDollorButton.gameObject, roomsText.gameObject
        };
        return screen.gameObject;
    }

    static GameObject RoomsScreen()
    {
        RoomsScreen screen = Ui.Screen<RoomsScreen>("RoomsScreen", true);
        Ui.Button(screen, "Back");
        screen._room1_ButtonManager = Ui.Button(screen, "Enter_Room1");
        screen._room1_guiTexture = screen._room1_ButtonManager.GetComponent<GUITexture>();
        screen._room2_ButtonManager = Ui.Button(screen, "Enter_Room2");
        screen._room2_guiTexture = screen._room2_ButtonManager.GetComponent<GUITexture>();
        // Room 3's button has no field; only rooms 1 and 2 keep their button and texture.
        Ui.Button(screen, "Enter_Room3");
        screen._select_Image = Ui.Art("Select");
        screen._select_HoverImage = Ui.Art("SelectHover");
        screen._alreadySelect_Image = Ui.Art("Selected");
        return screen.gameObject;
    }

    // No menu loads it; the stick power buttons show the selection on their own textures.
    static GameObject StickSelectionScreen()
    {
        StickSelectionScreen screen = Ui.Screen<StickSelectionScreen>("StickSelection", true);
        // Only each power button's GUITexture is kept, so the screen can swap its selection image.
        screen._oneXpower = Ui.Button(screen, "1x_PowerStick").GetComponent<GUITexture>();
        screen._twoXpower = Ui.Button(screen, "2x_PowerStick").GetComponent<GUITexture>();
        screen._threeXpower = Ui.Button(screen, "3x_PowerStick").GetComponent<GUITexture>();
        screen._twoX_lockGUI = Ui.Picture(screen, "2x_Lock");
        screen._threeX_lockGUI = Ui.Picture(screen, "3x_Lock");
        screen._selectionImage = Ui.Art("PowerSelected");
        screen._normalImage = Ui.Art("Power");
        screen._alphaImage = Ui.Art("Alpha");
        // A fresh blank material named UserStick stands for the stick's material, and the stick
        // textures below are what get applied to it.
        screen._userStickMaterial = new Material { name = "UserStick" };
        screen._normalStickTexture = Ui.Art("Stick1x");
        screen._twoXpowerStickTexture = Ui.Art("Stick2x");
        screen._threeXpowerStickTexture = Ui.Art("Stick3x");
        return screen.gameObject;
    }

    // The skill-shot level intro, shown from the level screen and from a finished level.
    public static GameObject InitialScreen()
    {
        InitialScreen screen = Ui.Screen<InitialScreen>("InitialScreen", true);
        screen._stage_text = Ui.Text(screen, "StageText");
        screen._level_text = Ui.Text(screen, "LevelText");
        screen._star_1_text = Ui.Text(screen, "Star1Text");
        screen._star_2_text = Ui.Text(screen, "Star2Text");
        screen._star_3_text = Ui.Text(screen, "Star3Text");
        // There is one entry per level across all stages. Index i maps to stage i / LevelsPerStage
        // + 1 and level i % LevelsPerStage + 1, so index LevelsPerStage + 1 is stage 2, level 2;
        // this is the same ordering Arcade.Build uses for its levels array.
        screen._stage_levels = new StarsAndShotsInfo[Scenes.Stages * Scenes.LevelsPerStage];
        for (int i = 0; i < screen._stage_levels.Length; i++)
        {
            // No ball set is passed, because only the level's name and shot counts are read here.
            LevelInfo level = Scenes.Level(i / Scenes.LevelsPerStage + 1, i % Scenes.LevelsPerStage + 1, null);
            screen._stage_levels[i] = new StarsAndShotsInfo
            {
                stage_level = level._name, _shotsFor1Star = level._shotsFor1Star,
                _shotsFor2Star = level._shotsFor2Star, _shotsFor3Star = level._shotsFor3Star
            };
        }
        // The item name includes the space and apostrophe, and a click command must give it
        // exactly, as in "click Let's Play".
        Ui.Button(screen, "Let's Play");
        return screen.gameObject;
    }
}
