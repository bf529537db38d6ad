using UnityEngine;

/// <summary>
/// The 8-ball match against the computer: whose turn it is, the break, groups, points, fouls and
/// the winner, as the balls' and the cue's scripts read and write them.
/// </summary>
public class GameControl : MonoBehaviour
{
	public bool playerChance;
	public bool aiChance;
	public bool breakshot = true;
	public bool groupAsigned;
	public bool numberingDone;
	public bool counting;
	public bool divide;

	public int playerpoints;
	public int AIpoints;
	public bool playerwin;
	public bool aiwin;
	public bool playerBallCl;
	public bool aiBallCl;
	public bool anyBallTouched;
	public bool playertrueCollision;
	public int collisionTimes;
	public int continousShots;

	public int onBreakballsPotted;
	public int onBreakBallPotted;
	public int onBreakBallsinPocket;
	public int nonBreakBallPotted;
	public int oneshotBallspotted;

	/// <summary>
	/// Set to 1 for each object ball (1 to 15) that reaches a cushion on the break.
	/// </summary>
	public int[] HsBreak = new int[15];

	public GameObject[] allballs;
	public UIHandler uiHandler;
	public ball_fixposscript Ball_FixPos;

	/// <summary>
	/// The model of a pocketed ball, shown sitting in its pocket.
	/// </summary>
	public GameObject pocketedBall;

	public void AcheivementDispaly(int id)
	{
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Achievement, id + string.Empty, null);
	}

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

	/// <summary>
	/// Removes the unpause panel if one is shown.
	/// </summary>
	public void RemoveUnpausePanel()
	{
		GameObject panel = GameObject.Find("UnpausePanel");
		if (panel != null)
			Destroy(panel);
	}
}
