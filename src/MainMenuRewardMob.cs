/*
 * Runs the main menu. On load it sets music volume from saved settings, writes first-launch
 * defaults, resets the saved match keys and sends analytics events through
 * ExternalInterfaceHandler. Button presses arrive in OnSelectedEvent, which either hides the menu
 * and asks ScreenManager for another screen or sends a platform request. Purchase results come
 * back to Receiver, which stores unlock flags in PlayerPrefs, including the RemoveAds flag that
 * Awake reads on later loads.
 */
using UnityEngine;

public class MainMenuRewardMob : MonoBehaviour
{
    public GameObject _RemoveAdsButton;
    AudioSource _gameMusic;
    ScreenManager _screenManager;

    private void Awake()
    {
        ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Activate;
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty);

        AudioSource source = Camera.main.GetComponent<AudioSource>();
        // Awake runs before Start, so on a first launch MusicVolume is not saved yet, GetFloat
        // returns 0 and this source starts muted.
        if (PlayerPrefs.GetFloat("MusicVolume") == 0)
        {
            source.volume = 0.0f;
        }
        else
        {
            source.volume = 1.0f;
        }

        _screenManager = GameObject.Find("ScreenManager").GetComponent<ScreenManager>();
        // A stored RemoveAds of 1, written by Receiver after a purchase, keeps the button hidden.
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            _RemoveAdsButton.gameObject.SetActive(false);
        }
    }

    void Start()
    {

        // A missing Load_Time_Pool key reads as 0, so these defaults are written only on first
        // launch.
        if (PlayerPrefs.GetInt("Load_Time_Pool") == 0)
        {
            PlayerPrefs.SetInt("Load_Time_Pool", 1);
            PlayerPrefs.SetInt("GuideLines", 2);
            PlayerPrefs.SetFloat("MusicVolume", 1.0f);
            PlayerPrefs.SetFloat("gameSound", 1.0f);
            PlayerPrefs.SetInt("Room_Selected", 1);
        }

        // These keys are reset to zero every time the menu starts, so no match state from a
        // previous game carries over.
        PlayerPrefs.SetInt("Network", 0);
        PlayerPrefs.SetInt("Player", 0);
        PlayerPrefs.SetInt("Player", 0);
        PlayerPrefs.SetFloat("stickposx", 0.0f);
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
        PlayerPrefs.SetInt("chance", 0);
        PlayerPrefs.SetInt("myScore", 0);
        PlayerPrefs.SetInt("othScore", 0);
        PlayerPrefs.SetInt("winner", 0);


        _gameMusic = GameObject.Find("userCamera").GetComponent<AudioSource>();
        // The defaults above are already written at this point, so on a first launch this source
        // reads MusicVolume as 1.
        if (PlayerPrefs.GetFloat("MusicVolume") == 0)
        {
            _gameMusic.volume = 0.0f;
        }
        else
        {
            _gameMusic.volume = 1.0f;
        }

        // A stored 0 and a missing key read the same, so a power of 0 is also replaced by 1.
        if (PlayerPrefs.GetFloat("StickPower") == 0)
        {
            PlayerPrefs.SetFloat("StickPower", 1f);
        }

        // The first-menu events are sent only until FirstMainMenu is stored as 1.
        if (PlayerPrefs.GetInt("FirstMainMenu") == 0)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Session_FirstMainMenu_Success");
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Session_Alphonso_" + ExternalInterfaceHandler.Instance.IsMicOn);
            PlayerPrefs.SetInt("FirstMainMenu", 1);
        }

        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Session_MainMenu_Success");
    }

    void Delay()
    {
    }

    public void OnSelectedEvent(GameObject item)
    {
        // Matches on the pressed object's name. The branches that open another screen hide this
        // menu first.
        if (item.name == "SinglePlayer")
        {
            gameObject.SetActive(false);
            _screenManager.LoadScreen("SinglePlayerScreen");
        }
        else if (item.name == "MultiPlayer")
        {
        }
        else if (item.name == "Settings")
        {
            gameObject.SetActive(false);
            _screenManager.LoadScreen("SettingsScreen");
        }
        else if (item.name == "GameCenter" || item.name == "Achievement")
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Achievement, string.Empty);
        }//Map To FaceBook 
        else if (item.name == "FaceBook")
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.LikeOnFacebook, string.Empty);
        }//Remove Ads Mapped with Non consumable Purchase
        else if (item.name == "RemoveAds")
        {
            // Requests non-consumable item "1" and routes the result to Receiver.
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppNonConsumable, "1", new ExternalInterfaceHandler.ReceivedCallBack(Receiver));
        }
        else if (item.name == "SkillShots")
        {
            gameObject.SetActive(false);
            _screenManager.LoadScreen("Stage");
        }
        else if (item.name == "Supplies")
        {
            gameObject.SetActive(false);
            _screenManager.LoadScreen("Supplies");
        }
    }

    private void Receiver(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        // Only a status of "true" acts; "false" and any other string are ignored.
        switch (receivedStatus)
        {
            case "false":
                break;

            case "true":
                switch (reqType)
                {
                    case eEXTERNAL_REQ_TYPE.InAppConsumable:
                        switch (requestedId)
                        {
                            case "1": Debug.Log("InAppConsumable: Request 1 completed"); break;
                            case "2": Debug.Log("InAppConsumable: Request 2 completed"); break;
                            case "3": break;
                        } break;
                    case eEXTERNAL_REQ_TYPE.InAppNonConsumable:
                        switch (requestedId)
                        {
                            // Item 1 hides the remove-ads button at once and stores the flag that
                            // Awake checks on later loads.
                            case "1": _RemoveAdsButton.gameObject.SetActive(false);
                                PlayerPrefs.SetInt("RemoveAds", 1);
                                Debug.Log("InAppNonConsumable: Request 1 completed"); break;
                            case "2":
                                PlayerPrefs.SetInt("UnlockRooms", 1);
                                Debug.Log("InAppNonConsumable: Request 1 completed"); break;
                            case "3": PlayerPrefs.SetInt("UnlockSkillShots", 1);
                                 UnLockSkillShots();
                                break;
                        } break;
                } break;
        }
    }

    void UnLockSkillShots()
    {
        // Writes 30 keys, "1_Level_1_Lock" through "3_Level_10_Lock", each set to 1.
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
    void Update()
    {
        // On Android the back button also reports as Escape, so either one sends the quit request.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ApplicationQuit, string.Empty);
        }
    }

}
