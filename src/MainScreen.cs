/*
 * Runs the main menu. Awake turns background full-screen ads on, hides the banner, sets default
 * button visibility and sets the main camera's music volume from MusicVolume. Start then writes
 * first-launch defaults, zeroes the per-match values kept in PlayerPrefs, applies build-type
 * visibility on top of Awake's defaults and sends session analytics. Button presses are matched by
 * GUIItem name and either load other screens or send external requests. The remove-ads purchase
 * reports back through Receiver, which stores unlocks in PlayerPrefs for later screens and
 * launches.
 */
using UnityEngine;

public class MainScreen : GUIItemsManager
{
    public GUIItemButton _MultiplayerButton;
    public GUIItemButton _GameCenterButton;
    public GUIItemButton _AchievementButton;
    public GUIItemButton _RemoveAdsButton;
    public GUIItemButton _FaceBookButton;

    public GUIItemButton _ReturnToMenu;

    private AudioSource _gameMusic;

    void Awake()
    {
        ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Activate;
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty);

        // These are defaults only. CustomConditions runs later in Start and may hide the
        // achievement button again or show the return-to-menu button, so Awake's choices for these
        // buttons stand unchanged in Free, Premium and FreeWithOutIAP builds.
        _GameCenterButton.gameObject.SetActive(false);
        _AchievementButton.gameObject.SetActive(true);
        _MultiplayerButton.gameObject.SetActive(false);
        _ReturnToMenu.gameObject.SetActive(false);

        AudioSource source = Camera.main.GetComponent<AudioSource>();

