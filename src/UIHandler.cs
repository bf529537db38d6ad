using UnityEngine;

/// <summary>
/// The match's on-screen state: putBall asks the player to place the cue ball after a foul.
/// </summary>
public class UIHandler : MonoBehaviour
{
	public bool putBall;
}
