/*
 * Loading step that loads the scene whose build index SinglePlayerScreen stored in LevelToLoad.
 */
using UnityEngine;

public class TempScreen : GUIItemsManager
{
	
	void Start()
	{
		Init();
		Application.LoadLevel(PlayerPrefs.GetInt("LevelToLoad"));
	}
	
	public override void OnSelectedEvent(GUIItem item)
	{
		// single touch only
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
		{
			
		}
	}
}
