/*
 * Shows one level tile's earned stars and lock state from PlayerPrefs. Callers pass a zero-based
 * stage index, and the keys use stage + 1 with the tile object's name.
 */
using UnityEngine;

public class SetStars : MonoBehaviour {

    public Texture _enableStar;
    public Texture _disableStar;

    public Texture2D _hoverOnLockImage;
    public Texture2D _hoverUnlockImage;
    public Texture2D _lockImage;
    public Texture2D _alphaImage;

    public GUITexture[] _stars;
    public GUITexture _lockGUITexture;
    public GUIItemButton _myLevelButton;
    // Use this for initialization
    void Start()
    {

    }

    public void SetStarsOnLevel(int stage)
    {
        // For example, stage 0 on a tile named Level_4 reads "Stage_1Level_4_stars". A count of 2
        // enables stars 0 and 1, and the branch below disables star 2. The count must not exceed
        // the length of _stars.
        int starCount = PlayerPrefs.GetInt("Stage_" + (stage + 1).ToString() + this.gameObject.name + "_stars");

        for (int j = 0; j < starCount; j++)
        {
            _stars[j].texture = _enableStar;
        }

        if (starCount == 0)
        {
            _stars[0].texture = _disableStar;
            _stars[1].texture = _disableStar;
            _stars[2].texture = _disableStar;
        }

        else if (starCount == 1)
        {
            _stars[1].texture = _disableStar;
            _stars[2].texture = _disableStar;
        }

        else if (starCount == 2 )
        {
            _stars[2].texture = _disableStar;
        }

        SetLock(stage);
    }

    public void SetLock(int stage)
    {

        // An absent or 0 value means locked; any other value, such as the 1 written by MainScreen,
        // shows the alpha image. The normal-state texture is left unchanged either way.
        if (PlayerPrefs.GetInt((stage + 1).ToString() + "_" + this.gameObject.name + "_Lock") == 0)
        {
            _lockGUITexture.texture = _lockImage;
            _myLevelButton._texHoverState = _hoverOnLockImage;
            _myLevelButton._texSelectedState = _hoverOnLockImage;
            _myLevelButton._texDisabledState = _hoverOnLockImage;
        }

        else
        {
            _lockGUITexture.texture = _alphaImage;
            _myLevelButton._texHoverState = _hoverUnlockImage;
            _myLevelButton._texSelectedState = _hoverUnlockImage;
            _myLevelButton._texDisabledState = _hoverUnlockImage;
        }

    }
}
