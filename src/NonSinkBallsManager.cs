using UnityEngine;

public class NonSinkBallsManager : MonoBehaviour {

    public GameObject[] _ballNotToSink;
    public string _challengeMessage;
    public GameObject _challengeObject;

    // Use this for initialization
    void Start ()
    {
	    foreach(GameObject go in _ballNotToSink)
        {
            go.tag = "AIBall";
        }
        GameObject challenge = Instantiate(_challengeObject,_challengeObject.transform.position,Quaternion.identity)as GameObject;
        challenge.GetComponent<GUIText>().text = _challengeMessage;
	}
}
