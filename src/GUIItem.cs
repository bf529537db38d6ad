using UnityEngine;

/// <summary>
/// A clickable element of a screen; the screen knows it by its GameObject's name.
/// </summary>
public class GUIItem : MonoBehaviour
{
	/// <summary>
	/// Called on a click, before the screen hears of it.
	/// </summary>
	public virtual void OnClicked()
	{
	}
}
