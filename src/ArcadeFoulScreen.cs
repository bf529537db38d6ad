/*
 * Counts time from start and, once _finishDelay seconds have passed, asks the screen manager to
 * load LevelFailedScreen one time.
 */
using UnityEngine;

public class ArcadeFoulScreen :GUIItemsManager
{
	private float _loadTime;
	public bool _isFailedScreenCalled=false;
	public float _finishDelay=1f;
	
	void Start()
	{
		Init();
		print("Loading from : " + transform.name);
	}
	
	void Update()
	{
		_loadTime +=Time.deltaTime;
		if(_loadTime >= _finishDelay && !_isFailedScreenCalled)
		{
			_isFailedScreenCalled=true;
			_screenManager.LoadScreen("LevelFailedScreen");
		}
	}
}
