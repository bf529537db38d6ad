/*
 * Turns this object about its vertical axis, using the horizontal mouse axis on non-Android
 * platforms or the first touch's horizontal pixel delta on Android.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour {

    private bool isMobile = false;

	// Use this for initialization
	void Start () {
        if (Application.platform == RuntimePlatform.Android)
        {
            isMobile = true;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!isMobile)
        {
            transform.Rotate(0, Input.GetAxis("Mouse X"), 0);
        }
        else {
            if (Input.touchCount > 0)
            {
                transform.Rotate(0, Input.GetTouch(0).deltaPosition.x, 0);
            }
        }
	}
}
