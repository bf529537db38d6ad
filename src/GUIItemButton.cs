using UnityEngine;

/// <summary>
/// A button: its GUITexture shows the normal, hover, selected (pressed) or disabled texture, and a
/// disabled button takes no click. A button named for its state ("Music_On" / "Music_Off") is a
/// toggle: a click flips its name, and its texture between the normal (on) and selected (off) ones.
/// </summary>
public class GUIItemButton : GUIItem
{
	public Texture2D _texNormalState;
	public Texture2D _texHoverState;
	public Texture2D _texSelectedState;
	public Texture2D _texDisabledState;

	void Update()
	{
		if (IsToggle())
			return;
		bool over = GetComponent<GUITexture>().HitTest(Input.mousePosition);
		Show(over && Input.GetMouseButton(0) ? _texSelectedState : over ? _texHoverState : _texNormalState);
	}

	void OnDisable()
	{
		Show(_texDisabledState);
	}

	public override void OnClicked()
	{
		if (name.EndsWith("_On"))
		{
			name = name.Substring(0, name.Length - 3) + "_Off";
			Show(_texSelectedState);
		}
		else if (name.EndsWith("_Off"))
		{
			name = name.Substring(0, name.Length - 4) + "_On";
			Show(_texNormalState);
		}
	}

	bool IsToggle()
	{
		return name.EndsWith("_On") || name.EndsWith("_Off");
	}

	void Show(Texture2D texture)
	{
		if (texture != null)
			GetComponent<GUITexture>().texture = texture;
	}
}
