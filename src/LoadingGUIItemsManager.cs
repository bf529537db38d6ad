/*
 * Runs the loading screen. Awake starts the external SDK, hides banners, turns off background
 * full-screen ads and logs launch events. Start then waits 0.1 s on the first launch or 3 s on
 * later ones, then initializes and signs in. The sign-in callback loads GUIScene.
 */
using UnityEngine;

public class LoadingGUIItemsManager : GUIItemsManager
{
	private float           mLoadDelay;
	
	void Awake()
	{
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InitExternalSDK,string.Empty,null);
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads,string.Empty,null);
		ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Deactivate;
		
		// "FirstGameLaunch" is 0 only until this block first sets it to 1, so the first-launch
		// event and the short delay happen once per install.
		if(PlayerPrefs.GetInt("FirstGameLaunch") == 0)
		{
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent,"Session_FirstGameLaunch_Success",null);
			PlayerPrefs.SetInt("FirstGameLaunch", 1);
			mLoadDelay = 0.1f;
		}
		else
			mLoadDelay = 3;
		
		
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent,"Session_GameLaunch_Success",null);
	}
	
	void Start()
	{
		Invoke("LoadGamePlay",mLoadDelay);
	}
	
	void LoadGamePlay()
	{
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Initialize,string.Empty,null);
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.SignIn,string.Empty,new ExternalInterfaceHandler.ReceivedCallBack(SignInCallBack));
		
	}
	
	void SignInCallBack(eEXTERNAL_REQ_TYPE reqType,string requestedId,string receivedStatus)
	{
		// Loads GUIScene whatever status the sign-in returns.
		Application.LoadLevel("GUIScene");
	}
}
