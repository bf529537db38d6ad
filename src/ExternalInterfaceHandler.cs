using UnityEngine;

/// <summary>
/// Every request the game's scripts send to the phone platform.
/// </summary>
public enum eEXTERNAL_REQ_TYPE
{
	InitExternalSDK,
	Initialize,
	SignIn,
	Hide_Banner_Ads,
	Show_Banner_Bottom_Ads,
	Show_FullScreen_Ads,
	GoogleAnalyticsEvent,
	Send_Flurry,
	Send_Achievement,
	Show_Achievement,
	LikeOnFacebook,
	RateApplication,
	InAppConsumable,
	InAppNonConsumable,
	MicStatus,
	ApplicationQuit
}

public enum eEXTERNAL_BackGround_FullAds
{
	Activate,
	Deactivate
}

public enum eEXTERNAL_Build_Type
{
	Free,
	Premium,
	Custom,
	CustomWithQuit,
	CustomWithIAP,
	FreeWithOutIAP
}

/// <summary>
/// Passes the game's requests on to the phone platform and hands its answers back through the
/// caller's callback. Made on first use and kept across scene loads. Full-screen ads go out only
/// when the AdsHandler beside it allows them.
/// </summary>
public class ExternalInterfaceHandler : MonoBehaviour
{
	public delegate void ReceivedCallBack(eEXTERNAL_REQ_TYPE eRequestType, string strRequestedData, string result);

	public eEXTERNAL_Build_Type BuildType = eEXTERNAL_Build_Type.Free;
	public eEXTERNAL_BackGround_FullAds ExternalBackGroundAds;

	private static ExternalInterfaceHandler mInstance;
	private AdsHandler mAdsHandler;

	public static ExternalInterfaceHandler Instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject handler = new GameObject("ExternalInterfaceHandler");
				DontDestroyOnLoad(handler);
				mInstance = handler.AddComponent<ExternalInterfaceHandler>();
			}
			return mInstance;
		}
	}

	public bool IsMicOn
	{
		get { return PhonePlatform.MicOn; }
	}

	public void SendRequest(eEXTERNAL_REQ_TYPE eRequestType, string strRequestedData, ReceivedCallBack callBack = null)
	{
		if (mAdsHandler == null)
			mAdsHandler = gameObject.AddComponent<AdsHandler>();
		if (!mAdsHandler.IsAdsDisplayAllowed(eRequestType))
			return;

		PhonePlatform.Send(eRequestType.ToString(), strRequestedData, result =>
		{
			if (callBack != null)
				callBack(eRequestType, strRequestedData, result);
		});
	}
}
