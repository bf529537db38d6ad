/*
 * Store screen for three one-time purchases: remove ads (id "1"), rooms ("2") and skill shots
 * ("3"). Start loads the bought state from PlayerPrefs, then Custom adjusts it and hides buttons
 * for the build type. SetInAppItemsUI then blanks out each bought item with the transparent image
 * and disables its buttons. Taps on unbought items send InAppNonConsumable requests with Receiver
 * as the callback. A "true" result sets the flag, saves the pref, re-runs SetInAppItemsUI and
 * sends a Send_Flurry request. Rooms differ in that, once bought, a tap opens RoomsScreen instead.
 */
using UnityEngine;

public class Supplies_Screen : GUIItemsManager {

    // reference pointers
    public GUIItemButton _skillShotsPurchaseButton;
    public GUIItemButton _skillShotsBGButton;
    public GUITexture _skillShotsDollorImage;
    public GUITexture _skillShotsBG;
    public GUITexture _UnlockSkillShotsText;
    // attributes
    public bool _isSkillShotsPurchased = false;

    // reference pointers
    public GUIItemButton _removeAdsButton;
    public GUIItemButton _removeAdsBGButton;
    public GUITexture _removeAdsDollorImage;
    public GUITexture _removeAdsBG;
    public GUITexture _removeAdsText;
    // attributes
    public bool _isRemoveAdsDone = false;

    // reference pointers
    public GUIItemButton _roomsDollorButton;
    public GUITexture _roomsDollorButtonImage;    
    // Attribute
    private bool _isRoomsPurchased = false;    
    /// <summary>
    /// Shared blank image that stands in for every texture of a bought item.
    /// </summary>
    public Texture2D _alphaImage;
    /// <summary>
    /// Ordered so that the trailing entries stay visible: the last 3 normally, or the last 6 when
    /// isNoRemoveadsBtn is set.
    /// </summary>
    public GameObject[] mCustomButtons;
    /// <summary>
    /// Set by Custom for Premium and CustomWithIAP builds, before DisableCustomButtons reads it.
    /// </summary>
    bool isNoRemoveadsBtn = false;    
	
	void Start () {
        Init();
        // Rooms Purchased or Not
        if (PlayerPrefs.GetInt("UnlockRooms") == 1)
        {
            // The rooms flag comes only from this pref or a purchase this session, and it decides
            // whether a rooms tap opens RoomsScreen.
            _isRoomsPurchased = true;
        }


        // Re-applies the level unlocks on every start, so the 30 lock keys are set again each time
        // this screen opens.
        if (PlayerPrefs.GetInt("UnlockSkillShots") == 1)
        {
            if (PlayerPrefs.GetInt("UnlockSkillShots") == 1)
                UnLockSkillShots();
            _isSkillShotsPurchased = true;
            
        }       
        // Must run before SetInAppItemsUI, since for Free builds it sets _isRemoveAdsDone, which
        // the UI reads.
        Custom();
        SetInAppItemsUI();
	}

