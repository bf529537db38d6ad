/*
 * Tags each listed ball "AIBall" at start and spawns a copy of the challenge prefab whose GUIText
 * shows _challengeMessage.
 */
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
        GameObject message = Instantiate(_challengeObject,_challengeObject.transform.position,Quaternion.identity)as GameObject;
        message.GetComponent<GUIText>().text = _challengeMessage;
	}
}
