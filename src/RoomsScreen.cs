/*
 * Lets the player pick one of three rooms, stored as Room_Selected (1 to 3). MultiPlayerScreen
 * reads this value to choose its scene, and MainScreen sets it to 1 on first launch. Each pick
 * writes the preference and calls SetRoom, which restyles the room buttons so the chosen one shows
 * the already-selected image. Both the Back item and the back action return to Supplies.
 */
using UnityEngine;

public class RoomsScreen : GUIItemsManager
{
    public GUIItemButton _room1_ButtonManager;
    public GUIItemButton _room2_ButtonManager;
    public GUIItemButton _room3_ButtonManager;

    public GUITexture _room1_guiTexture;
    public GUITexture _room2_guiTexture;
    public GUITexture _room3_guiTexture;

    public Texture2D _select_Image;
    public Texture2D _select_HoverImage;

    public Texture2D _alreadySelect_Image;

    public Texture2D _oneDollorImage_Unpress;
    public Texture2D _oneDollorImage_Press;

    public Texture2D _alphaImage;

	// Use this for initialization
	void  Start ()
    {
        Init ();

        SetRoom();
	}

    public override void OnBackButton()
    {
        _screenManager.LoadScreen("Supplies");
    }

    public override void OnSelectedEvent(GUIItem item)
    {
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            if (item.name == "Back")
            {
                _screenManager.LoadScreen("Supplies");
            }
            else if ((item.name == "Enter_Room1") || (item.name == "Theme_1") )
            {
                // Enter_Room1 and Theme_1 both land here, and room 2 below takes two names the
                // same way; room 3 answers only to Enter_Room3.
                PlayerPrefs.SetInt("Room_Selected", 1);
                SetRoom();
            }
            else if ((item.name == "Enter_Room2") || (item.name == "Theme_2") )
            {
                PlayerPrefs.SetInt("Room_Selected", 2);
                SetRoom();
            }
            else if (item.name == "Enter_Room3")
            {
                PlayerPrefs.SetInt("Room_Selected", 3);
                SetRoom();
            }
        }
    } //OnSelectedEvent

    /// <summary>
    /// Rewrites textures from Room_Selected. For 1 or 2, the chosen room gets _alreadySelect_Image
    /// on its GUITexture and on all four button states. The other of rooms 1 and 2 gets
    /// _select_Image normally and the hover image for hover, selected and disabled. For 3, both
    /// rooms 1 and 2 take that selectable look, and any other value leaves the textures unchanged.
    /// </summary>
    void SetRoom()
    {
        if (PlayerPrefs.GetInt("Room_Selected") == 1)
        {
            _room1_guiTexture.texture = _alreadySelect_Image;
            _room1_ButtonManager._texNormalState = _alreadySelect_Image;
            _room1_ButtonManager._texHoverState = _alreadySelect_Image;
            _room1_ButtonManager._texSelectedState = _alreadySelect_Image;
            _room1_ButtonManager._texDisabledState = _alreadySelect_Image;

            _room2_guiTexture.texture = _select_Image;
            _room2_ButtonManager._texNormalState = _select_Image;
            _room2_ButtonManager._texHoverState = _select_HoverImage;
            _room2_ButtonManager._texSelectedState = _select_HoverImage;
            _room2_ButtonManager._texDisabledState = _select_HoverImage;
        }
        else if (PlayerPrefs.GetInt("Room_Selected") == 2)
        {
            _room2_guiTexture.texture = _alreadySelect_Image;
            _room2_ButtonManager._texNormalState = _alreadySelect_Image;
            _room2_ButtonManager._texHoverState = _alreadySelect_Image;
            _room2_ButtonManager._texSelectedState = _alreadySelect_Image;
            _room2_ButtonManager._texDisabledState = _alreadySelect_Image;

            _room1_guiTexture.texture = _select_Image;
            _room1_ButtonManager._texNormalState = _select_Image;
            _room1_ButtonManager._texHoverState = _select_HoverImage;
            _room1_ButtonManager._texSelectedState = _select_HoverImage;
            _room1_ButtonManager._texDisabledState = _select_HoverImage;
        }
        else if (PlayerPrefs.GetInt("Room_Selected") == 3)
        {
            _room1_guiTexture.texture = _select_Image;
            _room1_ButtonManager._texNormalState = _select_Image;
            _room1_ButtonManager._texHoverState = _select_HoverImage;
            _room1_ButtonManager._texSelectedState = _select_HoverImage;
            _room1_ButtonManager._texDisabledState = _select_HoverImage;

            _room2_guiTexture.texture = _select_Image;
            _room2_ButtonManager._texNormalState = _select_Image;
            _room2_ButtonManager._texHoverState = _select_HoverImage;
            _room2_ButtonManager._texSelectedState = _select_HoverImage;
            _room2_ButtonManager._texDisabledState = _select_HoverImage;
        }
    } //SetRoom

}  //class
