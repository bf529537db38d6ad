/*
 * Runs the pause menu. Awake asks the external side for a full-screen ad with argument "2", before
 * Init runs in Start. Resume and the back action turn background ads off, return to the
 * "GameplaySceen" screen and resume the game. Restart reloads the current level with background
 * ads on, and Menu loads GUIScene. Receiver handles purchase replies and stores power-unlock
 * flags.
 */
using UnityEngine;

public class PauseScreen : GUIItemsManager
{
    void Awake()
    {
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, "2");
    }

    void Start()
    {
        Init();
    }

    public override void OnSelectedEvent(GUIItem item)
    {
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            if (item.name == "Resume")
            {
                ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Deactivate;
                // The screen name must match the screen manager's entry exactly as written here.
                _screenManager.LoadScreen("GameplaySceen");
                ArcadeGameHandler.instance.OnGameResume();
            }

            else if (item.name == "Restart")
            {
                ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Activate;
                // Reloads the current scene by its index; background ads are set active before the
                // reload.
                Application.LoadLevel(Application.loadedLevel);
            }

            else if (item.name == "Menu")
            {
                Application.LoadLevel("GUIScene");
            }
        }
    }

    public override void OnBackButton()
    {
        ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Deactivate;
        _screenManager.LoadScreen("GameplaySceen");
        ArcadeGameHandler.instance.OnGameResume();
    }

    /// <summary>
    /// Uses the same reply format as the main menu, and only the string "true" acts. Non-consumable
    /// ids 2 and 3 store 2x_PowerUnlocked and 3x_PowerUnlocked as 1, and each success sends a
    /// purchase-completed analytics event. Id 1 only logs and reports.
    /// </summary>
    void Receiver(eEXTERNAL_REQ_TYPE reqType,
             string requestedId, string receivedStatus)
    {
        Debug.Log("Data Received");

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

                            Debug.Log("InAppNonConsumable: Request 1 completed");
                            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "RemoveAds_Purchase_Completed");

                            break;

                        case "2":

                            PlayerPrefs.SetInt("2x_PowerUnlocked", 1);
                            Debug.Log("InAppNonConsumable: Request 2 completed");
                            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "Rooms_Purchase_Completed");
                            break;

                        case "3":

                            PlayerPrefs.SetInt("3x_PowerUnlocked", 1);
                            Debug.Log("InAppNonConsumable: Request 3 completed");
                            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "SkillShots_Purchase_Completed");
                            break;
                    }
                    break;
            }
        }
    }


}
