using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Quit confirmation screen. It shows the promoted games tray on start, then either asks the host
/// to quit or closes itself.
/// </summary>
public class QuitScreenGUIItemsManager : MonoBehaviour
{
	/// <summary>
	/// The icon canvas tray. This Prefab will be instantiated on quit screen
	/// </summary>
	public GameObject IconCanvasTray;

	/// <summary>
	/// Refrence to Icon canvas tray which is been instansiated
	/// </summary>
	private GameObject mCreatedIconCanvasTray;

	private CallBack OnCallBack;

	void Start()
	{
		LoadIconTray ();
	}

	public void OnYes()
	{
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ApplicationQuit, string.Empty, null);
    }
	
	public void OnCancel()
	{
		// AddCallBack must have been called first, because invoking an unset delegate throws.
		OnCallBack();
		DestroyLoadedIconTray ();
		Destroy (this.gameObject);
	}
	
	public delegate void CallBack();
	
	public void AddCallBack(CallBack pCallback)
	{
		// Replaces any earlier callback instead of adding to it.
		OnCallBack = pCallback;
	}

	/// <summary>
	/// To Load the Promotional Tray scripts
	/// </summary>
	public void LoadIconTray(bool pIsBottom = true,bool isLandscape = true)
	{
		// if Prefab is Null then won't instantiate
		if (IconCanvasTray == null) {
			return;
		}

		// Destroyu Created Tray item if there is any
		if (mCreatedIconCanvasTray != null) {
			// Only one tray exists at a time, so a reload replaces the previous one.
			Destroy (mCreatedIconCanvasTray);
		}

		// Add the canvas tray prefab to current scene
		mCreatedIconCanvasTray = Instantiate (IconCanvasTray) as GameObject;
		// The prefab must hold a PromotedGamesScroller among its children.
		mCreatedIconCanvasTray.GetComponentInChildren<PromotedGamesScroller>().SetData(pIsBottom,isLandscape);
	}

	/// <summary>
	/// Will Destroy the Icon Tray item on call back
	/// </summary>
	public void DestroyLoadedIconTray()
	{
		if (mCreatedIconCanvasTray != null) {
			Destroy (mCreatedIconCanvasTray);
		}
	}
}
