using UnityEngine;

public class TipsBannerManager : MonoBehaviour {

    public GameObject _challengeObject;

    // Use this for initialization
    void Start () {


    }
    public void CreateBanner(string m_messageToSet)
    {
        GameObject go2 = Instantiate(_challengeObject, _challengeObject.transform.position, Quaternion.identity) as GameObject;
        go2.GetComponent<GUIText>().text = m_messageToSet;
    }
	
}
