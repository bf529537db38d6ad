/*
 * Drives the cue-ball placement and shot-follow cycle of a pool table. Awake readies the ball as
 * kinematic with the cue hidden. Update first frames the camera behind the ball; once OnGUI raises
 * setCameraflag, it glides the camera back to `distance`, hands the ball to physics and shows the
 * cue. Once ballhitflag is true, Update polls Check until all balls slow down, lets
 * afterhit_setdirection re-aim the camera, then rebuilds the cue behind the ball and returns
 * control to userControl. The phases share the public flags, so their order matters.
 */
using UnityEngine;

public class GamePlayArcade : MonoBehaviour
{
    public GameObject stick, test, clone, maincamera, whiteball;
    public GameObject[] allballs;
    public Transform[] boundry;
    Vector3 start_Camera_rotation = new Vector3(20.0f, 0.0f, 0.0f);
    Vector3 start_Camera_position = new Vector3(-3.0f, 11f, -45f);
    public GameObject topCamera;
    Vector3[] screenpos = new Vector3[6];
    public Transform table;
    float ball_Plusx_limit = 4.0f;
    float ball_Minusx_limit = -10.5f;
    float ball_Plusz_limit = -10.23f;
    float ball_Minusz_limit = -16.8f;
    public UserControl userControl;
    Vector3 initial_dir, initial_pos;
    public Vector3 angular_velocity;
    Vector3 rad_vector, contact_point;
    /// <summary>
    /// Distance from the white ball at which the camera settles, both when placement ends and when
    /// it re-centres after a shot.
    /// </summary>
    public float distance;
    public bool startflag, foulflag, ballplacement;
    bool ballinhand;
    public Vector3 start_Ball_startpos;
    Vector3 cam_foulpos;
    public bool setCameraflag;  //camera control
    bool moveCameraback, moveCamerafwd;
    public bool ballhitflag, stopped;
    /// <summary>
    /// World units the camera moves per frame in afterhit_setdirection, so the glide speed depends
    /// on the frame rate, which Awake targets at 30.
    /// </summary>
    public float camFwdspeed;
    public PhysicMaterial ball_Material;
    public bool playerFirstShot = false;
    public bool firstTime;
    public int network;
    
	private float MouseX, MouseY, speed;
    private bool positionfixed = false;
    /// <summary>
    /// Makes the OnGUI hand-off run once for this component, since OnGUI can be called several
    /// times per frame.
    /// </summary>
    bool done;

