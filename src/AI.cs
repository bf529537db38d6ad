using UnityEngine;

/// <summary>
/// The computer's planned shot: the ball it aims at, the hole, the speed, and whether it is a bank
/// shot off a cushion.
/// </summary>
public class AI : MonoBehaviour
{
	public bool reflactionSelected;
	public string selectedObject;
	public Transform holeSelected;
	public float speedToGo;
	public GameControl gamecontrol;

	/// <summary>
	/// On the computer's turn, once the balls are still, plans one shot and strikes the cue ball.
	/// </summary>
	public void Update()
	{
		if(!gamecontrol.aiChance || gamecontrol.counting)
			return;
		Transform whiteball = gamecontrol.allballs[15].transform;

		// Its own group, the 8 once seven are down; while the table is open, any ball but the 8.
		GameObject target = null;
		for(int i = 0; i < 15; i++)
		{
			GameObject ball = gamecontrol.allballs[i];
			bool mine = gamecontrol.AIpoints == 7 ? i == 7 : gamecontrol.groupAsigned ? ball.tag == "AIBall" : i != 7;
			if(mine && ball.activeSelf && (target == null || Vector3.Distance(ball.transform.position, whiteball.position) < Vector3.Distance(target.transform.position, whiteball.position)))
				target = ball;
		}
		selectedObject = target.name;
		holeSelected = Nearest("Hole", target.transform.position);
		speedToGo = 10;

		// The cue ball goes for the point 0.4 behind the ball on the line from its hole, or, with
		// another ball in the way, for the nearest cushion.
		Vector3 direction = (holeSelected.position - target.transform.position).normalized;
		Vector3 aim = target.transform.position - direction * 0.4f;
		RaycastHit hit;
		reflactionSelected = Physics.SphereCast(whiteball.position, 0.498f, aim - whiteball.position, out hit, Vector3.Distance(aim, whiteball.position), 1) && hit.collider.gameObject != target;
		if(reflactionSelected)
			aim = Nearest("board", whiteball.position).position;
		whiteball.GetComponent<Rigidbody>().velocity = (aim - whiteball.position).normalized * speedToGo;
		gamecontrol.counting = true;
	}

	Transform Nearest(string tag, Vector3 position)
	{
		Transform nearest = null;
		foreach(GameObject candidate in GameObject.FindGameObjectsWithTag(tag))
		{
			if(nearest == null || Vector3.Distance(candidate.transform.position, position) < Vector3.Distance(nearest.position, position))
				nearest = candidate.transform;
		}
		return nearest;
	}
}
