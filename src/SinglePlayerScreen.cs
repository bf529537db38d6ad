/*
 * Single-player setup screen that picks the player's character and a difficulty, then hands off to
 * a loading scene. miDefaultChar is a 1-based position in _Charecters, while the myChar pref holds
 * it 0-based. Start and ChangeAvatar derive the AI character from it, and OnDestroy writes both
 * values back when the scene is torn down. A difficulty tap stores Difficult and the target scene
 * index in LevelToLoad, then loads TempScene, which reads LevelToLoad and loads that scene.
 */
using UnityEngine;

public class SinglePlayerScreen : GUIItemsManager {

    // reference pointers
    public GUIItemImage[] _Charecters;
    public GUIItemButton[] _ArrowButton;
    // attributes
    public int miDefaultChar = 0;
    /// <summary>
    /// Both miDefaultChar and this are 1-based (1 is _Charecters[0]); the AI is always the
    /// character just before the player's, wrapping to the last one.
    /// </summary>
    public int miAIChar = 0;


    public override void OnSelectedEvent(GUIItem item)
    {
        // single touch only
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
			Debug.Log("----- In Derived class event handle : " + item.name);
            if (item.name == "Home")
            {
                Application.LoadLevel(Application.loadedLevel);
            }
            else if (item.name == "EasyMode")
            {
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "EasyMode_Pressed");
                PlayerPrefs.SetInt("Difficult", 1);
                int levelToLoad = 3;
                // Room_Selected 1 gives scene index 3; any other value, including an unset key,
                // gives 6.
                if (PlayerPrefs.GetInt("Room_Selected") == 1)
                {
                    levelToLoad = 3;
                }
                else
                {
                    levelToLoad = 6;
                }
                PlayerPrefs.SetInt("LevelToLoad", levelToLoad);
                // TempScreen reads LevelToLoad and loads that scene index.
                Application.LoadLevel("TempScene");
                ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Deactivate;
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty);
			}
            else if (item.name == "MediumMode")
            {
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "MediumMode_Pressed");
                PlayerPrefs.SetInt("Difficult", 2);
                int levelToLoad = 3;
                if (PlayerPrefs.GetInt("Room_Selected") == 1)
                {
                    levelToLoad = 3;
                }
                else
                {
                    levelToLoad = 6;
                }
                PlayerPrefs.SetInt("LevelToLoad", levelToLoad);
                Application.LoadLevel("TempScene");
                ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Deactivate;
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty);
            }
            else if (item.name == "HardMode")
            {
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "HardMode_Pressed");
                PlayerPrefs.SetInt("Difficult", 3);
                int levelToLoad = 3;
                if (PlayerPrefs.GetInt("Room_Selected") == 1)
                {
                    levelToLoad = 3;
                }
                else
                {
                    levelToLoad = 6;
                }
                PlayerPrefs.SetInt("LevelToLoad", levelToLoad);
                Application.LoadLevel("TempScene");
                ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Deactivate;
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty);
            }
            else if(item.name == "Next")
            {
                miDefaultChar++;
                // Wraps past the last character back to the first: with 4 characters, 4 becomes 5
                // and then 1.
                miDefaultChar = (miDefaultChar >   _Charecters.Length) ? 1 : miDefaultChar;
                ChangeAvatar();
            }
            else if (item.name == "Prev")
            {
                miDefaultChar--;
                // Going back from the first character does not wrap; 1 becomes 0 and is clamped
                // back to 1.
                miDefaultChar = (miDefaultChar == 0) ? 1 : miDefaultChar;
                ChangeAvatar();
            }
        }
    }
    void Start () {
        Init();
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads,string.Empty);
        // A stored myChar of 2 gives miDefaultChar 3.
        miDefaultChar = 1 + PlayerPrefs.GetInt("myChar");

        // Example with 4 characters: player 3 gives AI 2, and player 1 gives AI 4.
        miAIChar = (miDefaultChar == 1) ? _Charecters.Length : (miDefaultChar - 1);
        ChangeAvatar();

              
	}

    public override void OnBackButton()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
    public override void OnExitAnimationCompleted()
    {

    }
    void OnDestroy()
    {
        // Converts back to 0-based; with player 3 and AI 2, this stores myChar 2 and aiChar 1.
        PlayerPrefs.SetInt("myChar", miDefaultChar - 1);
        PlayerPrefs.SetInt("aiChar", miAIChar - 1);
    }
    private void ChangeAvatar()
    {
        // Recomputed on every change so the AI pick always follows the player's.
        miAIChar = (miDefaultChar == 1) ? _Charecters.Length : (miDefaultChar - 1);

        int currChar = miDefaultChar - 1;
        // Shows only the selected character's image and hides the rest.
        for (int i = 0; i < _Charecters.Length; i++)
        {
            if (i == currChar)
            {
                _Charecters[i].gameObject.SetActive(true);
                print("Selected Charecter = " + _Charecters[i]);
            }
            else
            {
                _Charecters[i].gameObject.SetActive(false);
            }
        }
        // The index 1 arrow is hidden at the last character and the index 0 arrow at the first.
        // With a single character the first test wins, so only index 1 is hidden.
        if (miDefaultChar == _Charecters.Length)
        {
            _ArrowButton[1].gameObject.SetActive(false);
            _ArrowButton[0].gameObject.SetActive(true);
        }
        else if (miDefaultChar == 1)
        {
            _ArrowButton[0].gameObject.SetActive(false);
            _ArrowButton[1].gameObject.SetActive(true);
        }
        else
        {
            _ArrowButton[0].gameObject.SetActive(true);
            _ArrowButton[1].gameObject.SetActive(true);
        }
    }
}
