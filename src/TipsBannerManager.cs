/*
 * Spawns a copy of the challenge prefab at its own position and sets its GUIText to the given
 * message.
 */
using UnityEngine;

public class TipsBannerManager : MonoBehaviour {

    public GameObject _challengeObject;

    // Use this for initialization
    void Start () {


    }
    public void CreateBanner(string m_messageToSet)
    {
        GameObject message = Instantiate(_challengeObject, _challengeObject.transform.position, Quaternion.identity) as GameObject;
        message.GetComponent<GUIText>().text = m_messageToSet;
    }
	
}
