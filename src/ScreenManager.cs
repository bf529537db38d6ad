using UnityEngine;

/// <summary>
/// Holds a scene's screen prefabs. LoadScreen closes the current screen and puts up a copy of the
/// prefab of that name, named exactly as asked.
/// </summary>
public class ScreenManager : MonoBehaviour
{
	public GameObject[] _screens;
	public GUIItemsManager mcurGUIItemsManager;

	public void LoadScreen(string screenName)
	{
		if (mcurGUIItemsManager != null)
			mcurGUIItemsManager.CloseCurrentScreen();

		foreach (GameObject screen in _screens)
		{
			if (screen.name == screenName)
			{
				GameObject loaded = Instantiate(screen) as GameObject;
				loaded.name = screenName;
				return;
			}
		}
		Debug.Log("ScreenManager: no screen named " + screenName);
	}
}
