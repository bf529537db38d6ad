using UnityEngine;

/// <summary>
/// The arcade cue ball: counts its contacts with balls during a shot, and between shots stops it
/// and puts it back on the level's cue position if it was pocketed.
/// </summary>
public class CueBallManager : MonoBehaviour
{
	public int m_collsionCount;
	private LevelManager _levelManager;

	void Start()
	{
		_levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
	}

	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "ball" || other.gameObject.tag == "AIBall" || other.gameObject.tag == "8Ball")
			m_collsionCount++;
	}

	public void ResetCollisionCount()
	{
		m_collsionCount = 0;
	}

	public void ResetCueBall()
	{
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		if (ArcadeGameHandler.instance.isCueSinked)
		{
			transform.position = _levelManager._level[_levelManager.GetLevel()]._cuePosition;
			ArcadeGameHandler.instance.isCueSinked = false;
		}
	}

	public void SetRenderEnable()
	{
		GetComponent<Renderer>().enabled = true;
	}
}
