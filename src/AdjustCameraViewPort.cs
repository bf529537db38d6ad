/*
 * Fits the camera's viewport to a fixed aspect ratio (default 4:3) by shrinking its original rect
 * and centring it, which leaves bars above and below or at the sides. Start records the camera's
 * starting rect and the screen size, then runs the first fit one frame later. Update switches
 * between full screen and windowed resolutions and refits whenever the screen size changes.
 * ScreenResize picks the landscape or portrait rule from the required ratio. Both rules scale the
 * stored original rect, so repeated resizes never compound.
 */
using UnityEngine;
using System.Collections;

public class AdjustCameraViewPort : MonoBehaviour
{
	private Camera mCamera; 
	private bool mbShowingEmptyScreen; 
	public Vector2 _RequiredRatio = new Vector2(4,3);
	private Rect mOriginalViewRect = new Rect(0,0,1,1); 
	private float mfRequiredRatio = 0.75f; 
	private int mCurScreenHeight = 768;
	private int mCurScreenWidth = 1024;
	
	
	
	/// <summary>
	/// Tracks whether Update last saw full screen, so each resolution change is made once per
	/// toggle.
	/// </summary>
	private bool isFullScreenMode;
	
	/// <summary>
	/// Set in Start; holds the most recent instance to start.
	/// </summary>
	public static AdjustCameraViewPort instance;
	
	void Start()
	{
		instance = this;
		mCamera = GetComponent<Camera>();
		mfRequiredRatio = _RequiredRatio.x/_RequiredRatio.y; 
		// Every later fit scales this stored rect, not the camera's current one.
		mOriginalViewRect = mCamera.rect;
		mCurScreenHeight = Screen.height;
		mCurScreenWidth = Screen.width;
		StartCoroutine(Delay());
	}
	
	IEnumerator Delay()
	{
		// Waits until the end of the first frame before the first fit.
		yield return new WaitForEndOfFrame();
		ScreenResize();
	}
	
	void Update()
	{
		if(!isFullScreenMode){
			if(Screen.fullScreen){
				Screen.SetResolution(Screen.currentResolution.width,Screen.currentResolution.height,true);
				isFullScreenMode = true;
			}
		}else if(!Screen.fullScreen && isFullScreenMode){
			// Restores the windowed size from the last recorded width and height.
			Screen.SetResolution(mCurScreenWidth,mCurScreenHeight,false);
			isFullScreenMode = false;
		}
		if(mCurScreenWidth != Screen.width || mCurScreenHeight != Screen.height)
		{
			mCurScreenWidth = Screen.width;
			mCurScreenHeight = Screen.height;
			
			ScreenResize();
		}
	}
	
	void ScreenResize()
	{
		// A ratio of at least 1 (wider than tall, e.g. 4/3) uses the landscape rule.
		if(mfRequiredRatio >= 1)
		{
			AdjustForLandscapeGame();
		}
		else
		{
			AdjustForPortraitGame();
		}
	}
	
	private void AdjustForPortraitGame()
	{
		bool bShowEmptyScreen = false;
		if(Screen.width < Screen.height)
		{
			bShowEmptyScreen = true;
		}
		float screenAR = (float)Screen.width / (float)Screen.height;
		// A screen wider than the required ratio always gets side bars, even in portrait
		// orientation.
		if(screenAR > mfRequiredRatio) 
		{
			bShowEmptyScreen = false;
		}
		if(bShowEmptyScreen)
		{
			float newRatio = Screen.width/ mfRequiredRatio; 
			float newHeightFactor = newRatio/Screen.height; 
			float hight = newHeightFactor * mOriginalViewRect.height;
			mCamera.rect = new Rect(mOriginalViewRect.x, (1.0f - newHeightFactor) /2.0f + mOriginalViewRect.y*newHeightFactor, mOriginalViewRect.width, hight);
		}
		else
		{
			float newRatio = Screen.height * mfRequiredRatio; 
			float newWidthFactor = newRatio/Screen.width; 
			float width = newWidthFactor * mOriginalViewRect.width;
			
			mCamera.rect = new Rect( (1.0f - newWidthFactor) /2.0f + mOriginalViewRect.x * newWidthFactor, mOriginalViewRect.y, width, mOriginalViewRect.height);
		}
	}

	private void AdjustForLandscapeGame()
	{
		bool bShowEmptyScreen = false;
		if(Screen.width < Screen.height)
		{
			bShowEmptyScreen = true;
		}
		float screenAR = (float)Screen.width / (float)Screen.height;
		// Example with 4:3 on a 1024x1024 screen: the aspect ratio 1 is below 1.333, so newRatio =
		// 1024/1.333 = 768, the height factor is 0.75 and the rect becomes y 0.125, height 0.75.
		if(screenAR < mfRequiredRatio) 
		{
			bShowEmptyScreen = true;
		}
		if(bShowEmptyScreen)
		{
			float newRatio = Screen.width/ mfRequiredRatio; 
			float newHeightFactor = newRatio/Screen.height; 
			float hight = newHeightFactor * mOriginalViewRect.height;
			mCamera.rect = new Rect(mOriginalViewRect.x, (1.0f - newHeightFactor) /2.0f + mOriginalViewRect.y*newHeightFactor, mOriginalViewRect.width, hight);
		}
		else
		{
			// Example with 4:3 on a 1920x1080 screen: newRatio = 1080*1.333 = 1440, the width
			// factor is 1440/1920 = 0.75, so x = 0.125 and width = 0.75, which centres the image
			// between side bars.
			float newRatio = Screen.height * mfRequiredRatio; 
			float newWidthFactor = newRatio/Screen.width; 
			float width = newWidthFactor * mOriginalViewRect.width;
			
			mCamera.rect = new Rect( (1.0f - newWidthFactor) /2.0f + mOriginalViewRect.x * newWidthFactor, mOriginalViewRect.y, width, mOriginalViewRect.height);
		}
	}
}
