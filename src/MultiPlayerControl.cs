using UnityEngine;

/// <summary>
/// This device's side of a two-player match: its turn, the break, groups, its score and what went
/// into the pockets on its shot.
/// </summary>
public class MultiPlayerControl : MonoBehaviour
{
	public bool myChance;
	public bool breakShot = true;
	public bool groupAssigned;
	public bool myBallinHole;
	public bool otherPlyerBallinHole;
	public int myScore;

	/// <summary>
	/// Set to 1 for each object ball (1 to 15) that reaches a cushion on the break.
	/// </summary>
	public int[] HsBreak = new int[15];

	public SenderReceiver senderReceiver;

	/// <summary>
	/// The model of a pocketed ball, shown sitting in its pocket.
	/// </summary>
	public GameObject pocketedBall;

	/// <summary>
	/// Shows the pocketed ball in its pocket with the ball's rotation and texture, without physics.
	/// </summary>
	public void ReplaceBall(GameObject ball, Quaternion rotation, Texture texture, Transform hole)
	{
		GameObject shown = Instantiate(pocketedBall, hole.position, rotation) as GameObject;
		shown.name = ball.name + "_InPocket";
		shown.GetComponent<Renderer>().material.mainTexture = texture;
		shown.transform.parent = hole;
	}
}
