/*
 * Allows full-screen ad requests only after a real-time gap has passed, and allows every other
 * request type at once.
 */
using UnityEngine;

public class AdsHandler : MonoBehaviour {

	float mfPrevAdsShownTime;
	public float _fAdsDisplayInterval;

	 public bool  IsAdsDisplayAllowed( eEXTERNAL_REQ_TYPE eExtRequestType )
	{
		if (eExtRequestType != eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads)
						return true;

		if (Time.realtimeSinceStartup - mfPrevAdsShownTime >= _fAdsDisplayInterval) {
						// Each allowed full-screen ad resets the gap to 30 seconds, whatever value
						// the inspector set.
						_fAdsDisplayInterval = 30;
						mfPrevAdsShownTime = Time.realtimeSinceStartup;
						return true;
				}
		
		return false;
	}
}
