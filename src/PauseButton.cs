/*
 * Drives the in-game pause control. Start turns background full-screen ads off, shows a bottom
 * banner only when the top camera view is on, and logs a session event. The pause button and the
 * back action both load PauseScreen, pause the game and remove tutorial messages; only the button
 * path also reactivates background ads.
 */
using UnityEngine;

public class PauseButton : GUIItemsManager
{
    public string[] turMsg;
    GameObject msgObj;

	// Use this for initialization
	void Start()
    {
		Init();

        ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Deactivate;

        if (ArcadeGameHandler.instance.m_isTopCameraEnable)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Banner_Bottom_Ads, string.Empty);
        }

        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Session_GamePlay_Success");
	}

    public override void OnSelectedEvent(GUIItem item)
    {
        if ( meState == eGUI_ITEMS_MANAGER_STATE.Settled ) 
		{
			if( item.name == "PauseButton" )
			{
                ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Activate;
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty);

                _screenManager.LoadScreen("PauseScreen");

                ArcadeGameHandler.instance.OnGamePause();

                //Delete the message upon the pause screen
                for (int i = 0; i < turMsg.Length; i++)
                {
                    // turMsg holds prefab names, and spawned copies carry Unity's "(Clone)"
                    // suffix. Find returns a single match, so at most one copy per name is removed
                    // each time.
                    msgObj = GameObject.Find(turMsg[i] + "(Clone)");

                    if (msgObj != null)
                    {
                        Destroy(msgObj);
                    }
                } //for
            } //if
		}
    }

	public override void OnBackButton()
	{
        _screenManager.LoadScreen("PauseScreen");
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty);
        ArcadeGameHandler.instance.OnGamePause();

        //Delete the message upon the pause screen
        for (int i = 0; i < turMsg.Length; i++ )
		{
            msgObj = GameObject.Find(turMsg[i] + "(Clone)");

			if(msgObj != null)
			{
               Destroy(msgObj);
			}
		} //for


    }

}
