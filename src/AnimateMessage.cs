/*
 * Slides this message object from where it starts to _displayPosition at _speed units per second,
 * keeps it there for _displayForTime seconds, slides it back, and then destroys it.
 */
using UnityEngine;

public class AnimateMessage : MonoBehaviour {

    public Vector3 _displayPosition;
    public float _displayForTime;

    float _currentTime;

    Vector3 _startPosition,_endPosition;

    Vector3 m_targetPosition;

    Transform _myTransform;

    public float _speed;
	
	// Use this for initialization
	void Start () {

        _myTransform = transform;

        m_targetPosition = _displayPosition;

        _startPosition = _myTransform.position;
        // Screen.width / 320 is integer division, so the font grows in whole steps: a width of 800
        // gives 2, and 960 gives 3.
        GetComponent<GUIText>().fontSize = GetComponent<GUIText>().fontSize*(Screen.width / 320);
	}
	
	// Update is called once per frame
	void Update () {

        _myTransform.position = Vector3.MoveTowards(_myTransform.position, m_targetPosition, _speed * Time.deltaTime);

        // Exact equality works because MoveTowards lands exactly on the target once the remaining
        // distance is shorter than one frame's step.
        if (_myTransform.position == _displayPosition)
        {
            _currentTime = _currentTime + Time.deltaTime;
            if (_currentTime >= _displayForTime)
            {
                m_targetPosition = _startPosition;
            }
        }

        // Both conditions are needed, because the object also sits at _startPosition on the first
        // frame, before the display timer has run.
        if (_currentTime >= _displayForTime && _myTransform.position == _startPosition)
        {
            Destroy(this.gameObject);
        }
    }
}
