/*
 * Settings menu that shows the saved audio, tutorial and guideline preferences on toggle buttons
 * and writes changes back to PlayerPrefs when they are tapped. Start reads the saved values once.
 * For each setting that is off, it renames that toggle object to its "_Off" name and gives it the
 * off texture. OnSelectedEvent then branches on the tapped item's name, so those names decide
 * which preference a tap writes. Microphone opt-out taps go out as MicStatus requests, and
 * MicCallback then shows one of the two opt-out objects based on the handler's IsMicOn flag.
 */
using UnityEngine;

public class SettingsScreen : GUIItemsManager {

    // reference pointers
    public GUITexture _guidlinesOn_Off;
    public Texture _onImage;
    public Texture _offImage;
    /// <summary>
    /// Found by name in Start; Music taps set its volume directly so the change is heard at once.
    /// </summary>
    AudioSource _gameMusic;
    public GameObject _soundToggle;
    public GameObject _musicToggle;
    public GameObject _TutorialToggle;
    public GameObject _GuidelineToggle;


    public GameObject _OptOutOn;
    public GameObject _OptOutOff;

    void Start () {
        Init();

        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads,string.Empty);

		Debug.Log("PlayerPrefs.GetInt (\"HrtuteShow\")" + PlayerPrefs.GetInt("HrtuteShow"));
        // Needs a scene object named userCamera that has an AudioSource, or Start stops here with
        // an exception.
        _gameMusic = GameObject.Find("userCamera").GetComponent<AudioSource>();


        // GetFloat returns 0 for a missing key, so before any music choice is saved the toggle
        // starts in its off state.
        if (PlayerPrefs.GetFloat("MusicVolume") == 0.0f)
        {
            _musicToggle.name = "Music_Off";
            _musicToggle.GetComponent<GUITexture>().texture = _offImage;
        }
        if (PlayerPrefs.GetFloat("gameSound") == 0.0f)
        {
            _soundToggle.name = "Sound_Off";
            _soundToggle.GetComponent<GUITexture>().texture = _offImage;
        }
        // A stored 1 means the tutorial is off; Tutorial_Off writes 1 and Tutorial_On writes 0.
        if(PlayerPrefs.GetInt("HrtuteShow") == 1)
        {
            _TutorialToggle.name = "Tutorial_Off";
            _TutorialToggle.GetComponent<GUITexture>().texture = _offImage;
            
        }
        // GuideLines uses 1 for off and 2 for on, so an unset key (0) leaves the toggle as it was
        // placed in the scene.
        if (PlayerPrefs.GetInt("GuideLines") == 1)
        {
            _GuidelineToggle.name = "Guide_Off";
            _GuidelineToggle.GetComponent<GUITexture>().texture = _offImage;
        }

	}

    public override void OnSelectedEvent(GUIItem item)
    {
        // single touch only
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            // Taps are handled only while meState is Settled, and each toggle is told apart by its
            // current GameObject name.
            if (item.name == "Home")
            {
                // Reloads the current scene rather than loading another one.
                Application.LoadLevel(Application.loadedLevel);
            }
            else if (item.name == "Tutorial_On" || item.name == "Tutorial_Off")
            {
                if (item.name == "Tutorial_On")
                {
                    PlayerPrefs.SetInt("TopToDownAn", 0);
                    PlayerPrefs.SetInt("HrtuteShow", 0);
                }
                else if (item.name == "Tutorial_Off")
                {
                    PlayerPrefs.SetInt("TopToDownAn", 1);
                    PlayerPrefs.SetInt("HrtuteShow", 1);
                }
            }
            else if (item.name == "Music_On")
            {
                PlayerPrefs.SetFloat("MusicVolume", 1);
                _gameMusic.volume = 1;
            }
            else if (item.name == "Music_Off")
            {
                PlayerPrefs.SetFloat("MusicVolume", 0);
                _gameMusic.volume = 0;
            }
            else if (item.name == "Sound_On")
            {
                PlayerPrefs.SetFloat("gameSound", 1);
            }
            else if (item.name == "Sound_Off")
            {
                PlayerPrefs.SetFloat("gameSound", 0);
            }
                // Guide lines On
            else if (item.name == "Guide_On")
            {
                PlayerPrefs.SetInt("GuideLines", 2);
            }
                // Guide lines Off
            else if (item.name == "Guide_Off")
            {
                PlayerPrefs.SetInt("GuideLines", 1);
            }

            // This if chain is separate from the settings chain above; the names don't overlap, so
            // at most one branch of each chain runs.
            if (item.name == "OptOutOn")
            {
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.MicStatus, "1", MicCallback);
            }
            else if (item.name == "OptOutOff")
            {
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.MicStatus, "0", MicCallback);
            }
            else if (item.name == "PrivacyPolicy")
            {
                Application.OpenURL("http://melvinor.example/privacy-policy/");
            }

        }
    }
    public override void OnBackButton()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    //--------------------
    #region Customer Callback
    //--------------------
    private void MicCallback(eEXTERNAL_REQ_TYPE requestType, string requestedID, string result)
    {

        // The request type, id and result are ignored; the button state comes only from the
        // handler's IsMicOn.
        SetMicButtonStatus();
    }
    void SetMicButtonStatus()
    {
        bool value = ExternalInterfaceHandler.Instance.IsMicOn;
        Debug.Log(value);
        // When the mic is on, the OptOutOff object is shown; when it is off, OptOutOn is shown.
        // Afterwards exactly one of the two is active.
        if (value)
        {
            _OptOutOff.gameObject.SetActive(true);
            _OptOutOn.gameObject.SetActive(false);
        }
        else
        {
            _OptOutOff.gameObject.SetActive(false);
            _OptOutOn.gameObject.SetActive(true);
        }
    }


        #endregion
    //---------------------
}
