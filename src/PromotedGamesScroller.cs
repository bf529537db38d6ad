using UnityEngine;

public enum ePanalAnimationType
{
	None,
	In,
	Out
}

/// <summary>
/// Base of the promoted-games panels: where the panel sits (top or bottom of the screen) and the
/// screen height its layout was made for.
/// </summary>
public class PromotedGamesScroller : MonoBehaviour
{
	public enum ePlacementType
	{
		Up,
		Down
	}

	protected ePlacementType PanelPlacementType = ePlacementType.Down;
	protected float _RefScreenHeight = 720;
	private bool mIsLandscape = true;

	public void SetData(bool isBottom, bool isLandscape)
	{
		PanelPlacementType = isBottom ? ePlacementType.Down : ePlacementType.Up;
		mIsLandscape = isLandscape;
	}

	/// <summary>
	/// Layouts are made for 1280x720: 720 high in landscape, 1280 in portrait.
	/// </summary>
	public void init()
	{
		_RefScreenHeight = mIsLandscape ? 720 : 1280;
	}

	/// <summary>
	/// Fills the panel with the next game to show.
	/// </summary>
	public virtual void InitializeData()
	{
	}
}
