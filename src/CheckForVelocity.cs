/*
 * Decides when a shot has settled. OnBallHit arms the check through SetBallsMoving(true). Each
 * frame, Update counts the resting balls and calls ArcadeGameHandler.OnBallsStop once, when every
 * ball counts as stopped.
 */
using UnityEngine;

public class CheckForVelocity : MonoBehaviour {

    public GameObject[] _balls;
    public bool _isBallsMoving;
    public bool _check;
    public ArcadeGameHandler _arcadeGameHandler;
    public int stopCount;

	// Use this for initialization
	void Start () {
        _arcadeGameHandler = GameObject.Find("GameManager").GetComponent<ArcadeGameHandler>();
        _arcadeGameHandler._checkVelocity = this;
        // The last array slot is overwritten with the scene's cue ball, so the inspector list must
        // reserve that final slot.
        _balls[_balls.Length - 1] = GameObject.Find("whiteball");
    }
	
	// Update is called once per frame
	void Update ()
    {
       
        if (_isBallsMoving && _check)
        {
            if (Check() == _balls.Length)
            {
                _check = false;
                _arcadeGameHandler.OnBallsStop();
                _isBallsMoving = false; 
            }
        }
	}


    // function to check the balls velocity.
    public void SetBallsMoving(bool m_isMoving)
    {
        _isBallsMoving = m_isMoving;
        if (m_isMoving)
        {
            _check = true;
        }
    }
    int Check()
    {
        stopCount = 0;
        foreach(GameObject go in _balls)
        {
            // A ball counts as stopped when its speed is below 0.1 or it is inactive, so sunk
            // balls that are deactivated don't block the stop.
            if (go.GetComponent<Rigidbody>().velocity.magnitude < 0.1f || go.activeSelf == false)
            {
                stopCount++;
            }
        }
        return stopCount;
    }
}
