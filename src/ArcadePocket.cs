using UnityEngine;

/// <summary>
/// A pocket of the arcade table: an object ball that falls in is counted by LevelManager and leaves
/// the table; the cue ball is reported to ArcadeGameHandler and hidden until the next shot.
/// </summary>
public class ArcadePocket : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "ball")
		{
			LevelManager._LevelManager.OnBallSink();
			other.gameObject.SetActive(false);
		}
		else if (other.name == "whiteball")
		{
			ArcadeGameHandler.instance.OnCueSink();
			other.GetComponent<Rigidbody>().velocity = Vector3.zero;
			other.GetComponent<Renderer>().enabled = false;
		}
	}
}
