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
	public GamePlayArcade gamePlay;

	/// <summary>
	/// The model of a pocketed ball, shown sitting in its pocket.
	/// </summary>
	public GameObject pocketedBall;

	/// <summary>
	/// While a shot is counting, waits until every ball in play has stopped, then judges the shot once.
	/// </summary>
	public void Update()
	{
		if(!counting)
			return;
		foreach(GameObject ball in allballs)
		{
			if(!ball.GetComponent<Rigidbody>().isKinematic && ball.GetComponent<Rigidbody>().velocity.magnitude > 0.1f)
				return;
		}
		counting = false;
		JudgeShot();
	}

	/// <summary>
	/// Ends the break, gives out the groups, brings a pocketed cue ball back, and hands on the turn or
	/// ends the match, from what the balls' scripts recorded during the shot.
	/// </summary>
	void JudgeShot()
	{
		bool playerShot = playerChance;
		bool foul = (playerShot ? Ball_FixPos.playerFoul : Ball_FixPos.AIFoul) || !anyBallTouched;
		bool keepsTurn = !foul && (playerShot ? playerBallCl : aiBallCl);
		int potted = breakshot && divide ? onBreakBallPotted : nonBreakBallPotted;
		breakshot = false;
		if(!groupAsigned && !foul && potted != 0)
			AssignGroups(playerShot == (potted < 8));

		anyBallTouched = false;
		playertrueCollision = false;
		collisionTimes = 0;
		oneshotBallspotted = 0;
		nonBreakBallPotted = 0;
		playerBallCl = false;
		aiBallCl = false;
		Ball_FixPos.playerFoul = false;
		Ball_FixPos.AIFoul = false;

		Rigidbody cueBall = allballs[15].GetComponent<Rigidbody>();
		if(cueBall.isKinematic)
		{
			allballs[15].transform.position = gamePlay.start_Ball_startpos;
			cueBall.isKinematic = false;
			cueBall.constraints = RigidbodyConstraints.None;
			cueBall.useGravity = true;
			allballs[15].GetComponent<Renderer>().enabled = true;
			uiHandler.putBall = false;
		}

		if(playerwin || aiwin)
		{
			playerChance = false;
			aiChance = false;
			Debug.Log(playerwin ? "Player wins" : "Computer wins");
			Invoke("BackToMenu", 3);
			return;
		}
		playerChance = playerShot == keepsTurn;
		aiChance = !playerChance;
		// On the player's turn the cue is handed back once the camera has followed the ball.
		if(playerChance)
			gamePlay.enabled = true;
	}

	/// <summary>
	/// Balls 1-7 go to the player when playerLow is set, else 9-15; the player's are tagged "ball", the
	/// computer's "AIBall", and each side's points start at its balls already down.
	/// </summary>
	void AssignGroups(bool playerLow)
	{
		for(int i = 0; i < 15; i++)
		{
			if(i == 7)
				continue;
			bool players = (i < 7) == playerLow;
			allballs[i].tag = players ? "ball" : "AIBall";
			if(!allballs[i].activeSelf && players)
				playerpoints = playerpoints + 1;
			else if(!allballs[i].activeSelf)
				AIpoints = AIpoints + 1;
		}
		numberingDone = true;
		groupAsigned = true;
	}

	/// <summary>
	/// Back to the main menu after a match.
	/// </summary>
	void BackToMenu()
	{
		Application.LoadLevel("GUIScene");
	}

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