    void Custom()
    {
        // Build types not listed here change nothing.
        switch (ExternalInterfaceHandler.Instance.BuildType)
        {
            #region Free
            case eEXTERNAL_Build_Type.Free:

                // Remove Ads Purchased Already?
                if (PlayerPrefs.GetInt("RemoveAds") == 1)
                {
                    // Only Free builds read RemoveAds here; other build types set _isRemoveAdsDone
                    // only through a purchase this session.
                    _isRemoveAdsDone = true;
                }
                break;
            #endregion
            #region Premium
            // Premium and CustomWithIAP keep six trailing buttons; Custom, CustomWithQuit and
            // FreeWithOutIAP keep three.
            case eEXTERNAL_Build_Type.Premium:
                isNoRemoveadsBtn = true;
                DisableCustomButtons();
                break;
            #endregion
           
            #region Custom
             case eEXTERNAL_Build_Type.Custom:
                DisableCustomButtons();
                break;

            #endregion
            #region CustomWithQuit
            case eEXTERNAL_Build_Type.CustomWithQuit:
                DisableCustomButtons();
                break;

            #endregion
            #region CustomWithIAP
            case eEXTERNAL_Build_Type.CustomWithIAP:
                isNoRemoveadsBtn = true;
                DisableCustomButtons();
                break;
            #endregion
            #region FreeWithOutIAP
            case eEXTERNAL_Build_Type.FreeWithOutIAP:
                DisableCustomButtons();
                break;
            #endregion
        }
    }
    void DisableCustomButtons()
    {
        if (isNoRemoveadsBtn)
        {
            // With 9 buttons, this loop deactivates indices 0–2 and the other loop 0–5. With fewer
            // than 6 (or 3) entries the bound is not positive and nothing is hidden.
            for (int i = 0; i < mCustomButtons.Length - 6; i++)
            {
                mCustomButtons[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < mCustomButtons.Length - 3; i++)
            {
                mCustomButtons[i].SetActive(false);
            }
        }
    }
    public override void OnSelectedEvent(GUIItem item)
    {

        // single touch only
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            if (item.name == "Back")
            {
                
                Application.LoadLevel(Application.loadedLevel);
            }
            else if (item.name == "UnLockSkillShotsValue" || item.name == "UnLockSkillShotsBG")
            {
                // If already bought, the tap does nothing.
                if (!_isSkillShotsPurchased)
                {                    
                    // Send Request
                    ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppNonConsumable, "3", Receiver);
                }
            }
            else if (item.name == "RoomsValue" || item.name == "RoomsBG")
            {
                // Rooms Bought already
                if (_isRoomsPurchased)
                {     
                    // Once bought, the rooms entry acts as a link to RoomsScreen.
                    _screenManager.LoadScreen("RoomsScreen");
                }
                else
                {
                    ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppNonConsumable, "2", Receiver);
                }
                

            }
            else if (item.name == "RemoveAdsBG" || item.name == "RemoveAdsValue")
            {
                if (!_isRemoveAdsDone)
                {
                    // Id "1" is the remove-ads purchase; the result arrives later through
                    // Receiver.
                    ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppNonConsumable, "1", Receiver);
                }
            }
        }       
    }
    public override void OnBackButton()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
    
    /// <summary>
    /// Each call re-applies the blanked state for every flag that is set and leaves unbought items
    /// untouched, so calling it again after a purchase is enough to refresh.
    /// </summary>
    public void SetInAppItemsUI()
    {
        if (_isSkillShotsPurchased)
        {
            // All four state textures are replaced so the button stays blank whatever state it
            // enters.
            _skillShotsPurchaseButton._texNormalState = _alphaImage;
            _skillShotsPurchaseButton._texHoverState = _alphaImage;
            _skillShotsPurchaseButton._texSelectedState = _alphaImage;
            _skillShotsPurchaseButton._texDisabledState = _alphaImage;
			_skillShotsPurchaseButton.enabled = false;

            _skillShotsBGButton._texNormalState = _alphaImage;
            _skillShotsBGButton._texHoverState = _alphaImage;
            _skillShotsBGButton._texSelectedState = _alphaImage;
            _skillShotsBGButton._texDisabledState = _alphaImage;
			_skillShotsBGButton.enabled = false;

            _skillShotsDollorImage.texture = _alphaImage;
            _skillShotsBG.texture = _alphaImage;
            _UnlockSkillShotsText.texture = _alphaImage;
        }
        if (_isRemoveAdsDone)
        {
            _removeAdsButton._texNormalState = _alphaImage;
            _removeAdsButton._texHoverState = _alphaImage;
            _removeAdsButton._texSelectedState = _alphaImage;
            _removeAdsButton._texDisabledState = _alphaImage;
			_removeAdsButton.enabled = false;
            _removeAdsButton.enabled = false;

            _removeAdsBGButton._texNormalState = _alphaImage;
            _removeAdsBGButton._texHoverState = _alphaImage;
            _removeAdsBGButton._texSelectedState = _alphaImage;
            _removeAdsBGButton._texDisabledState = _alphaImage;
            

            _removeAdsDollorImage.texture = _alphaImage;
            _removeAdsBG.texture = _alphaImage;
            _removeAdsText.texture = _alphaImage;
        }
        // Rooms have one button and one image to blank.
        if (_isRoomsPurchased)
        {
            _roomsDollorButton._texNormalState = _alphaImage;
            _roomsDollorButton._texHoverState = _alphaImage;
            _roomsDollorButton._texSelectedState = _alphaImage;
            _roomsDollorButton._texDisabledState = _alphaImage;
            _roomsDollorButtonImage.texture = _alphaImage;
			_roomsDollorButton.enabled = false;
        }
    }
    //--------------
    #region Customer Callback
    //--------------
    private void Receiver(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        Debug.Log("Data Received");
        // Only the exact strings "true" and "false" are recognized; a failure or an unknown result
        // changes nothing.
        if (receivedStatus == "false")
        {
        }
        else if (receivedStatus == "true")
        {
            switch (reqType)
            {
                #region InAppConsumable
                // Consumable results are only logged; this screen sends only non-consumable
                // requests.
                case eEXTERNAL_REQ_TYPE.InAppConsumable:

                    switch (requestedId)
                    {
                        case "1":                            
                            Debug.Log("InAppConsumable: Request 1 completed");                            
                            break;

                        case "2":
                            // Unlock Rooms

                            Debug.Log("InAppConsumable: Request 2 completed");

                            break;

                        case "3":
                            // UnLock Skill Shots
                            
                            break;
                    }
                    break;
                #endregion
                #region InAppNonConsumable
                case eEXTERNAL_REQ_TYPE.InAppNonConsumable:

                    switch (requestedId)
                    {
                        case "1":
                            // RemoveAds Acquired
                            _isRemoveAdsDone = true;
                            // Flag, pref and UI are updated together so this session and later
                            // starts agree.
                            PlayerPrefs.SetInt("RemoveAds", 1);
                            // Reset Msg UI
                            SetInAppItemsUI();
                            Debug.Log("InAppNonConsumable: Request 1 completed");
                            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "RemoveAds_Purchase_Completed");
                            break;

                        case "2":
                            // Unlock Rooms
                            _isRoomsPurchased = true;
                            PlayerPrefs.SetInt("UnlockRooms", 1);                            
                            // Reset Msg UI
                            SetInAppItemsUI();
                            Debug.Log("InAppNonConsumable: Request 2 completed");
                             // The unlock takes effect at once: the next tap on the rooms entry
                             // opens RoomsScreen.
                             ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "Rooms_Purchase_Completed");
                            break;

                        case "3":
                            // UnLock Skill Shots
                            _isSkillShotsPurchased = true;
                            PlayerPrefs.SetInt("UnlockSkillShots", 1);
                            SetInAppItemsUI();
                            // Besides the flag, this marks all 30 skill-shot level lock keys.
                            UnLockSkillShots();
                            Debug.Log("InAppNonConsumable: Request 3 completed");
                            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "SkillShots_Purchase_Completed");
                            break;
                    }
                    break;
                    #endregion
            }
        }
    }

    void UnLockSkillShots()
    {
        // Writes keys 1_Level_1_Lock through 3_Level_10_Lock, ten for each prefix from 1 to 3,
        // each set to 1.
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
    #endregion
    //--------------
}
