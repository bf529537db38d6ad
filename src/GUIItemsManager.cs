using UnityEngine;

public enum eGUI_ITEMS_MANAGER_STATE
{
	Entering,
	Settled,
	Exiting
}

/// <summary>
/// Base of every screen. Init finds the ScreenManager, becomes its current screen, collects the
/// screen's items and settles. A mouse release over an item's GUITexture gives OnSelectedEvent, the
/// Escape (Android back) key gives OnBackButton.
/// </summary>
public class GUIItemsManager : MonoBehaviour
{
	public eGUI_ITEMS_MANAGER_STATE meState = eGUI_ITEMS_MANAGER_STATE.Entering;
	protected ScreenManager _screenManager;
	private GUIItem[] mItems = new GUIItem[0];

	public void Init()
	{
		GameObject screenManager = GameObject.Find("ScreenManager");
		if (screenManager != null)
		{
			_screenManager = screenManager.GetComponent<ScreenManager>();
			_screenManager.mcurGUIItemsManager = this;
		}
		mItems = GetComponentsInChildren<GUIItem>(true);

		// There is no entry animation: the screen settles at once.
		meState = eGUI_ITEMS_MANAGER_STATE.Settled;
		OnEntryAnimationCompleted();
	}

	void Update()
	{
		checkUserButtonInput();
	}

	public void checkUserButtonInput()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackButton();
			return;
		}
		if (!Input.GetMouseButtonUp(0))
			return;

		// The topmost item (highest z) under the mouse gets the click.
		GUIItem selected = null;
		foreach (GUIItem item in mItems)
		{
			if (item == null || !item.enabled || !item.gameObject.activeInHierarchy)
				continue;
			GUITexture texture = item.GetComponent<GUITexture>();
			if (texture != null && texture.HitTest(Input.mousePosition) && (selected == null || item.transform.position.z > selected.transform.position.z))
				selected = item;
		}
		if (selected != null)
		{
			selected.OnClicked();
			OnSelectedEvent(selected);
		}
	}

	public virtual void OnSelectedEvent(GUIItem item)
	{
	}

	public virtual void OnBackButton()
	{
	}

	public virtual void OnEntryAnimationCompleted()
	{
	}

	public virtual void OnExitAnimationCompleted()
	{
	}

	/// <summary>
	/// There is no exit animation: the screen leaves and is destroyed at once.
	/// </summary>
	public void CloseCurrentScreen()
	{
		meState = eGUI_ITEMS_MANAGER_STATE.Exiting;
		OnExitAnimationCompleted();
		Destroy(gameObject);
	}
}
