/*
 * Turns pointer and touch input into a pool cue shot and predicts where the shot will go. Update
 * reads presses and drags to orbit the camera or pull the stick back, toggles a top-down view, and
 * on release pushes the cue ball and gives it spin. OnGUI draws a spin widget whose red dot moves
 * the stick off the ball's centre. LateUpdate keeps the stick pivot and hiddenPoint behind the cue
 * ball, and hiddenPoint's forward axis is the aim used for force and prediction. While controlflag
 * is true, Update sphere-casts along that aim to store a contact point and exit directions, and
 * once a shot clears controlflag, FixedUpdate uses them to redirect velocities when the cue ball
 * reaches that point.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UserControl : MonoBehaviour {

	/// <summary>
	/// Scene objects located by name in Awake; stickParent is the pivot the stick orbits, and
	/// hiddenPoint sits 0.6 units behind the cue ball with the stick pivot's yaw.
	/// </summary>
	private GameObject stickParent;
	private GameObject stick;
	private GameObject whiteBall;
	private GameObject userCamera;
	private GameObject topCamera;
	private GameObject hiddenPoint;
	/// <summary>
	/// Object found by the aim sphere cast; FixedUpdate sets its velocity when the predicted
	/// contact happens.
	/// </summary>
	public GameObject targetObject;
	/// <summary>
	/// Marker placed at the predicted cue ball position at contact, or on the cue ball when no
	/// prediction is shown.
	/// </summary>
	public GameObject testBall;
	private Transform startPoint;
	private Transform endPoint;
	public GamePlayArcade control;
	public bool activateTopCamera;
	private Ray ray;
	/// <summary>
	/// Table point under the pointer at the press, compared with later pointer hits to measure a
	/// top-view drag.
	/// </summary>
	private Vector3 storedhitPosition;
	/// <summary>
	/// Passed as the layer mask to most raycasts here, so only the selected layers are hit.
	/// </summary>
	public LayerMask ignoreLayer;
	public Collider boundryCollider;
	
	public Texture whiteTexture;
	public Texture redTexture;
	/// <summary>
	/// Spin widget geometry in GUI pixels, recomputed from the screen size in Awake.
	/// </summary>
	private float whiteTxpos = 20;
	private float whiteTypos = 650;
	private float whiteTwidth = 100;	
	private float redTwidth = 30;
	/// <summary>
	/// Both in GUI coordinates with y down; redPoint is the top-left corner of the red dot, not its
	/// centre.
	/// </summary>
	private Vector2 centerPoint;
	private Vector2 redPoint;
	public Texture2D whiteArrow;
	public Texture2D greenArrow;
	private float targetHitangle;
	/// <summary>
	/// True while the player may aim and shoot; a shot sets it false, which stops input and
	/// prediction and lets FixedUpdate redirect the balls.
	/// </summary>
	public bool controlflag;
	private bool displaySpinflag;
	/// <summary>
	/// stickMoveflag means the press began on a layer 11 collider and drags now pull the stick;
	/// stickSpinflag means it began inside the spin widget.
	/// </summary>
	public bool stickMoveflag;
	private bool stickSpinflag;
	/// <summary>
	/// Set by the prediction to say whether the next contact is a ball or a cushion; FixedUpdate
	/// clears each one after acting on it.
	/// </summary>
	private bool ballHitflag;
	private bool boundryHitflag;
	/// <summary>
	/// Four camera placements, one per quadrant; cameraposnumber picks one when a shot is taken.
	/// </summary>
	public Vector3[] cameraTargetpos = new Vector3[4];
	public Vector3[] cameraTargetangle = new Vector3[4];
	
	/// <summary>
	/// Prediction results: contact position of the cue ball, exit directions for cue and object
	/// ball, and the distance to a cushion contact.
	/// </summary>
	private Vector3 beforeHitwballpos;
	private Vector3 beforeHitballpos;
	private Vector3 afterHitwballdirection;
	private Vector3 afterHitballdirection;
	private Vector3 boundryHitnormal;
	private Vector3 wballVelocity;
	private float beforeHitwballdistance;
	/// <summary>
	/// Snapshot of the user camera rotation taken when the shot fires.
	/// </summary>
	public Quaternion currentRotation = Quaternion.identity;
	
	/// <summary>
	/// Orbit speed; scaled by 0.02, each unit of mouse axis turns the camera 4 degrees.
	/// </summary>
	private float xSpeed = 200;
       private float ySpeed = 200;
	
	/// <summary>
	/// Shot strength without the StickPower preference, sent to the other player in networked
	/// games.
	/// </summary>
	private float powerFactor;
	private float resetTime = 1;
	/// <summary>
	/// How far the stick is pulled back along its local z, kept between 0 and 0.15.
	/// </summary>
	public float stickShiftdistance;
	/// <summary>
	/// Strength used at release; follows stickShiftdistance while pulling and is never below it
	/// when idle.
	/// </summary>
	private float hitPower;
	
	public int cameraposnumber;
	
	public AudioClip stickHit;
	
	private Matrix4x4 matrixBackup;
	 
	/// <summary>
	/// Orbit yaw (x) and pitch (y) in degrees, applied by Reorient.
	/// </summary>
	private float startX;
 	private float startY;
	private float x;
	private float y;
	private Quaternion rotation;
	
	private float width;
	private float height;
	
	public GameControl gamecontrol;
	public bool playerFirstShot;
	public SenderReceiver senderreceiver;
	private bool firstTime = true;
	
	public Transform leftArrow;
	public Transform ArrowRight;
	public Transform ArrowLeft;
	private float length;
	
	/// <summary>
	/// PlayerPrefs "Network"; zero means a local game, any other value a networked one.
	/// </summary>
	private int network;
	
	private Vector3 startPosition;
	private Vector3 linedirection;
	private Vector3 afterhitPosition;
	
	public Transform line;
	public Transform line2;
	public Transform mainLine;
	
	public GameObject horizontalHand;
	public GameObject TopToDownAn;
	public bool horizontalTute;
	
	
	/// <summary>
	/// Screen size relative to a 768 by 576 reference, used to scale the top-view button.
	/// </summary>
	private float widthFactor;
	private float heightFactor;
	
	public Transform mainStickParent;
	/// <summary>
	/// Planes rescaled on the x axis whenever the view switches between user and top camera.
	/// </summary>
	public Transform midPlane;
	public Transform leftPlane;
	public Transform rightPlane;
	
	public LineRenderer mainLineRenderer;
	public LineRenderer secondLineRenderer;
	public Color[] _arrowColors;
	public ArrowColorManager _arrowColorManager;
	/// <summary>
	/// Whether guide lines may be drawn; cleared in Awake when GuideLines is 0 or 1.
	/// </summary>
	public bool mbShowLines = true;
	
	/// <summary>
	/// Offsets added to every widget rectangle; OnGUI resets them to zero each call.
	/// </summary>
	public float somevalueX;
	public float somevalueY;
	
	public Rect stickRegionRect;
	public GUIStyle style;
	
	int     miSelectedBallIndex = 0;
	Color   mcArrowColor;
	
	// Use this for initialization
	public virtual void Awake () {
	// Awake finds scene objects, applies the guide-line and network settings and sizes the spin
	// widget for the current screen.
	startPoint = this.gameObject.transform.FindChild("StartPoint");
	endPoint = this.gameObject.transform.FindChild("EndPoint");
	
	network = PlayerPrefs.GetInt("Network");
	
	// Both 0 and 1 hide the guide visuals; networked games turn the renderers back on below, but
	// mbShowLines stays false, so the line renderers are switched off again once prediction runs.
	if(PlayerPrefs.GetInt("GuideLines") == 1 || PlayerPrefs.GetInt("GuideLines") == 0)
	{
		line.GetComponent<Renderer>().enabled = false;
		line2.GetComponent<Renderer>().enabled = false;
		mainLine.GetComponent<Renderer>().enabled = false;
		testBall.GetComponent<Renderer>().enabled = false;
		mainLineRenderer.enabled = false;
		secondLineRenderer.enabled = false;
		mbShowLines = false;
	}
	
	if(network != 0)
	{
	line.GetComponent<Renderer>().enabled = true;
	line2.GetComponent<Renderer>().enabled = true;
	mainLine.GetComponent<Renderer>().enabled = true;
	testBall.GetComponent<Renderer>().enabled = true;
	mainLineRenderer.enabled = true;
	secondLineRenderer.enabled = true;
	}
	
	width = Screen.width;
	height = Screen.height;
	
	widthFactor = Screen.width/768f;
	heightFactor = Screen.height/576f;
	
	stickParent = GameObject.Find("Stick_pivotcenter");
	stick = GameObject.Find("User_stick");
	whiteBall = GameObject.Find("whiteball");
	userCamera = GameObject.Find("userCamera");
	topCamera = GameObject.Find("topCamera");
	hiddenPoint = GameObject.Find("hiddenpoint");	
	
	controlflag = true;
	
	// Scales the widget from a 754 by 566 reference. whiteTxpos uses the old width of 100, so on a
	// 754 wide screen x is 654 and the 100 px circle ends at the right edge; y is 445 on a 566
	// high screen.
	whiteTypos = 445 * height/566;
	whiteTxpos = (754 - whiteTwidth )* (width/754);
	whiteTwidth = 100 * width/754;
	redTwidth = 20 * width/754;
	
	// The red dot starts centred in the white circle.
	centerPoint = new Vector2(whiteTxpos + whiteTwidth * 0.5f, whiteTypos + whiteTwidth * 0.5f);	
	redPoint = new Vector2(centerPoint.x - redTwidth *0.5f, centerPoint.y - redTwidth *0.5f);	
	
	// Fixed over any Inspector values.
	cameraTargetpos = new Vector3[] {	
										 new Vector3(-3, 27, -35),
										 new Vector3(25, 27, 0),
										 new Vector3(-3, 27, 30),
										 new Vector3(-30, 27, -3)
									    };
	
	cameraTargetangle = new Vector3[] {
										new Vector3(45, 0, 0),
										new Vector3(45, 270, 0),
										new Vector3(45, 180, 0),
										new Vector3(45, 90, 0)
									    };
	
	matrixBackup = GUI.matrix;
	
	// Hidden even when guide lines are on; only its position and facing are updated later.
	line.GetComponent<Renderer>().enabled = false;
	}
	
	/// <summary>
	/// Draws the spin widget and, while spin mode is active, moves the red dot and the stick with
	/// the pointer, and lifts the stick and camera when something sits behind the stick.
	/// </summary>
	public virtual void  OnGUI (){
	
		somevalueX = 0;
		somevalueY = 0;
		
		width = Screen.width;
		height = Screen.height;
		
		// Drawn at the bottom-left in GUI space; Update tests the same spot as Rect(0,0,...)
		// because Input.mousePosition has its origin at the bottom-left.
		if(displaySpinflag)
		{
			if(!controlflag || activateTopCamera)
				GUI.Button( new Rect(  0 , height-50*heightFactor ,50*widthFactor , 50*heightFactor ) , string.Empty , style);
			else
				GUI.Button( new Rect(  0 , height-50*heightFactor  , 50*widthFactor , 50*heightFactor ) , string.Empty , style);
		}
		
		centerPoint = new Vector2(whiteTxpos + whiteTwidth * 0.5f, whiteTypos + whiteTwidth * 0.5f);
		
		if(displaySpinflag)
		{
			GUI.DrawTexture(new Rect(whiteTxpos + somevalueX  , whiteTypos +somevalueY , whiteTwidth  , whiteTwidth) , whiteTexture);
			
			if(!stickSpinflag)
				GUI.DrawTexture(new Rect(redPoint.x + somevalueX , redPoint.y + somevalueY , redTwidth , redTwidth) , redTexture);
			else
			{
			
				// Mouse y is flipped into GUI space; the dot only follows inside a circle of
				// radius (whiteTwidth - redTwidth)/2, so it stays within the white circle, 40 px
				// on a 754 wide screen.
				if ((centerPoint-new Vector2(Input.mousePosition.x,height-Input.mousePosition.y)).magnitude < whiteTwidth*0.5f-redTwidth*0.5f)
				{
					if (Input.GetMouseButton(0))
					{
						Vector2 offset = new Vector2(Input.mousePosition.x-centerPoint.x, height-Input.mousePosition.y - centerPoint.y);
						float angle = 0;
						// Vector2.Angle is unsigned, so the cross product's z sets the sign: for
						// offset (0,30), below centre in GUI space, z is -30 and the angle becomes
						// -90, moving the stick down.
						angle = Vector2.Angle(offset,Vector2.right);
						if (Vector3.Cross(new Vector3(offset.x,offset.y,0),Vector3.right).z < 0) angle *= -1;
						
						
						if (stickParent.transform.eulerAngles.x < 25)
						{
							redPoint = new Vector2(Input.mousePosition.x-redTwidth*0.5f, height - Input.mousePosition.y - redTwidth*0.5f);
							// The stick moves in its parent's local x/y by offset/15000, so a 40
							// px offset shifts it about 0.0027 units.
							stick.transform.localPosition = new Vector3(Mathf.Cos(Mathf.Deg2Rad * angle), Mathf.Sin(Mathf.Deg2Rad * angle), 0).normalized * (offset.magnitude/15000);
						}
						else
						{
							// When the stick pivot is pitched 25 degrees or more, the dot may only
							// move above the centre, keeping the stick from going lower.
							if (height-Input.mousePosition.y < centerPoint.y-redTwidth*0.5f)
							{
								redPoint = new Vector2(Input.mousePosition.x-redTwidth*0.5f, height - Input.mousePosition.y - redTwidth*0.5f);
								stick.transform.localPosition =  new Vector3(Mathf.Cos(Mathf.Deg2Rad * angle), Mathf.Sin(Mathf.Deg2Rad * angle), 0).normalized * (offset.magnitude/15000);
							}
						}
					}
				}
				
				// If anything on the mask lies within 18 units behind the stick, the stick tilts
				// up 3 degrees a second up to 10 local degrees, and the camera pitches up while it
				// is less than 10 degrees above the stick.
				RaycastHit hit = new RaycastHit();
				Vector3 stickWorldRayPosition = stick.transform.position;
				if (Physics.Raycast(stickWorldRayPosition, -stick.transform.forward,  out hit , 18 , ignoreLayer))
				{
					if (stick.transform.localEulerAngles.x < 10)
						stick.transform.RotateAround(stick.transform.position , stick.transform.right , 3 * Time.deltaTime);
					if (userCamera.transform.eulerAngles.x - stick.transform.eulerAngles.x < 10)
					{
						userCamera.transform.eulerAngles = new Vector3 (userCamera.transform.eulerAngles.x+3*Time.deltaTime , userCamera.transform.eulerAngles.y  , 0);
						
					}
					// Keeps the camera 20 units behind the ball along its new angle, as Reorient
					// does.
					userCamera.transform.position = Quaternion.Euler(userCamera.transform.eulerAngles.x , userCamera.transform.eulerAngles.y  , 0) *  new Vector3(0 , 0 , -20) + whiteBall.transform.position;
					
				} 
				
				// With nothing behind the pivot's direction, the stick's extra tilt is dropped
				// again.
				if (!Physics.Raycast(stickWorldRayPosition, -stickParent.transform.forward , out hit , 18 , ignoreLayer))
				{
					stick.transform.localEulerAngles = new Vector3(0,stick.transform.localEulerAngles.y,stick.transform.localEulerAngles.z);
				}
				
				GUI.DrawTexture(new Rect(redPoint.x + somevalueX, redPoint.y + somevalueY , redTwidth , redTwidth) , redTexture);
			}
		}
		else
		{
			// With the widget hidden, the dot recentres and any spin offset on the stick is
			// removed.
			redPoint = new Vector2(centerPoint.x - redTwidth * 0.5f, centerPoint.y - redTwidth * 0.5f);
			stick.transform.localPosition = Vector3.zero;
		}
	}
	
	// Update is called once per frame
	public virtual void  Update (){
	
	// Update handles the view toggle first, then presses and drags, then the release that fires
	// the shot, and finally, while control remains, the shot prediction.
	Rect buttonRect = new Rect();
	RaycastHit hit = new RaycastHit();
	
	// Screen-space rectangle matching the button drawn by OnGUI; it stays empty unless the widget
	// is showing, so it then contains no point.
	if(controlflag && displaySpinflag){
		buttonRect =  new Rect(0,0,50*widthFactor,50*heightFactor);
		if(!activateTopCamera){
			if(Input.GetMouseButtonUp(0) && buttonRect.Contains(Input.mousePosition))
			{
				// Returning here keeps the same mouse release from reaching the shot code below.
				activateTopCamera = true;
				userCamera.GetComponent<Camera>().enabled = false;
				topCamera.GetComponent<Camera>().enabled = true;
				
				midPlane.transform.localScale = new Vector3(0.007f,midPlane.transform.localScale.y,midPlane.transform.localScale.z);
				leftPlane.transform.localScale = new Vector3(0.01f,leftPlane.transform.localScale.y,leftPlane.transform.localScale.z);
				rightPlane.transform.localScale = new Vector3(0.01f,rightPlane.transform.localScale.y,rightPlane.transform.localScale.z);
				return;
			}
		}
		else if(Input.GetMouseButtonUp(0) && buttonRect.Contains(Input.mousePosition)){
				activateTopCamera = false;
				userCamera.GetComponent<Camera>().enabled = true;
				topCamera.GetComponent<Camera>().enabled = false;
				
				midPlane.transform.localScale = new Vector3(0.002f,midPlane.transform.localScale.y,midPlane.transform.localScale.z);
				leftPlane.transform.localScale = new Vector3(0.014f,leftPlane.transform.localScale.y,leftPlane.transform.localScale.z);
				rightPlane.transform.localScale = new Vector3(0.014f,rightPlane.transform.localScale.y,rightPlane.transform.localScale.z);
				return;
		}
	}
	
	if(controlflag && (userCamera.GetComponent<Camera>().enabled ==true || topCamera.GetComponent<Camera>().enabled ==true))
	{
		
		if(!activateTopCamera)
		ray = userCamera.GetComponent<Camera>().ScreenPointToRay (Input.mousePosition);
		else
		ray = topCamera.GetComponent<Camera>().ScreenPointToRay (Input.mousePosition);
	
		// The widget shows whenever aiming is allowed and a camera is live; otherwise the else at
		// the end hides it.
		displaySpinflag = true;
	
	
	// On iPhone a press counts only with exactly one touch.
	if(Input.GetMouseButtonDown(0) && (Application.platform != RuntimePlatform.IPhonePlayer || Input.touchCount==1))
	{
		if (Physics.Raycast(ray , out hit , Mathf.Infinity , ignoreLayer))
    		Debug.Log("Hit Object : " + hit.collider.name);
		else
			Debug.Log("NO Object");
     	
     	// A press on a layer 11 collider not tagged SidePlane wins over the spin widget; a press
     	// elsewhere inside the widget enables spin; any other press cancels both modes and
     	// recentres the spin.
     	if(Physics.Raycast(ray , out hit , Mathf.Infinity , ignoreLayer) && hit.collider.gameObject.layer == 11 && hit.collider.tag != "SidePlane")
		{
			stickMoveflag = true;
			storedhitPosition = hit.point;
			
			// Shown once, in local games only, the first time the stick is grabbed.
			if(PlayerPrefs.GetInt("TopToDownAn") == 0 && PlayerPrefs.GetInt("Network") == 0)
			{
				DestroyTut("RightToLeftHand(Clone)");
				Instantiate(TopToDownAn , Vector3.zero , Quaternion.identity);
				PlayerPrefs.SetInt("TopToDownAn" , 1);
				PlayerPrefs.SetString("Tout" , "Tutorial_Off");
			}
		}
     	else if(Vector2.Distance(new Vector2(Input.mousePosition.x, height-Input.mousePosition.y),centerPoint) < whiteTwidth*0.5f)
		{
			stickSpinflag = true;
		}
		else
		{
			stickMoveflag = false;
			stickSpinflag = false;
			redPoint = new Vector2(centerPoint.x - redTwidth*0.5f, centerPoint.y - redTwidth*0.5f);
			stick.transform.localPosition = Vector3.zero;
		}
	}
	else if(!buttonRect.Contains(Input.mousePosition) && Input.GetMouseButton(0))
	{
	// || binds looser than &&, so off iPhone any held button passes; on iPhone the first touch
	// must be moving and be the only one.
	if(Application.platform != RuntimePlatform.IPhonePlayer || Input.GetTouch(0).phase == TouchPhase.Moved && Input.touchCount==1){
		
		float y_axis;
		// Mouse deltas are halved on screens wider than 1024 px.
		if(width > 1024)
			y_axis = Input.GetAxis("Mouse Y")*0.5f;
		else
			y_axis = Input.GetAxis("Mouse Y");
			
		float x_axis;
		if(width > 1024)
			x_axis = Input.GetAxis("Mouse X")*0.5f;
		else
			x_axis = Input.GetAxis("Mouse X");
			
			if(stickMoveflag)
			{
				
    			// Refreshes hit with the pointer's current point for the top-view drag.
    			Physics.Raycast(ray, out hit, Mathf.Infinity,ignoreLayer);
				
				if(!activateTopCamera)
				{
					// Dragging down pulls the stick back by 0.01 per axis unit, so y_axis -2 adds
					// 0.02; dragging up pushes it forward five times faster without lowering
					// hitPower.
					if(y_axis < 0)
					{
						stickShiftdistance += Mathf.Abs(0.01f * y_axis);
						stickShiftdistance = Mathf.Clamp(stickShiftdistance , 0 , 0.15f);
						stick.transform.localPosition = new Vector3 (stick.transform.localPosition.x,stick.transform.localPosition.y , -stickShiftdistance);
						hitPower = stickShiftdistance;
					}
					else if(y_axis > 0)
					{
						stickShiftdistance -= 0.05f * y_axis;
						stickShiftdistance = Mathf.Clamp(stickShiftdistance , 0 , 0.15f);
						stick.transform.localPosition = new Vector3 (stick.transform.localPosition.x,stick.transform.localPosition.y , -stickShiftdistance);
					}
					else
					{
						// With no vertical movement hitPower decays by 0.01 a second, but never
						// below the current pull distance.
						if(y_axis == 0)
						{
						hitPower -= 0.01f * Time.deltaTime;
						hitPower = Mathf.Clamp(hitPower , stickShiftdistance , 0.15f);
						}
					}
				}
				else
				{
					// In top view the stick follows the drag from the press point: dragging within
					// 60 degrees of opposite the stick's forward pulls it back by 0.03 per unit,
					// so 4 units gives 0.12; drags between 60 and 120 degrees change nothing.
					if(hit.collider == null || hit.collider.tag !="SidePlane"){
					
						Vector3 direction =  -(hit.point - storedhitPosition);
						float dragLength = direction.magnitude;
						
						if(Vector3.Angle(direction ,  stick.transform.forward) < 60)
						{
							stickShiftdistance = 0.03f * dragLength;
							
							stickShiftdistance = Mathf.Clamp(stickShiftdistance , 0 , 0.15f);
							stick.transform.localPosition = new Vector3 (stick.transform.localPosition.x,stick.transform.localPosition.y , -stickShiftdistance);
							hitPower = stickShiftdistance;
						}
						else if(Vector3.Angle(direction ,  stick.transform.forward) > 120)
						{
							// A forward drag gives a negative value that the clamp turns into
							// zero.
							stickShiftdistance = -0.03f * dragLength;
							
							stickShiftdistance = Mathf.Clamp(stickShiftdistance , 0 , 0.15f);
							stick.transform.localPosition = new Vector3 (stick.transform.localPosition.x,stick.transform.localPosition.y , -stickShiftdistance);
							hitPower = stickShiftdistance;
						}
					}
					else
					{
						// Reaching a SidePlane cancels the pull and resets the stick.
						stickMoveflag = false;
						stick.transform.localEulerAngles = new Vector3(0,stick.transform.localEulerAngles.y,stick.transform.localEulerAngles.z);
						stick.transform.localPosition = new Vector3(stick.transform.localPosition.x,stick.transform.localPosition.y,0);
	
						stickShiftdistance = 0;
						hitPower = 0;
					}
					
					
				}
				
			}
			else if(!stickSpinflag)
			{
			Vector3 angles = userCamera.transform.eulerAngles;
			x = angles.y;
            y = angles.x;
             
			if(!activateTopCamera)
			{
             x += x_axis * xSpeed * 0.02f;
             // Pitch is kept between 0 and 85, and at least 5 degrees above the stick; with the
             // stick at 12 degrees the camera cannot go below 17.
             y = Mathf.Clamp(y - y_axis * ySpeed * 0.02f, 0, 85);
			
			if(y < stickParent.transform.eulerAngles.x + 5)
				y = stickParent.transform.eulerAngles.x + 5;
			}
			else
			{
					// In top view the yaw comes from the pointer's screen direction from
					// hiddenPoint, ignored within 30 px: straight right gives 180, straight up
					// gives 90.
					Vector3 target2DPosition = topCamera.GetComponent<Camera>().WorldToScreenPoint(hiddenPoint.transform.position);
					Vector3 direction = (Input.mousePosition) - (target2DPosition);
					
					if(direction.magnitude > 30)
							if(direction.y > 0)
							x = 180 - Vector2.Angle(new Vector2(direction.x,direction.y), Vector2.right);
							else
							x = 180 + Vector2.Angle(new Vector2(direction.x,direction.y), Vector2.right);
			}
			
            Reorient();
			}
	}
	}
	
	if(Input.GetMouseButtonUp(0))
	{
		// A release only shoots if the stick was pulled; a pull of 0.01 or less, say 0.008, is
		// cancelled and the stick reset.
		if(stickMoveflag && stick.transform.localPosition.z != 0)
		{
			if(stick.transform.localPosition.z >= -0.01f)
			{
			stick.transform.localEulerAngles = new Vector3(0,stick.transform.localEulerAngles.y,stick.transform.localEulerAngles.z);
			stick.transform.localPosition = new Vector3(stick.transform.localPosition.x,stick.transform.localPosition.y,0);
			stickShiftdistance = 0;
			hitPower = 0;
			return;
			}
			
			controlflag = false;
			
			// Flattened camera forward measured from world +Z, negative when turned toward -X;
			// facing +X gives +90, so cameraposnumber is 3, and facing -X gives 1.
			Vector3 cameraForwardVectors = userCamera.transform.forward;
			cameraForwardVectors.y = 0;
			
			float directionAngle = 0;
			directionAngle = Vector3.Angle(cameraForwardVectors, Vector3.forward);
			if(Vector3.Cross(Vector3.forward , cameraForwardVectors).y < 0)
				directionAngle = -directionAngle;
			
			if(directionAngle > -45 && directionAngle <= 45)
				cameraposnumber = 0;
			
			else if(directionAngle > -135 && directionAngle <= -45)
				cameraposnumber = 1;
			
			else if(directionAngle < -135 || directionAngle >= 135)
				cameraposnumber = 2;
			
			else if(directionAngle > 45 && directionAngle <= 135)
				cameraposnumber = 3;
				
			
			currentRotation.eulerAngles = userCamera.transform.eulerAngles;
			
			// The cue ball becomes a normal physics body so the force below moves it.
			whiteBall.GetComponent<Rigidbody>().useGravity = true;
			
			whiteBall.GetComponent<Rigidbody>().isKinematic = false;
			
			float hitPowerFactor = 0;
			
			// A zero or negative power still produces a small shot of 0.05.
			if(hitPower <= 0)
			hitPower = 0.05f;
			
			DestroyTut("TopToDown(Clone)");
			DestroyTut("DragStickMessage(Clone)");
			DestroyTut("ReleaseFinger(Clone)");
			
			// When the predicted cushion contact is under 1 unit away the force uses 600 instead
			// of 1500; local, not a break, hitPower 0.1 and StickPower 1 give 10*0.1*600 = 600
			// rather than 7*0.1*1500 = 1050.
			if(beforeHitwballdistance < 1 && boundryHitflag == true)
			{
			
			if(network == 0)
			{
				if(gamecontrol.breakshot == true)
					hitPowerFactor = 8;
				else
					hitPowerFactor = 10;
			}
			else
					hitPowerFactor = 6;
				
			whiteBall.GetComponent<Rigidbody>().AddForce(hitPowerFactor * hitPower*PlayerPrefs.GetFloat("StickPower") * 600 * hiddenPoint.transform.forward);
			// The stick assembly is moved off the table for the rest of the shot.
			mainStickParent.transform.position = new Vector3(-100,-100,-100);
			
			powerFactor = hitPowerFactor*hitPower*600;
			
			if(network == 0)
			control.enabled = false;
				
			// Networked games reset the collision count; local games close the unpause panel.
			if(PlayerPrefs.GetInt("Network") != 0)
				senderreceiver.collisionTimes = 0;
			else
				gamecontrol.RemoveUnpausePanel();


			AudioSource.PlayClipAtPoint(stickHit , userCamera.transform.position , PlayerPrefs.GetFloat("gameSound"));
			
			}
			else
			{
			
			if(network == 0)
			{
				if(gamecontrol.breakshot == true)
					hitPowerFactor = 8;
				else
					hitPowerFactor = 7;
			}
			else
					hitPowerFactor = 6;
			
			whiteBall.GetComponent<Rigidbody>().AddForce(hitPowerFactor * hitPower*PlayerPrefs.GetFloat("StickPower") * 1500 * hiddenPoint.transform.forward);
			mainStickParent.transform.position = new Vector3(-100,-100,-100);
			
			powerFactor = hitPowerFactor*hitPower*1500;
			
			if(network == 0)
			control.enabled = false;
				
			if(PlayerPrefs.GetInt("Network") != 0)
				senderreceiver.collisionTimes = 0;
			else
				gamecontrol.RemoveUnpausePanel();

			AudioSource.PlayClipAtPoint(stickHit , userCamera.transform.position , PlayerPrefs.GetFloat("gameSound"));
			
			}
			
			
			// Guides are parked away from the table until prediction runs again.
			testBall.transform.position = new Vector3(100,100,100);				
			line.position =new Vector3(100,100,100);
			line2.position =new Vector3(100,100,100);
			mainLine.position =new Vector3(100,100,100);
			mainLine.localScale = new Vector3 (mainLine.localScale.x , mainLine.localScale.y , 1);
			mainLine.eulerAngles = new Vector3 (0,0,0);
			
			mainLineRenderer.enabled = false;
			secondLineRenderer.enabled = false;
			
				// Spin comes from where the stick meets the ball: r is the contact point relative
				// to the ball centre, so a centred stick gives r along the stick and no spin,
				// while a lowered stick on a +Z shot gives rotation about -X, against the roll.
				Physics.Raycast(stick.transform.position, stick.transform.forward, out hit);
				Vector3 r= hit.point - whiteBall.transform.position;
				
				Vector3 angularVelocity = Vector3.Cross (r , 100 * stick.transform.TransformDirection(Vector3.forward));
				
				whiteBall.GetComponent<Rigidbody>().angularVelocity = angularVelocity;
			
			// Packed as aim direction x,y,z, angular velocity x,y,z and powerFactor, in that
			// order.
			float[] force = new float[] {hiddenPoint.transform.forward.x , hiddenPoint.transform.forward.y , hiddenPoint.transform.forward.z , angularVelocity.x , angularVelocity.y , angularVelocity.z , powerFactor};
			if(PlayerPrefs.GetInt("Network") != 0)
				senderreceiver.SendVelocityAngularVelocity(force);
			
			// Hidden until LateUpdate shows it again while control is on.
			GameObject.Find("/Stick_pivotcenter/User_stick/stick").GetComponent<Renderer>().enabled = false;
			
			control.ballhitflag = true;
			
			stickSpinflag = false;
			
			stickMoveflag = false;
			
			if(PlayerPrefs.GetInt("Network") == 0)
				gamecontrol.counting = true;
			
			if(!playerFirstShot)
				playerFirstShot = true;
		}
	}
		
		// While aiming, the cue ball's path along the aim is predicted every frame.
		if(controlflag)
		{
		RaycastHit boundaryHit = new RaycastHit();					
		
		// If the aim ray hits a board and the ball is within 0.7 of it along that board's normal,
		// no prediction is shown and the marker sits on the cue ball.
		if(Physics.Raycast (whiteBall.transform.position , hiddenPoint.transform.forward ,out boundaryHit , Mathf.Infinity , ignoreLayer) && boundaryHit.collider.tag == "board" && Physics.Raycast (whiteBall.transform.position ,- boundaryHit.normal,out boundaryHit , Mathf.Infinity , ignoreLayer) && boundaryHit.distance <= 0.7f)
		{
					line2.position =new Vector3(100,100,100);
					line.position = new Vector3(100,100,100);
					mainLine.position =new Vector3(100,100,100);
				
					mainLineRenderer.enabled = false;
					secondLineRenderer.enabled = false;
					
					testBall.transform.position = whiteBall.transform.position;
					return;
		}
		
		RaycastHit targetBallHit = new RaycastHit();
		// A sphere of radius 0.498, just under half a unit, finds the first ball or other collider
		// the cue ball would touch.
		if(Physics.SphereCast (whiteBall.transform.position , 0.498f,hiddenPoint.transform.forward ,out targetBallHit , Mathf.Infinity, ignoreLayer))
					{
					
					float theta = 0;
					
					targetObject = targetBallHit.collider.gameObject;
					
					if(targetBallHit.collider.tag == "ball" || targetBallHit.collider.tag == "AIBall" || targetBallHit.collider.tag == "8Ball")
					{
						
						ballHitflag = true;
						boundryHitflag = false;
						
						Vector3 directionToTargetBall;
						
						Vector3 cameraDirection;
						cameraDirection = hiddenPoint.transform.forward;
						directionToTargetBall = targetBallHit.transform.position - whiteBall.transform.position;
						
						// Angle in radians between the aim and the line to the target's centre.
						theta = Mathf.Deg2Rad*Vector3.Angle(directionToTargetBall, cameraDirection); 
				
				// Moves the cue ball along the aim until the centres are 1 unit apart: d
				// cos(theta) - sqrt(1 - (d sin(theta))^2); a straight shot with d = 3 stops 2
				// units ahead.
				beforeHitwballpos = whiteBall.transform.position + (directionToTargetBall.magnitude * Mathf.Cos(theta) - Mathf.Sqrt(1-directionToTargetBall.magnitude*Mathf.Sin(theta) * (directionToTargetBall.magnitude * Mathf.Sin(theta)))) * hiddenPoint.transform.forward;
				
				// The object ball leaves along the line of centres at contact.
				afterHitballdirection = (targetBallHit.transform.position - beforeHitwballpos).normalized;
				
				// Crossing with up gives a horizontal perpendicular to the line of centres; the
				// branches below keep the one within 90 degrees of the aim.
				afterHitwballdirection = Vector3.Cross((targetBallHit.transform.position - beforeHitwballpos) , Vector3.up);
				
				targetHitangle = Vector3.Angle(hiddenPoint.transform.forward , afterHitwballdirection);
				
				// At exactly 90 degrees the shot is full on. The first perpendicular is kept, so
				// the cue ball stops (cos 90 = 0) and the object ball takes the whole speed.
				if(targetHitangle <= 90)
					afterHitwballdirection = Vector3.Cross((targetBallHit.transform.position - beforeHitwballpos) , Vector3.up);
				else if(targetHitangle > 90)
					afterHitwballdirection = -Vector3.Cross((targetBallHit.transform.position - beforeHitwballpos) , Vector3.up);
				else 
					afterHitwballdirection = -hiddenPoint.transform.forward;
				
				// Now at most 90 degrees; FixedUpdate gives the cue ball cos and the object ball
				// sin of it, so a 30 degree cut, 60 here, sends 0.5 and 0.87 of the speed.
				targetHitangle = Vector3.Angle(hiddenPoint.transform.forward , afterHitwballdirection);
				
				targetHitangle = Mathf.Deg2Rad*targetHitangle;
				
						testBall.transform.position = beforeHitwballpos;
						
						startPosition = beforeHitwballpos;
						linedirection = afterHitwballdirection;
						
						line.position =  testBall.transform.position;
				    
						line.LookAt(line.position + afterHitwballdirection*2);
						
						// The second line runs 4 units from the object ball along its exit, tinted
						// by that ball; the main line runs from the cue ball to its contact
						// position.
						if(mbShowLines)
						{
						secondLineRenderer.enabled = true;
						
						secondLineRenderer.SetPosition( 0 , targetObject.transform.position);
						secondLineRenderer.SetPosition( 1 , targetObject.transform.position + 4*afterHitballdirection.normalized);
				
						SetArrowColor(targetObject);
						
						mainLineRenderer.enabled = true;
						
						mainLineRenderer.SetPosition( 0 , whiteBall.transform.position);				
						mainLineRenderer.SetPosition( 1 , testBall.transform.position);
						}
						else
						{
						secondLineRenderer.enabled = false;
						mainLineRenderer.enabled = false;
						}
					}
					else
					{
						// For a cushion the contact position is half a unit out from the hit point
						// along the normal, and the cue ball leaves along the aim reflected in
						// that normal.
						boundryHitflag = true;
						ballHitflag = false;
						theta = Vector3.Angle(-targetBallHit.normal , hiddenPoint.transform.forward);
						beforeHitwballpos = targetBallHit.point + 0.5f * targetBallHit.normal;
						beforeHitwballdistance = Vector3.Distance(whiteBall.transform.position , beforeHitwballpos);
						afterHitwballdirection = Vector3.Reflect(hiddenPoint.transform.forward , targetBallHit.normal).normalized;
						boundryHitnormal = -targetBallHit.normal.normalized;
						
						testBall.transform.position =beforeHitwballpos;
						
						line.position =  testBall.transform.position;
				    
						line.LookAt(line.position + afterHitwballdirection*2);
						
						startPosition = beforeHitwballpos;
						linedirection = afterHitwballdirection;
						
						if(mbShowLines)
						{
						
						secondLineRenderer.enabled = false;
						mainLineRenderer.enabled = true;
				
						mainLineRenderer.SetPosition( 0 , whiteBall.transform.position);				
						mainLineRenderer.SetPosition( 1 , testBall.transform.position);
						}
						else
						{
						secondLineRenderer.enabled = false;
						mainLineRenderer.enabled = false;
						}
					}
				}
			}
	}
    	else
		displaySpinflag = false;
	}
	
	/// <summary>
	/// After a shot, watches the cue ball against the stored contact point; distance turns negative
	/// once the point lies more than 90 degrees off the aim, meaning the ball has passed it.
	/// </summary>
	public virtual void  FixedUpdate (){
	
	if(controlflag == false)
	{
		Vector3 cueSpin = new Vector3 (0,0,0);
		float distance = 0;
		
		if(boundryHitflag == true)
		{
			distance = Vector3.Distance(whiteBall.transform.position , beforeHitwballpos);
		
			if(Vector3.Angle(hiddenPoint.transform.forward , beforeHitwballpos - whiteBall.transform.position) > 90)
				distance = -distance;
			
			// Within 0.05 of the cushion point, or past it, the cue ball keeps its speed but takes
			// the reflected direction and loses its spin.
			if(distance < 0.05f)
			{
					boundryHitflag = false;
					wballVelocity = whiteBall.GetComponent<Rigidbody>().velocity;
					cueSpin = whiteBall.GetComponent<Rigidbody>().angularVelocity;
			
					whiteBall.GetComponent<Rigidbody>().velocity = wballVelocity.magnitude*afterHitwballdirection;
			
					whiteBall.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			}
		
		}
		if(ballHitflag == true)
		{
			distance = Vector3.Distance(whiteBall.transform.position , beforeHitwballpos);
		
			if(Vector3.Angle(hiddenPoint.transform.forward , beforeHitwballpos - whiteBall.transform.position) > 90)
				distance = -distance;
			
			// At or past the ball contact point the cue ball's current speed is split between the
			// two balls by the stored angle.
			if(distance <= 0)
			{
					ballHitflag = false;
					
					wballVelocity = whiteBall.GetComponent<Rigidbody>().velocity;
					
					cueSpin = whiteBall.GetComponent<Rigidbody>().angularVelocity;
			
					targetObject.GetComponent<Rigidbody>().velocity = wballVelocity.magnitude * Mathf.Sin(targetHitangle) * afterHitballdirection;
					whiteBall.GetComponent<Rigidbody>().velocity = wballVelocity.magnitude * Mathf.Cos(targetHitangle) * afterHitwballdirection;
			
				
					string ballTag = null;
					
					// A contact counts as legal when the target's tag is "ball", or "8Ball" once
					// the score is 7; with the score at 7 only the eight ball counts.
					if(network == 0)
					{
					if(gamecontrol.playerpoints != 7)
						ballTag = "ball";
					else
						ballTag = "8Ball";
						
					
					if(targetObject.tag ==  ballTag)
					{
						gamecontrol.playertrueCollision = true;
						gamecontrol.anyBallTouched = true;
					}
					}
					else
					{
					if(senderreceiver.multiPlayerControl.myScore != 7)
						ballTag = "ball";
					else
						ballTag = "8Ball";
					
					if(targetObject.tag ==  ballTag)
					{
						senderreceiver.trueballCollision = true;
						senderreceiver.anyBallCollision = true;
					}
					}
			}
		}
		}
	}
		 
	
	 /// <summary>
	 /// While aiming, keeps hiddenPoint and, unless the stick is being pulled, the stick pivot 0.6
	 /// units behind the cue ball, and pitches the pivot to clear what lies behind.
	 /// </summary>
	 public virtual void  LateUpdate (){
	 if(controlflag)
	 {
	
    	hiddenPoint.transform.eulerAngles = new Vector3(hiddenPoint.transform.eulerAngles.x , stickParent.transform.eulerAngles.y , hiddenPoint.transform.eulerAngles.z);
		hiddenPoint.transform.position = whiteBall.transform.position - 0.6f*hiddenPoint.transform.forward;
    	
    	RaycastHit stickHit = new RaycastHit();
		
		if(!stickMoveflag)
		{
			stickParent.transform.position = whiteBall.transform.position - 0.6f*stickParent.transform.forward;
			
			float target_pitch = 0;
			
			// Pitch is atan(0.25/d) for a board or hole and atan(0.6/d) for a ball: a cushion 1
			// unit behind gives 14 degrees, a ball 2 units away 16.7; other colliders give 0, as
			// does nothing within 25 units.
			if(Physics.Raycast(whiteBall.transform.position , -hiddenPoint.transform.forward ,out stickHit ,  25, ignoreLayer))
			{
				if(stickHit.collider.tag == "board" || stickHit.collider.tag == "Hole" )
					target_pitch = Mathf.Rad2Deg*Mathf.Atan(0.25f/(stickHit.point - whiteBall.transform.position).magnitude);
				else if(stickHit.collider.tag == "ball" || stickHit.collider.tag == "AIBall" || stickHit.collider.tag == "8Ball")
					target_pitch = Mathf.Rad2Deg*Mathf.Atan(0.6f/(stickHit.transform.position - whiteBall.transform.position).magnitude);
				
				// LerpAngle clamps t to 1, so this gives target_pitch directly, taking the
				// shortest way around 360.
				float target_angle = Mathf.LerpAngle(stickParent.transform.eulerAngles.x , target_pitch , 2);
				stickParent.transform.eulerAngles = new Vector3 (target_angle  , stickParent.transform.eulerAngles.y , stickParent.transform.eulerAngles.z);
		
			}
			else
				stickParent.transform.eulerAngles = new Vector3 (0  ,stickParent.transform.eulerAngles.y , stickParent.transform.eulerAngles.z);
		}
		// Shows the stick again each frame while aiming, undoing the hide done at the shot.
		GameObject.Find("/Stick_pivotcenter/User_stick/stick").GetComponent<Renderer>().enabled = true;
		}
		
		// Spawned once, in local games only.
		if(PlayerPrefs.GetInt("HrtuteShow")==0 && PlayerPrefs.GetInt("Network") == 0)
		{
			PlayerPrefs.SetInt("HrtuteShow",1);
			Instantiate(horizontalHand , Vector3.zero , Quaternion.identity);
		}
	}


	
	/// <summary>
	/// Builds the camera rotation from pitch y and yaw x, puts the camera 20 units behind the ball,
	/// clears the stick's own pitch and yaw, and turns the pivot to the same yaw while keeping its
	/// pitch.
	/// </summary>
	public virtual void  Reorient (){
    	rotation = Quaternion.Euler(y, x, 0);
    	userCamera.transform.rotation = rotation;
    	userCamera.transform.position = rotation * new Vector3(0 , 0 , -20) + whiteBall.transform.position;
    	stick.transform.localEulerAngles = new Vector3(0, stick.transform.localEulerAngles.y, stick.transform.localEulerAngles.z);
    	stick.transform.localEulerAngles = new Vector3(stick.transform.localEulerAngles.x , 0 , stick.transform.localEulerAngles.z);
    	stickParent.transform.rotation = Quaternion.Euler(stickParent.transform.eulerAngles.x ,x, 0);
    	stickParent.transform.position = whiteBall.transform.position - 0.6f*stickParent.transform.forward;
    }
    
    /// <summary>
    /// Turns the tutorial preference off and destroys the named object if one is found.
    /// </summary>
    public virtual void  DestroyTut (string objectName){
    	PlayerPrefs.SetString("Tout" , "Tutorial_Off");
    	GameObject instance = GameObject.Find(objectName);
    	
    	if(instance != null)
    	Destroy(instance);
    }
    
    /// <summary>
    /// Reads the ball's number from its name and looks up colour index number minus 1, so a ball
    /// named 3 uses index 2; the line fades from that colour to fully transparent.
    /// </summary>
    public virtual void  SetArrowColor (GameObject mgTargetObject){
    	
    	if( mgTargetObject.tag == "AIBall" || mgTargetObject.tag == "ball" || mgTargetObject.tag == "8Ball" )
        {
            miSelectedBallIndex = UnityBuiltins.parseInt(mgTargetObject.name);
            mcArrowColor        = _arrowColorManager.GetArrowColorOnBallIndex( miSelectedBallIndex - 1 );
            secondLineRenderer.SetColors( mcArrowColor , new Color( mcArrowColor.r , mcArrowColor.g , mcArrowColor.b , 0 ) );
        }
    } 
}
