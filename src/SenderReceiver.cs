using UnityEngine;

/// <summary>
/// What a two-player shot sends to and hears from the other device: the shot itself, scratches,
/// scores, what was pocketed on the break, and who won.
/// </summary>
public class SenderReceiver : MonoBehaviour
{
	public MultiPlayerControl multiPlayerControl;
	public UIHandler uiHandler;

	public int myScore;
	public int otherPlayerScore;
	public bool iWon;
	public bool otherPlayerWon;
	public bool scratch;
	public bool scratchSender;
	public int collisionTimes;
	public bool trueballCollision;
	public bool anyBallCollision;
	public int onBreakBallsPotted;
	public int onBreakBallName;
	public int nonBreakBallPotted;

	/// <summary>
	/// Sends the shot to the other device: aim direction x, y, z, spin x, y, z, then power.
	/// </summary>
	public void SendVelocityAngularVelocity(float[] force)
	{
		Bonjour.SendVelocityAngularVelocity(force, PlayerPrefs.GetInt("Network"));
	}
}
