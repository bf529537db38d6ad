/*
 * Runs the two-player lobby, using the Network preference as its state. A value of 0 means idle,
 * while 1 or 2 records which Bonjour.Connect mode was chosen. While it is nonzero, Home and the
 * back action are ignored, Update drives a frame-by-frame handshake and OnGUI spins a loading
 * texture. Once the handshake is sent and Player is set, Update loads a multiplayer scene chosen
 * by Room_Selected.
 */
using UnityEngine;

public class MultiPlayerScreen : GUIItemsManager {
	private int startTime = 0;
	private int sendTime = 0;
	private float rotationAngle = 0;
	private bool sended = false;
	private float number; //uniqeu for every device
	public GameObject _waiting;
	private GameObject _loadedWaiting;
	public Rect _loopRect;
	public Texture _loopTexture;


	// Use this for initialization
	void Start () {
		Init ();
		Bonjour.Authenticate ();
		// Random.Range with int arguments returns 1 to 999, and SendSeconds passes this value to
		// the other side.
		number = Random.Range (1, 1000);
		PlayerPrefs.SetInt ("Network", 0);
		// Scales from a 1024x768 layout; for example, a width of 200 becomes 400 on a
		// 2048-pixel-wide screen. The next line centres the rect horizontally, puts its top at
		// mid-screen and makes it square using the width.
		_loopRect = new Rect(_loopRect.x, _loopRect.y, _loopRect.width * Screen.width/1024, _loopRect.height * Screen.height/768);
		_loopRect = new Rect(Screen.width /2 - _loopRect.width /2, Screen.height/2, _loopRect.width,_loopRect.width );
	}

	public override void OnSelectedEvent (GUIItem item)
	{
		Debug.Log ("----- In Derived class event handle : " + item.name);

		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
		{
			Debug.Log ("----- In Derived class event handle : " + item.name);

			if (item.name == "Home" && PlayerPrefs.GetInt("Network") == 0)
			{
				_screenManager.LoadScreen ("MainScreen");
				
				if(_loadedWaiting != null)
				{
				Destroy(_loadedWaiting);
				}
			}

			else if (item.name == "GameCenter" && PlayerPrefs.GetInt("Network") == 0 )
			{
					Bonjour.Connect (number, 1);
					PlayerPrefs.SetInt ("Network", 1);

					if (_loadedWaiting != null) {
							Destroy (_loadedWaiting);
					}

                    ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "GameCenter_Pressed");
			}

			else if (item.name == "BlueTooth" && PlayerPrefs.GetInt("Network") == 0)
			{
					Bonjour.Connect (number, 2);
					if (_loadedWaiting != null) {
					Destroy (_loadedWaiting);
					}
					PlayerPrefs.SetInt ("Network", 2);

                    ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry, "BlueTooth_Pressed");
			}
		}
	}
	
	public override void OnBackButton()
	{
		
			if (PlayerPrefs.GetInt("Network") == 0)
		{
		_screenManager.LoadScreen ("MainScreen");
		
			if(_loadedWaiting != null)
			{
			Destroy(_loadedWaiting);
			}
		}
	}

	void Update()
	{
		// startTime counts frames. It becomes 1 and sends once the chosen link reports connected,
		// then rises each frame, and at 3 it sends again and sets sended. sendTime is taken only
		// if Player is already nonzero at that moment; otherwise it stays 0.
		if ((PlayerPrefs.GetInt ("Network") != 0)) {
				//Start the game
				if ((startTime == 0) && (Bonjour.Connected(PlayerPrefs.GetInt("Network")) == true)) {
						startTime = 1;
						Bonjour.SendSeconds (number, PlayerPrefs.GetInt ("Network"));
				}
				else if ((startTime > 0) && (! sended)) {
						startTime = startTime + 1;
						if (startTime > 2) {
								Bonjour.SendSeconds (number, PlayerPrefs.GetInt ("Network"));
								if (PlayerPrefs.GetInt ("Player") != 0) {
										sendTime = (int)Time.time;
								}
								sended = true;
						}
				}
				else if (sended && (PlayerPrefs.GetInt ("Player") != 0) && (Time.time - sendTime >= 5)) {
					// Reached 5 seconds after sendTime. Room_Selected 1 picks MultiPlayerScene,
					// and any other value picks the second environment.
					if(PlayerPrefs.GetInt("Room_Selected") == 1)
					{
						Application.LoadLevel ("MultiPlayerScene");
					}
					else
					{
						Application.LoadLevel ("Multiplayer_2ndEnvrmnt");
					}
				}
		}
		
		// Spawns the waiting prefab once while connected; the branches in OnSelectedEvent destroy
		// it when a mode is chosen.
		if (Bonjour.Connected(PlayerPrefs.GetInt("Network")) == true)
		{
		if (_loadedWaiting == null)
			{
				_loadedWaiting = Instantiate(_waiting, _waiting.transform.position, Quaternion.identity) as GameObject;
			}

		}
	
	
			//For Mouse
		checkUserButtonInput();
    }

	void OnGUI()
	{
		
		if (PlayerPrefs.GetInt("Network") != 0)
		{
			// Rotates GUI drawing about the rect centre. The angle grows by 5 degrees on each
			// OnGUI call, not by time.
			GUIUtility.RotateAroundPivot( rotationAngle ,new Vector2(_loopRect.x + _loopRect.width/2, _loopRect.y + _loopRect.height/2));
			rotationAngle += 5;
			GUI.DrawTexture(_loopRect, _loopTexture);
		}

   }
}