        // An absent key reads as 0, so on a first launch the music starts muted here until Start
        // writes the default and sets the userCamera source again.
        if (PlayerPrefs.GetFloat("MusicVolume") == 0)
        {
            source.volume = 0.0f;
        }
        else
        {
            source.volume = 1;
        }
    }

    void Start()
    {
        Init();

        // Load_Time_Pool is a one-time flag. An absent key reads 0, so these defaults are written
        // only on the first launch, and later changes by the player survive menu visits.
        if (PlayerPrefs.GetInt("Load_Time_Pool") == 0)
        {
            PlayerPrefs.SetInt("Load_Time_Pool", 1);

            PlayerPrefs.SetInt("GuideLines", 2);
            PlayerPrefs.SetFloat("MusicVolume", 1);
            PlayerPrefs.SetFloat("gameSound", 1);
            PlayerPrefs.SetInt("Room_Selected", 1);
        }

        // Cleared on every menu visit so MultiPlayerScreen starts with no connection mode chosen
        // (0) and no player assigned.
        PlayerPrefs.SetInt("Network", 0);
        PlayerPrefs.SetInt("Player", 0);

        #region PlayerPrefs

        // player data
        PlayerPrefs.SetInt("Player", 0);

        // ball data
        PlayerPrefs.SetFloat("stickposx", 0.0f);
        // Resets the shared stick, velocity, angle and score values to 0 on every menu visit, so a
        // later read finds 0 rather than whatever was stored before.
        PlayerPrefs.SetFloat("stickposx", 0.0f);
        PlayerPrefs.SetFloat("stickposy", 0.0f);
        PlayerPrefs.SetFloat("stickposz", 0.0f);
        PlayerPrefs.SetFloat("stickrotx", 0.0f);
        PlayerPrefs.SetFloat("stickroty", 0.0f);
        PlayerPrefs.SetFloat("magnitude", 0.0f);
        PlayerPrefs.SetFloat("mode", 0.0f);
        PlayerPrefs.SetFloat("vlx", 0.0f);
        PlayerPrefs.SetFloat("vly", 0.0f);
        PlayerPrefs.SetFloat("vlz", 0.0f);
        PlayerPrefs.SetFloat("angx", 0.0f);
        PlayerPrefs.SetFloat("angy", 0.0f);
        PlayerPrefs.SetFloat("angz", 0.0f);

        // game data
        PlayerPrefs.SetInt("chance", 0);
        PlayerPrefs.SetInt("myScore", 0);
        PlayerPrefs.SetInt("othScore", 0);
        PlayerPrefs.SetInt("winner", 0);
        #endregion

        _gameMusic = GameObject.Find("userCamera").GetComponent<AudioSource>();
        // This repeats after the first-launch defaults above, so on a first launch this source
        // gets volume 1 even though Awake read the then-absent key as 0. Only an exact 0 mutes;
        // any other stored value plays at full volume.
        if (PlayerPrefs.GetFloat("MusicVolume") == 0)
        {
            _gameMusic.volume = 0.0f;
        }
        else
        {
            _gameMusic.volume = 1;
        }

        #region Stick Power
        // An absent key and a stored 0 both read as 0 and become 1, so StickPower is never left at
        // 0 after this; any other stored value is kept.
        if (PlayerPrefs.GetFloat("StickPower") == 0)
        {
            PlayerPrefs.SetFloat("StickPower", 1);
        }
        #endregion

        CustomConditions();

        // The two first-session events are sent only once, guarded by FirstMainMenu, while the
        // main-menu event below is sent on every Start.
        if (PlayerPrefs.GetInt("FirstMainMenu") == 0)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Session_FirstMainMenu_Success");
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Session_Alphonso_" + ExternalInterfaceHandler.Instance.IsMicOn);

            PlayerPrefs.SetInt("FirstMainMenu", 1);
        }

        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Session_MainMenu_Success");
    }

    /// <summary>
    /// Applies per-build button visibility. Only Free builds consult RemoveAds, hiding the purchase
    /// button once it is 1. The three Custom variants hide the achievement and Facebook buttons,
    /// and CustomWithQuit is the only case that shows the return-to-menu button. Premium and
    /// FreeWithOutIAP change nothing.
    /// </summary>
    void CustomConditions()
    {
        switch (ExternalInterfaceHandler.Instance.BuildType)
        {
            case eEXTERNAL_Build_Type.Free:

                if (PlayerPrefs.GetInt("RemoveAds") == 1)
                {
                    _RemoveAdsButton.gameObject.SetActive(false);
                }

                break;

            case eEXTERNAL_Build_Type.Premium:

                break;

            case eEXTERNAL_Build_Type.Custom:

                _AchievementButton.gameObject.SetActive(false);
                _FaceBookButton.gameObject.SetActive(false);
                break;

            case eEXTERNAL_Build_Type.CustomWithQuit:

                _AchievementButton.gameObject.SetActive(false);
                _FaceBookButton.gameObject.SetActive(false);
                _ReturnToMenu.gameObject.SetActive(true);
                break;

            case eEXTERNAL_Build_Type.CustomWithIAP:

                _AchievementButton.gameObject.SetActive(false);
                _FaceBookButton.gameObject.SetActive(false);
                break;

            case eEXTERNAL_Build_Type.FreeWithOutIAP:

                break;
        }


    }

    /// <summary>
    /// Input is acted on only in the Settled state. Each branch matches a GUIItem name exactly, and
    /// a name with no branch does nothing.
    /// </summary>
    public override void OnSelectedEvent(GUIItem item)
    {
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            if (item.name == "SinglePlayer")
            {
                _screenManager.LoadScreen("SinglePlayerScreen");

                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "Exhinition_Pressed");
            }

            else if (item.name == "MultiPlayer")
            {
                _screenManager.LoadScreen("MultiPlayerScreen");

                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "MultiPlayer_Pressed");
            }

            else if (item.name == "Settings")
            {
                _screenManager.LoadScreen("SettingsScreen");
            }
            else if ((item.name == "GameCenter") || (item.name == "Achievement"))
            {
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Achievement, string.Empty);
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "Achievement_Pressed");
            }

            else if (item.name == "FaceBook")
            {
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.LikeOnFacebook, string.Empty);
            }

            else if (item.name == "RemoveAds")
            {
                // Asks for non-consumable purchase "1" with Receiver as the callback. A "true"
                // reply for that id hides this button and stores RemoveAds = 1, which
                // CustomConditions reads on later visits in Free builds.
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppNonConsumable, "1", Receiver);
            }

            else if (item.name == "SkillShots")
            {
                _screenManager.LoadScreen("Stage");
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "SkillShots_Pressed");
            }

            else if (item.name == "Supplies")
            {
                _screenManager.LoadScreen("Supplies");
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "Supplies_Pressed");
            }

            // Sends the same quit request as the back action.
            if (item.name == "ReturnToMenu")
            {
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ApplicationQuit, string.Empty);
            }
        }
    }

    public override void OnBackButton()
    {
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ApplicationQuit, string.Empty);
    }

    public override void OnEntryAnimationCompleted()
    {

    }

    /// <summary>
    /// Purchase callback. receivedStatus is compared as the strings "true" and "false", and any
    /// other value, type or id has no effect. Non-consumable ids map to remove ads (1), the
    /// UnlockRooms flag (2) and skill-shot unlocking (3).
    /// </summary>
    void Receiver(eEXTERNAL_REQ_TYPE reqType,
             string requestedId, string receivedStatus)
    {
        if (receivedStatus == "false")
        {
            // Payment Failure Response was received From IOS   
        }
        else if (receivedStatus == "true")
        {
            switch (reqType)
            {
                case eEXTERNAL_REQ_TYPE.InAppConsumable:
                    switch (requestedId)
                    {
                        case "1":

                            Debug.Log("InAppConsumable: Request 1 completed");
                            break;

                        case "2":
                            Debug.Log("InAppConsumable: Request 2 completed");
                            break;

                        case "3":
                            break;
                    }
                    break;

                case eEXTERNAL_REQ_TYPE.InAppNonConsumable:

                    switch (requestedId)
                    {
                        case "1":

                            _RemoveAdsButton.gameObject.SetActive(false);
                            PlayerPrefs.SetInt("RemoveAds", 1);
                            Debug.Log("InAppNonConsumable: Request 1 completed");
                            break;

                        case "2":

                            PlayerPrefs.SetInt("UnlockRooms", 1);
                            Debug.Log("InAppNonConsumable: Request 1 completed");
                            break;

                        case "3":

                            PlayerPrefs.SetInt("UnlockSkillShots", 1);
                            UnLockSkillShots();
                            break;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Sets 30 lock keys to 1, from "1_Level_1_Lock" through "3_Level_10_Lock". SetStars.SetLock
    /// treats a nonzero value as unlocked; for example, stage index 0 on a tile named Level_4 reads
    /// "1_Level_4_Lock".
    /// </summary>
    void UnLockSkillShots()
    {
        for (int i = 1; i <= 10; i++)
        {
            PlayerPrefs.SetInt("1_Level_" + i.ToString() + "_Lock", 1);
        }
        for (int i = 1; i <= 10; i++)
        {
            PlayerPrefs.SetInt("2_Level_" + i.ToString() + "_Lock", 1);
        }
        for (int i = 1; i <= 10; i++)
        {
            PlayerPrefs.SetInt("3_Level_" + i.ToString() + "_Lock", 1);
        }
    }

}
