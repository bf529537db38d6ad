/*
 * Exercises the menu side of the game in GUIScene: start-up from the loading scene, the main menu,
 * settings, single-player setup, skill-shot level choice, supplies purchases, rooms, stick power
 * and platform requests. Tests start a scene, click items by name through Player and step the
 * host. They then check the stored PlayerPrefs, which screen the ScreenManager holds, texture
 * names that show button state, and the requests PhonePlatform logged. Purchases change nothing
 * until PhonePlatform.AnswerPurchasesPaid(true) is called, so several tests click once unpaid and
 * again paid.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.GameObject;
using static UnityEngine.PlayerPrefs;

public class MenuTests
{
    // GUIScene with its main menu started.
    static void Menu()
    {
        // One step after the start builds the main menu, so its items can be found and clicked.
        Scenes.Start("GUIScene");
        EngineHost.Step();
    }

    /// <summary>
    /// mcurGUIItemsManager is the current screen; tests compare it by reference with the component
    /// on the expected screen object.
    /// </summary>
    static ScreenManager Manager { get { return Find("ScreenManager").GetComponent<ScreenManager>(); } }

    /// <summary>
    /// Button state is read from the texture name, such as "On", "Off", "Alpha" or "Lock".
    /// </summary>
    static string Tex(string item) { return Find(item).GetComponent<GUITexture>().texture.name; }

    static string Text(string item) { return Find(item).GetComponent<GUIText>().text; }

    /// <summary>
    /// Exact match, argument included.
    /// </summary>
    static int Sent(string request) { return PhonePlatform.Requests.Count(r => r == request); }

    /// <summary>
    /// For "Level_2" this reads Level_2_Star1 to Level_2_Star3, giving {"Star", "Star", "NoStar"}
    /// for a level with two stars.
    /// </summary>
    static string[] Stars(string level) { return new[] { 1, 2, 3 }.Select(i => Tex(level + "_Star" + i)).ToArray(); }

    [Fact]
    public void J1_StartUp_FirstLaunchSignsInAndLoadsMenuSoon_LaterLaunchWaits3s()
    {
        // With no scene named, start-up runs from the beginning; the first launch reaches GUIScene
        // within 0.1 to 0.15 s of game time.
        Scenes.Start();
        Assert.True(EngineHost.StepUntil(() => Application.loadedLevelName == "GUIScene", 500));
        Assert.InRange(Time.time, 0.1f, 0.15f);
        Assert.Equal(1, Sent("GoogleAnalyticsEvent Session_FirstGameLaunch_Success"));
        // SignIn must come after InitExternalSDK in the request log.
        Assert.True(PhonePlatform.Requests.IndexOf("SignIn") > PhonePlatform.Requests.IndexOf("InitExternalSDK"));

        // A second pass through LoadingScene counts as a later launch. It holds for 3 to 3.05 s,
        // sends the general launch event but not the first-launch one, and signs in again, for 2
        // SignIn in all.
        EngineHost.LoadScene("LoadingScene");
        float start = Time.time;
        Assert.True(EngineHost.StepUntil(() => Application.loadedLevelName == "GUIScene", 500));
        Assert.InRange(Time.time - start, 3f, 3.05f);
        Assert.Equal(1, Sent("GoogleAnalyticsEvent Session_FirstGameLaunch_Success"));
        Assert.Equal(2, Sent("GoogleAnalyticsEvent Session_GameLaunch_Success"));
        Assert.Equal(2, Sent("SignIn"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void J2_MainMenu_FirstRunDefaultsThenEachVisitResetsMatchKeys()
    {
        Menu();
        // First-run defaults: GuideLines 2, both volumes 1, room 1 and stick power 1.
        Assert.Equal(new object[] { 2, 1f, 1f, 1, 1f }, new object[] { GetInt("GuideLines"), GetFloat("MusicVolume"), GetFloat("gameSound"), GetInt("Room_Selected"), GetFloat("StickPower") });
        Assert.Equal(1f, Camera.main.GetComponent<AudioSource>().volume);

        // A later visit keeps the player's choices and clears what a match left.
        SetFloat("MusicVolume", 0);
        SetInt("Room_Selected", 2);
        SetFloat("StickPower", 1.5f);
        SetInt("Network", 2);
        SetInt("Player", 1);
        SetInt("myScore", 5);
        SetFloat("vlx", 3);
        // Reloading GUIScene is the later visit, and the camera music then follows the stored
        // volume of 0.
        EngineHost.LoadScene("GUIScene");
        EngineHost.Step();
        Assert.Equal(0f, Camera.main.GetComponent<AudioSource>().volume);
        Assert.Equal(2, GetInt("Room_Selected"));
        Assert.Equal(1.5f, GetFloat("StickPower"));
        // The sum is zero only if all three keys were reset.
        Assert.Equal(0, GetInt("Network") + GetInt("Player") + GetInt("myScore"));
        Assert.Equal(0f, GetFloat("vlx"));
        // The first-menu event fires once across both visits, and the general one fires on each
        // visit.
        Assert.Equal(1, Sent("GoogleAnalyticsEvent Session_FirstMainMenu_Success"));
        Assert.Equal(2, Sent("GoogleAnalyticsEvent Session_MainMenu_Success"));
        Assert.Empty(EngineHost.Errors);
    }

    [Theory]
    [InlineData(eEXTERNAL_Build_Type.Free, 0, "Achievement FaceBook RemoveAds")]
    [InlineData(eEXTERNAL_Build_Type.Free, 1, "Achievement FaceBook")]
    [InlineData(eEXTERNAL_Build_Type.Premium, 1, "Achievement FaceBook RemoveAds")]
    [InlineData(eEXTERNAL_Build_Type.Custom, 0, "RemoveAds")]
    [InlineData(eEXTERNAL_Build_Type.CustomWithQuit, 0, "RemoveAds ReturnToMenu")]
    public void MainMenu_ButtonsShownByBuildType(eEXTERNAL_Build_Type build, int removeAds, string shown)
    {
        Scenes.Start("GUIScene");
        // Build type and RemoveAds are set before the first step, so the menu is built for them.
        ExternalInterfaceHandler.Instance.BuildType = build;
        SetInt("RemoveAds", removeAds);
        EngineHost.Step();
        foreach (string button in new[] { "MultiPlayer", "GameCenter", "Achievement", "FaceBook", "RemoveAds", "ReturnToMenu" })
            Assert.True(shown.Split(' ').Contains(button) == (Find(button) != null), button);
    }

    // LoadScreen replaces the current screen: the old one is gone, the new one named exactly.
    [Theory]
    [InlineData("SinglePlayer", "SinglePlayerScreen", "Send_Flurry Exhinition_Pressed")]
    [InlineData("Settings", "SettingsScreen", "Hide_Banner_Ads")]
    [InlineData("SkillShots", "Stage", "Send_Flurry SkillShots_Pressed")]
    [InlineData("Supplies", "Supplies", "Send_Flurry Supplies_Pressed")]
    public void MainMenu_ButtonOpensItsScreen(string button, string screen, string request)
    {
        Menu();
        // Counted against a baseline, so only the click's own request is measured.
        int before = Sent(request);
        Player.Click(button);
        Assert.Null(Find("MainScreen"));
        Assert.Same(Find(screen).GetComponent<GUIItemsManager>(), Manager.mcurGUIItemsManager);
        Assert.Equal(before + 1, Sent(request));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void MainMenu_AchievementsFacebookAndQuit()
    {
        Menu();
        Player.Click("Achievement");
        Player.Click("FaceBook");
        // The last three requests, in click order: the achievement screen with its analytics
        // event, then the Facebook like.
        Assert.Equal(new[] { "Show_Achievement", "Send_Flurry Achievement_Pressed", "LikeOnFacebook" }, PhonePlatform.Requests.Skip(PhonePlatform.Requests.Count - 3));
        // Back on the main menu sends ApplicationQuit and asks the host to quit.
        Player.Back();
        Assert.Equal(1, Sent("ApplicationQuit"));
        Assert.True(EngineHost.QuitRequested);

        // A fresh start with the CustomWithQuit build, where ReturnToMenu also quits.
        Scenes.Start("GUIScene");
        ExternalInterfaceHandler.Instance.BuildType = eEXTERNAL_Build_Type.CustomWithQuit;
        EngineHost.Step();
        Player.Click("ReturnToMenu");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void MainMenu_RemoveAdsOnlyWhenPaid()
    {
        Menu();
        Player.Click("RemoveAds");
        // Unpaid, the purchase request goes out with argument 1, but the button stays and no
        // RemoveAds key is written.
        Assert.Equal(1, Sent("InAppNonConsumable 1"));
        Assert.NotNull(Find("RemoveAds"));
        Assert.False(HasKey("RemoveAds"));

        PhonePlatform.AnswerPurchasesPaid(true);
        // Paid, the same click hides the button and stores RemoveAds 1.
        Player.Click("RemoveAds");
        Assert.Null(Find("RemoveAds"));
        Assert.Equal(1, GetInt("RemoveAds"));
    }

    // No scene holds it: it sits beside the ScreenManager and the uGUI event system calls it.
    [Fact]
    public void J2_MainMenuRewardMob_UGuiClicks()
    {
        Scenes.Start("GUIScene");
        MainMenuRewardMob menu = null;
        // EngineHost.Build adds the component and its RemoveAds child node to the scene.
        EngineHost.Build(() =>
        {
            menu = new GameObject("MainMenuRewardMob").AddComponent<MainMenuRewardMob>();
            menu._RemoveAdsButton = Ui.Node("RemoveAds", menu.gameObject);
        });
        EngineHost.Step();
        // After the first step the main-menu event has been sent twice, so the component adds one
        // beside the scene's own menu.
        Assert.Equal(2, Sent("GoogleAnalyticsEvent Session_MainMenu_Success"));

        // OnSelectedEvent acts on the selected object's name, so plain GameObjects named FaceBook
        // or Settings work as clicked buttons.
        menu.OnSelectedEvent(new GameObject("FaceBook"));
        menu.OnSelectedEvent(menu._RemoveAdsButton);
        Assert.Equal(new[] { "LikeOnFacebook", "InAppNonConsumable 1" }, PhonePlatform.Requests.Skip(PhonePlatform.Requests.Count - 2));
        Assert.True(menu._RemoveAdsButton.activeSelf);
        PhonePlatform.AnswerPurchasesPaid(true);
        menu.OnSelectedEvent(menu._RemoveAdsButton);
        Assert.False(menu._RemoveAdsButton.activeSelf);
        Assert.Equal(1, GetInt("RemoveAds"));

        // Settings hides the component's object, and after a step SettingsScreen is the current
        // screen.
        menu.OnSelectedEvent(new GameObject("Settings"));
        EngineHost.Step();
        Assert.False(menu.gameObject.activeSelf);
        Assert.Same(Find("SettingsScreen").GetComponent<SettingsScreen>(), Manager.mcurGUIItemsManager);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void J3_Settings_MusicToggleMicOptOutAndPrivacyPage()
    {
        Menu();
        Player.Click("Settings");
        AudioSource music = Find("userCamera").GetComponent<AudioSource>();
        // Clicking Music_On turns music off: the stored volume and the camera's AudioSource drop
        // to 0 and Music_Off shows Off. Music_Off brings both back to 1.
        Player.Click("Music_On");
        Assert.Equal(0f, GetFloat("MusicVolume"));
        Assert.Equal(0f, music.volume);
        Assert.Equal("Off", Tex("Music_Off"));
        Player.Click("Music_Off");
        Assert.Equal(1f, GetFloat("MusicVolume"));
        Assert.Equal(1f, music.volume);
        Assert.Equal("On", Tex("Music_On"));

        // OptOutOn and OptOutOff replace each other and send MicStatus 1 and 0.
        Player.Click("OptOutOn");
        Assert.Equal(1, Sent("MicStatus 1"));
        Assert.Null(Find("OptOutOn"));
        Player.Click("OptOutOff");
        Assert.Equal(1, Sent("MicStatus 0"));
        Assert.Null(Find("OptOutOff"));
        Assert.NotNull(Find("OptOutOn"));

        Player.Click("PrivacyPolicy");
        // The privacy page opens exactly one URL.
        Assert.Single(EngineHost.OpenedURLs);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void Settings_TogglesStoredAndShownOnReturn_BackGoesHome()
    {
        Menu();
        Player.Click("Settings");
        // Each On click flips its setting: gameSound to 0, HrtuteShow and TopToDownAn to 1, and
        // GuideLines from its default 2 to 1.
        Player.Click("Sound_On");
        Player.Click("Tutorial_On");
        Player.Click("Guide_On");
        Assert.Equal(0f, GetFloat("gameSound"));
        Assert.Equal(1, GetInt("HrtuteShow"));
        Assert.Equal(1, GetInt("TopToDownAn"));
        Assert.Equal(1, GetInt("GuideLines"));

        // Leaving and reopening Settings must redraw from the stored values, hence the Off
        // textures.
        Player.Click("Home");
        Player.Click("Settings");
        foreach (string toggle in new[] { "Sound_Off", "Tutorial_Off", "Guide_Off" })
            Assert.Equal("Off", Tex(toggle));
        Assert.Equal("On", Tex("Music_On"));
        Player.Click("Tutorial_Off");
        Assert.Equal(0, GetInt("HrtuteShow"));

        Player.Back();
        // Three GUIScene loads: Menu's start, then Home, then Back.
        Assert.Equal(3, EngineHost.LoadedScenes.Count(s => s == "GUIScene"));
        Assert.NotNull(Find("MainScreen"));
    }

    [Theory]
    [InlineData(1, "EasyMode", 1, 3)]
    [InlineData(2, "HardMode", 3, 6)]
    public void J4_PlayComputer_DifficultyGoesThroughTempSceneToRoomsLevel(int room, string mode, int difficult, int level)
    {
        Menu();
        SetInt("Room_Selected", room);
        Player.Click("SinglePlayer");
        // Worked case: room 1 easy stores Difficult 1 and level 3; room 2 hard stores 3 and 6.
        Player.Click(mode);
        Assert.Equal(difficult, GetInt("Difficult"));
        Assert.Equal(level, GetInt("LevelToLoad"));
        // The level scene is reached through TempScene, and Scenes.Names maps the build index to
        // its scene name.
        Assert.Equal(new[] { "GUIScene", "TempScene", Scenes.Names[level] }, EngineHost.LoadedScenes);
        Assert.Equal(level, Application.loadedLevel);
    }

    [Fact]
    public void SinglePlayer_AvatarPagingKeptInMyChar()
    {
        Menu();
        Player.Click("SinglePlayer");
        // Three avatars: Prev is hidden on the first page and Next on the last.
        Assert.Null(Find("Prev"));
        Player.Click("Next");
        Player.Click("Next");
        Assert.NotNull(Find("Avatar_3"));
        Assert.Null(Find("Avatar_2"));
        Assert.Null(Find("Next"));
        Player.Click("Prev");
        Assert.NotNull(Find("Avatar_2"));
        Assert.NotNull(Find("Next"));

        Player.Click("Home");
        // Leaving on Avatar_2 stores myChar 1, and the screen reopens on that avatar.
        Assert.Equal(1, GetInt("myChar"));
        Assert.Equal(0, GetInt("aiChar"));
        Player.Click("SinglePlayer");
        Assert.NotNull(Find("Avatar_2"));
        Assert.Null(Find("Avatar_1"));
    }

    [Fact]
    public void J6_SkillShotLevels_StarsLocksPagingAndOpening()
    {
        Menu();
        // Stage 1 level 2 has two stars and is unlocked; stage 2 level 1 has three stars.
        SetInt("Stage_1Level_2_stars", 2);
        SetInt("1_Level_2_Lock", 1);
        SetInt("Stage_2Level_1_stars", 3);
        SetInt("2_Level_1_Lock", 1);
        Player.Click("SkillShots");
        Assert.Equal("1/3", Text("PageText"));
        Assert.Equal(new[] { "Star", "Star", "NoStar" }, Stars("Level_2"));
        Assert.Equal(new[] { "Alpha", "Alpha", "Lock" }, new[] { Tex("Level_1_Lock"), Tex("Level_2_Lock"), Tex("Level_3_Lock") });
        // An Alpha texture on an arrow or lock means it is hidden: no Prvs on page 1 and no lock
        // on open levels.
        Assert.Equal("Alpha", Tex("Prvs"));

        // Page 2 shows stage 2 with its own background texture.
        Player.Click("Next");
        Assert.Equal("2/3", Text("PageText"));
        Assert.Equal(new[] { "Star", "Star", "Star" }, Stars("Level_1"));
        Assert.Equal(new[] { "NoStar", "NoStar", "NoStar" }, Stars("Level_2"));
        Assert.Equal("Lock", Tex("Level_2_Lock"));
        Assert.Equal("LevelsBG_2", Tex("LevelsBG"));
        Assert.Equal("PrvsArrow", Tex("Prvs"));
        Player.Click("Prvs");
        Assert.Equal("1/3", Text("PageText"));
        Assert.Equal(new[] { "Star", "Star", "NoStar" }, Stars("Level_2"));

        // A locked level ignores the click, so the stage screen stays.
        Player.Click("Level_3");
        Assert.NotNull(Find("Stage"));
        // An open level stores "1_2" and replaces the stage screen with the level intro.
        Player.Click("Level_2");
        Assert.Equal("1_2", GetString("Selected_Stage_Level"));
        Assert.Null(Find("Stage"));
        Assert.Equal("Skill Shot  #2", Text("LevelText"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void J8_Supplies_UnpaidChangesNothing_PaidRoomsThenRoomsScreen()
    {
        Menu();
        Player.Click("Supplies");
        // An unpaid room purchase sends InAppNonConsumable 2 and changes nothing, and RoomsBG
        // stays shut.
        Player.Click("RoomsValue");
        Assert.Equal(1, Sent("InAppNonConsumable 2"));
        Assert.False(HasKey("UnlockRooms"));
        Assert.Equal("RoomsValue", Tex("RoomsValue"));
        Player.Click("RoomsBG");
        Assert.Null(Find("RoomsScreen"));

        PhonePlatform.AnswerPurchasesPaid(true);
        // Paid, UnlockRooms is stored, the completion event is sent and the price is hidden; a
        // further click sends nothing.
        Player.Click("RoomsValue");
        Assert.Equal(1, GetInt("UnlockRooms"));
        Assert.Equal(1, Sent("Send_Flurry Rooms_Purchase_Completed"));
        Assert.Equal("Alpha", Tex("RoomsValue"));
        int sent = PhonePlatform.Requests.Count;
        Player.Click("RoomsValue");
        Assert.Equal(sent, PhonePlatform.Requests.Count);
        Assert.NotNull(Find("Supplies"));
        Player.Click("RoomsBG");
        Assert.Same(Find("RoomsScreen").GetComponent<RoomsScreen>(), Manager.mcurGUIItemsManager);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void Supplies_BoughtOffersShownAndTakeNoClick()
    {
        Menu();
        SetInt("UnlockSkillShots", 1);
        SetInt("RemoveAds", 1);
        Player.Click("Supplies");
        // Opening Supplies with UnlockSkillShots set writes 3_Level_10_Lock as 1.
        Assert.Equal(1, GetInt("3_Level_10_Lock"));
        foreach (string item in new[] { "UnLockSkillShotsBG", "UnLockSkillShotsValue", "UnlockSkillShotsText", "RemoveAdsBG", "RemoveAdsValue", "RemoveAdsText" })
            Assert.Equal("Alpha", Tex(item));
        // Bought offers are hidden behind Alpha textures, and clicking them sends no request.
        int sent = PhonePlatform.Requests.Count;
        Player.Click("UnLockSkillShotsValue");
        Player.Click("RemoveAdsBG");
        Player.Click("RemoveAdsValue");
        Assert.Equal(sent, PhonePlatform.Requests.Count);
    }

    [Fact]
    public void J9_Rooms_PickRoomAndRedrawButtons()
    {
        Menu();
        SetInt("UnlockRooms", 1);
        Player.Click("Supplies");
        Player.Click("RoomsBG");
        // Room 1 starts selected; choosing room 3 then shows both rooms 1 and 2 as Select.
        Assert.Equal(new[] { "Selected", "Select" }, new[] { Tex("Enter_Room1"), Tex("Enter_Room2") });
        Player.Click("Enter_Room2");
        Assert.Equal(2, GetInt("Room_Selected"));
        Assert.Equal(new[] { "Select", "Selected" }, new[] { Tex("Enter_Room1"), Tex("Enter_Room2") });
        Player.Click("Enter_Room3");
        Assert.Equal(3, GetInt("Room_Selected"));
        Assert.Equal(new[] { "Select", "Select" }, new[] { Tex("Enter_Room1"), Tex("Enter_Room2") });
        Player.Click("Back");
        Assert.NotNull(Find("Supplies"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void J10_StickPower_PicksPowerLockedOnesAskForPurchase()
    {
        Menu();
        Manager.LoadScreen("StickSelection");
        EngineHost.Step();
        Material stick = Find("StickSelection").GetComponent<StickSelectionScreen>()._userStickMaterial;
        Assert.Equal("PowerSelected", Tex("1x_PowerStick"));
        // Locked 3x asks for purchase 3 and keeps the power at 1.
        Player.Click("3x_PowerStick");
        Assert.Equal(1, Sent("InAppNonConsumable 3"));
        Assert.Equal(1f, GetFloat("StickPower"));
        Assert.Equal("3x_Lock", Tex("3x_Lock"));

        PhonePlatform.AnswerPurchasesPaid(true);
        // The first paid click only unlocks 3x; the second selects it at 1.5 and swaps the stick
        // material to Stick3x.
        Player.Click("3x_PowerStick");
        Assert.Equal("Alpha", Tex("3x_Lock"));
        Assert.Equal(1f, GetFloat("StickPower"));
        Player.Click("3x_PowerStick");
        Assert.Equal(1.5f, GetFloat("StickPower"));
        Assert.Equal("Stick3x", stick.mainTexture.name);
        Assert.Equal(new[] { "Power", "PowerSelected" }, new[] { Tex("1x_PowerStick"), Tex("3x_PowerStick") });

        // 2x, unlocked through its pref, is selected directly at 1.2.
        SetInt("2x_PowerUnlocked", 1);
        Player.Click("2x_PowerStick");
        Assert.Equal(1.2f, GetFloat("StickPower"));
        Assert.Equal("Stick2x", stick.mainTexture.name);
        // Reloading the screen redraws from stored state: 2x selected and both locks hidden.
        Manager.LoadScreen("StickSelection");
        EngineHost.Step();
        Assert.Equal(new[] { "PowerSelected", "Alpha", "Alpha" }, new[] { Tex("2x_PowerStick"), Tex("2x_Lock"), Tex("3x_Lock") });
        Player.Click("1x_PowerStick");
        Assert.Equal(1f, GetFloat("StickPower"));
        Assert.Equal("Stick1x", stick.mainTexture.name);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void J18_PlatformRequests_AchievementIdAndFullScreenAdsEvery30s()
    {
        Scenes.Start("Empty");
        // The achievement component sends its id on the first step, the only request in the empty
        // scene.
        EngineHost.Build(() => new GameObject("Unlock").AddComponent<AchivementUnlock>()._AchivementId = 7);
        EngineHost.Step();
        Assert.Equal(new[] { "Send_Achievement 7" }, PhonePlatform.Requests);

        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, string.Empty);
        // 50 * 29 steps keep the clock short of the 30 s gap, so the second full-screen request is
        // dropped while Hide_Banner_Ads still goes out. 51 more steps pass the gap, and the third
        // request is sent.
        EngineHost.Step(50 * 29);
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, string.Empty);
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty);
        Assert.Equal(1, Sent("Show_FullScreen_Ads"));
        Assert.Equal(1, Sent("Hide_Banner_Ads"));
        EngineHost.Step(51);
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, string.Empty);
        Assert.Equal(2, Sent("Show_FullScreen_Ads"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void Screens_IgnoreClicksUntilSettled()
    {
        Menu();
        MainScreen main = Find("MainScreen").GetComponent<MainScreen>();
        // Forcing Entering makes the screen drop clicks, and Settled lets them through.
        main.meState = eGUI_ITEMS_MANAGER_STATE.Entering;
        Player.Click("Settings");
        Assert.NotNull(Find("MainScreen"));
        Assert.Null(Find("SettingsScreen"));
        main.meState = eGUI_ITEMS_MANAGER_STATE.Settled;
        Player.Click("Settings");
        Assert.NotNull(Find("SettingsScreen"));
    }
}
