/*
 * Reports one achievement to the external interface once, when the component starts.
 */
using UnityEngine;

public class AchivementUnlock : MonoBehaviour {
    public int _AchivementId;
    // Use this for initialization
    private void Start () {
        // Concatenating with string.Empty turns the integer id into the request's string payload.
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Achievement, _AchivementId + string.Empty, ExternalCallBack);
    }
    private void ExternalCallBack(eEXTERNAL_REQ_TYPE eRequestType, string strRequestedData, string result) {

    }
}