    void Awake()
    {
        network = PlayerPrefs.GetInt("Network");
        // Setup runs only while firstTime is false, its default value. It leaves the ball
        // kinematic and gravity-free so it can be moved by hand until Update releases it.
        if (!firstTime)
        {
            firstTime = false;
            ballplacement = true;
            startflag = true;
            Application.targetFrameRate = 30;
            GameObject.Find("Stick_pivotcenter/User_stick/stick").GetComponent<Renderer>().enabled = false;
            whiteball.GetComponent<Rigidbody>().useGravity = false;
            whiteball.GetComponent<Rigidbody>().isKinematic = true;
            whiteball.transform.rotation = Quaternion.identity;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (ballplacement)
        {
            if (startflag)
            {

                // In network mode 0 the ball is snapped to start_Ball_startpos; otherwise it keeps
                // its current position.
                if (PlayerPrefs.GetInt("Network") == 0)//single play and double play
                {
                    whiteball.transform.position = start_Ball_startpos;
                }
                
                // Rotating (0,0,-12) by the 20-degree pitch gives about (0, 4.1, -11.3), so the
                // camera sits about 4.1 units above and 11.3 units behind the ball along -z,
                // tilted down toward it.
                maincamera.transform.position = Quaternion.Euler(start_Camera_rotation.x, start_Camera_rotation.y, 0) * new Vector3(0f, 0f, -12f) + whiteball.transform.position;
                maincamera.transform.eulerAngles = start_Camera_rotation;
                startflag = false;
            }

            if (setCameraflag)
            {

                // This uses the same offset as the start framing but with length distance. The
                // camera closes at most 0.5 units per frame, and only on reaching the point does
                // the ball become dynamic, the cue appear and the placement phase end.
                Vector3 start = Quaternion.Euler(start_Camera_rotation.x, start_Camera_rotation.y, 0f) * new Vector3(0f, 0f, -distance) + whiteball.transform.position;
                maincamera.transform.position = Vector3.MoveTowards(maincamera.transform.position, start, 0.5f);
                if (maincamera.transform.position == start)
                {
                    setCameraflag = false;
                    ballinhand = false;
                    whiteball.GetComponent<Rigidbody>().isKinematic = false;
                    whiteball.GetComponent<Rigidbody>().useGravity = true;
                    stickpos();
                    ballplacement = false;
                    whiteball.GetComponent<Collider>().sharedMaterial = ball_Material;
                }
            }


        }//if ballplacement Ended


        //Ball Hit Started and we need the camera to follow the ball untill it stops moving
        if (ballhitflag)
        {
            if (!stopped)
            {
                // Check refreshes stopped, and the camera mode below is picked again each frame
                // while any ball still moves.
                Check();

                // Beyond 20 units the camera is flagged to come forward, otherwise to pull back.
                // Either way, afterhit_setdirection runs once all balls stop, until the camera
                // sits at distance from the ball.
                if ((maincamera.transform.position - whiteball.transform.position).magnitude > 20)
                {
                    moveCamerafwd = true;
                    moveCameraback = false;
                }
                else if ((maincamera.transform.position - whiteball.transform.position).magnitude <= 20)
                {
                    moveCamerafwd = false;
                    moveCameraback = true;
                }
                else
                {
                    moveCamerafwd = false;
                    moveCameraback = false;
                }

            }
            else if (stopped)
            {
                // Camera re-aiming must finish before the cue is rebuilt, so the rest waits while
                // either flag is still set.
                if (moveCamerafwd || moveCameraback)
                    afterhit_setdirection();

                else
                {
                    ballhitflag = false;
                    stopped = false;
                    // Flattening the camera's forward vector onto the table plane puts the cue 0.6
                    // units behind the ball along the camera's line of sight, yawed to match the
                    // camera.
                    Vector3 direct = maincamera.transform.TransformDirection(Vector3.forward);
                    direct.y = 0.0f;
                    stick.transform.rotation = Quaternion.Euler(0, maincamera.transform.eulerAngles.y, 0);
                    stick.transform.position = new Vector3(whiteball.transform.position.x, whiteball.transform.position.y, whiteball.transform.position.z) - 0.6f * direct.normalized;


                    userControl.controlflag = true;
                    userControl.stickShiftdistance = 0f;

                    // Keeps the camera pitch at least 5 degrees above the cue's. eulerAngles are
                    // reported in 0..360, so a slight upward tilt reads as about 355 and does not
                    // trigger this. When it does trigger, the camera also moves to 0.6 units
                    // behind the ball along the cue.
                    if (maincamera.transform.eulerAngles.x < stick.transform.eulerAngles.x + 5)
                    {
                        maincamera.transform.rotation = Quaternion.Euler(stick.transform.eulerAngles.x + 5, maincamera.transform.eulerAngles.y, 0f);
                        maincamera.transform.position = whiteball.transform.position - 0.6f * stick.transform.forward;
                    }

                }
            }
        }
    }

    void afterhit_setdirection()
    {
        // The target lies distance units from the ball on the camera's side of the camera-ball
        // line. For example, ball at the origin, camera at (0,0,-30) and distance 12 give
        // (0,0,-12).
        Vector3 start = whiteball.transform.position - distance * ((whiteball.transform.position - maincamera.transform.position).normalized);
        Vector3 directn = (whiteball.transform.position - maincamera.transform.position).normalized;
        
        if (moveCamerafwd)
        {
           
            // Forward turns by at most 0.01 per frame while position steps by camFwdspeed. The
            // flag clears only when both match, and Unity's Vector3 equality tolerates tiny
            // differences.
            maincamera.transform.forward = Vector3.MoveTowards(maincamera.transform.forward, directn, 0.01f);
            maincamera.transform.position = Vector3.MoveTowards(maincamera.transform.position, start, camFwdspeed);

            if (maincamera.transform.position == start && maincamera.transform.forward == directn)
            {
                moveCamerafwd = false;
            }

        }
        else if (moveCameraback)
        {
            // Same approach as the forward branch, with the target direction recomputed from the
            // current positions.
            maincamera.transform.forward = Vector3.MoveTowards(maincamera.transform.forward, (whiteball.transform.position - maincamera.transform.position).normalized, 0.01f);
            maincamera.transform.position = Vector3.MoveTowards(maincamera.transform.position, start, camFwdspeed);

            if (maincamera.transform.position == start && maincamera.transform.forward == directn)
            {
                moveCameraback = false;
            }

        }
    }

    void stickpos()
    {
        // Uses the cue's current facing, so the cue lands 0.6 units behind the ball opposite its
        // forward axis before its UserControl is turned on.
        stick.transform.position = whiteball.transform.position - 0.6f * stick.transform.forward;
        GameObject.Find("/Stick_pivotcenter/User_stick").GetComponent<UserControl>().enabled = true;
        stick.active = true;
    }

    bool moveCamera()
    {
        return false;
    }

    bool Check()
    {
        // stopped ends true only if every ball is at or under speed 0.1. The first faster ball
        // sets it false and ends the loop, and with an empty array stopped keeps its previous
        // value.
        foreach (GameObject ball in allballs)
        {
            if (ball.GetComponent<Rigidbody>().velocity.magnitude > 0.1f)
            {
                stopped = false;
                break;
            }
            else
                stopped = true;
        }
        return stopped;
    }

    /// <summary>
    /// Moves the cue ball by touch under the top camera, keeping it kinematic so physics does not
    /// push it.
    /// </summary>
    void BallInHand()
    {
        if (!topCamera.GetComponent<Camera>().enabled)
        {
            topCamera.GetComponent<Camera>().enabled = true;
            maincamera.GetComponent<Camera>().enabled = false;
        }
        whiteball.GetComponent<Rigidbody>().isKinematic = true;
        float Minus_limitx1 = -10.980770f, Plus_limitx1 = 5.145918f, Minus_limitz1 = -16.709470f, Plus_limitz1 = -10.580640f;
        if (Input.GetMouseButton(0))
        {
            // MouseX, MouseY and speed are fields, so without exactly one touch the last drag
            // values are reused while the button is held.
            int oneFinger = 1;
            if (Input.touchCount == oneFinger)
            {
                MouseX = Input.GetTouch(0).deltaPosition.x;
                MouseY = Input.GetTouch(0).deltaPosition.y;
                speed = .1f;
            }

            // Together the four branches give x += speed * deltaY and z -= speed * deltaX. For
            // example, delta (-5, 10) at speed 0.1 moves x by +1.0 and z by +0.5. A zero delta on
            // either axis matches no branch, so the ball stays put.
            if (MouseX < 0 && MouseY < 0)
            {
                whiteball.transform.Translate(-speed * Mathf.Abs(MouseY), 0f, speed * Mathf.Abs(MouseX), Space.World);
            }
            else if (MouseX > 0 && MouseY > 0)
            {
                whiteball.transform.Translate(speed * Mathf.Abs(MouseY), 0f, -speed * Mathf.Abs(MouseX), Space.World);
            }

            else if (MouseX > 0 && MouseY < 0)
            {
                whiteball.transform.Translate(-speed * Mathf.Abs(MouseY), 0f, -speed * Mathf.Abs(MouseX), Space.World);
            }
            else if (MouseX < 0 && MouseY > 0)
            {
                whiteball.transform.Translate(speed * Mathf.Abs(MouseY), 0f, speed * Mathf.Abs(MouseX), Space.World);
            }
        }

        // The result is clamped to the rectangle set by the local limits: x in [-10.98, 5.15] and
        // z in [-16.71, -10.58].
        if (whiteball.transform.position.x <= Minus_limitx1)
        {
            whiteball.transform.position = new Vector3(Minus_limitx1, whiteball.transform.position.y, whiteball.transform.position.z);
        }
        if (whiteball.transform.position.x >= Plus_limitx1)
        {
            whiteball.transform.position = new Vector3(Plus_limitx1, whiteball.transform.position.y, whiteball.transform.position.z);
        }
        if (whiteball.transform.position.z <= Minus_limitz1)
        {
            whiteball.transform.position = new Vector3(whiteball.transform.position.x, whiteball.transform.position.y, Minus_limitz1);
        }
        if (whiteball.transform.position.z >= Plus_limitz1)
        {
            whiteball.transform.position = new Vector3(whiteball.transform.position.x, whiteball.transform.position.y, Plus_limitz1);
        }
    }


    bool Confirm()
    {
        return positionfixed;
    }


    void OnGUI()
    {
        // In network mode 0 this starts the hand-off as soon as placement begins. It switches the
        // main camera back on and makes the ball dynamic, and setCameraflag lets Update glide the
        // camera in and end placement.
        if (network == 0 && ballplacement && !done)
        {
            setCameraflag = true;
            topCamera.GetComponent<Camera>().enabled = false;
            maincamera.GetComponent<Camera>().enabled = true;
            whiteball.GetComponent<Rigidbody>().isKinematic = false;
            done = true;
        }
    }


}//GamePlay Ended
