using UnityEngine;

/// <summary>
/// The guide arrow's colour for each ball, indexed by ball number minus one.
/// </summary>
public class ArrowColorManager : MonoBehaviour
{
	public Color[] _arrowColors;

	public Color GetArrowColorOnBallIndex(int index)
	{
		return _arrowColors[index];
	}
}
