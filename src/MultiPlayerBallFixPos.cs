/*
 * Per-ball logic for the multiplayer table. Each frame it damps near-still motion, keeps a shadow
 * plane under the ball, caps its height and treats a drop below y -3.309555 as a pot. A collision
 * with a Hole calls multiPlayerControl.ReplaceBall; an object ball then goes through DisableBall,
 * and the Wball is reset to a fixed spot with a scratch. DisableBall updates shared flags and
 * counters on senderreceiver and multiPlayerControl (break pots, scores, win or loss) and then
 * freezes the ball and parks it at y -2000. Most of this shared state is written only when
 * multiPlayerControl.myChance is true.
 */
using UnityEngine;

[System.Serializable]
public class MultiPlayerBallFixPos : MonoBehaviour
{
    public MultiPlayerControl multiPlayerControl;
    public SenderReceiver senderreceiver;
    public int network;
    public Transform shadowPlane;
    public AudioClip ballinHoleClip;
    /// <summary>
    /// Private and only ever set to true here, so each component plays the pocket sound at most
    /// once.
    /// </summary>
    private bool playClip;
    public GameObject ball8;

    void Start()
    {
        network = PlayerPrefs.GetInt("Network");
    }
    void Update()
    {
        if (GetComponent<Rigidbody>().isKinematic == false) //don't adjust velocity if kanimatic because already in motion to lose velocity for collision detection
        if ( GetComponent<Rigidbody>().velocity.magnitude < 0.5f)
        {
            // Speeds under 0.5 snap to zero, so a ball at 0.4 stops at once rather than creeping.
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }

        shadowPlane.position = transform.position;
        // The shadow follows the ball in x and z and sits 0.48 below its centre.
        shadowPlane.position = new Vector3(shadowPlane.position.x, transform.position.y - 0.48f, shadowPlane.position.z);

        // Shadow visibility mirrors the ball's renderer, so a hidden ball casts no shadow.
        if (this.GetComponent<Renderer>().enabled)
            shadowPlane.gameObject.active = true;
        else
            shadowPlane.gameObject.active = false;


        // Caps height at -0.4905274, the same y used to reset the Wball after a pot.
        if (transform.position.y > -0.4905274f)
        {
            transform.position = new Vector3(transform.position.x, -0.4905274f, transform.position.z);
        }
        // DisableBall deactivates this object, which stops Update, so this fires once per ball.
        if (transform.position.y < -3.309555f && this.gameObject.tag != "Wball")
            DisableBall();

        // The Wball is not moved here, so while it stays below the threshold these scratch flags
        // are rewritten every frame.
        if (multiPlayerControl.myChance == true)
        {
            if (transform.position.y < -3.309555f && this.gameObject.tag == "Wball")
            {
                senderreceiver.scratchSender = false;
                senderreceiver.scratch = true;
                multiPlayerControl.myBallinHole = false;	        
            }
        }
        if (this.GetComponent<Rigidbody>())
        {
            if (this.GetComponent<Rigidbody>().isKinematic == false) // don't rotate it if its position is fixed
            {
                // Crossing up with the travel direction gives the rolling axis. The spin speed is
                // kept but re-aimed to match the motion; at zero velocity the axis is zero and the
                // spin stops.
                var torqueDir = Vector3.Cross(Vector3.up, this.GetComponent<Rigidbody>().velocity.normalized);
                this.GetComponent<Rigidbody>().angularVelocity = torqueDir * this.GetComponent<Rigidbody>().angularVelocity.magnitude;
            }
        }


    }
    void OnCollisionEnter(Collision other)
    {
        // A pipe base throws the ball back against the pipe's forward direction at speed 3.
        if (other.collider.gameObject.tag == "PipeBase" && this.GetComponent<Rigidbody>().isKinematic == false)
            this.GetComponent<Rigidbody>().velocity = -other.collider.gameObject.transform.forward*3;

        if (other.collider.gameObject.tag == "Hole")
        {
            // ReplaceBall receives the ball's rotation, texture and hole transform before the ball
            // is disabled or reset.
            multiPlayerControl.ReplaceBall(this.gameObject, this.transform.rotation, this.GetComponent<Renderer>().material.mainTexture, other.collider.transform);

            if (this.gameObject.tag != "Wball")
                DisableBall();
            else
            {
                if (multiPlayerControl.myChance == true)
                {
                    senderreceiver.scratchSender = false;
                    senderreceiver.scratch = true;
                    multiPlayerControl.myBallinHole = false;
                }
                // Wball reset: rotation is frozen, motion cleared, and the ball is placed at (-3,
                // -0.4905274, -9.558641).
                this.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
                this.GetComponent<Rigidbody>().velocity = Vector3.zero;
                this.transform.position = new Vector3(-3, -0.4905274f, -9.558641f);
            }
        }
        // First-contact foul check for the Wball after groups are assigned and outside the break.
        // Contacts with the board or the object named base are ignored.
        if (multiPlayerControl.myChance == true && this.gameObject.tag == "Wball" && other.collider.tag != "board" && other.collider.gameObject.name != "base" && multiPlayerControl.groupAssigned == true && multiPlayerControl.breakShot==false)
        {
            senderreceiver.collisionTimes += 1;
            // Only the first counted contact is judged; collisionTimes is not reset in this class.
            // Before 7 points a first contact with a non-"ball" object is a scratch. From 7 points
            // any first contact other than 8Ball is a scratch. Example: myScore 3 and first
            // hitting an AIBall sets scratch and putBall.
            if(senderreceiver.collisionTimes==1)
                if(multiPlayerControl.myChance==true && other.collider.tag == "ball"){
                    return;
                }else if(multiPlayerControl.myChance==true && other.collider.tag != "ball" && multiPlayerControl.myScore < 7 && senderreceiver.trueballCollision==false || multiPlayerControl.myChance==true && other.collider.tag != "8Ball" && multiPlayerControl.myScore >= 7 && senderreceiver.trueballCollision==false){ //should only be true if n0 white ball collided on after break
                    senderreceiver.scratch = true;
                    senderreceiver.scratchSender = false;
                    senderreceiver.uiHandler.putBall=true;
                }
        }
    }
    public void DisableBall()
    {
        // Plays at the origin, with volume taken from the gameSound preference.
        if (!playClip)
        {
            AudioSource.PlayClipAtPoint(ballinHoleClip, Vector3.zero, PlayerPrefs.GetFloat("gameSound"));
            playClip = true;
        }
        shadowPlane.position = transform.position;
        // Before groups are assigned: on my break, each pot is counted and the first one's number
        // is kept unless it is the 8Ball or Wball. Ball names must parse as integers, or int.Parse
        // throws.
        if (multiPlayerControl.groupAssigned == false)
        {
            if (multiPlayerControl.breakShot == true && multiPlayerControl.myChance ==true)
            {
                senderreceiver.onBreakBallsPotted += 1;
                if (senderreceiver.onBreakBallsPotted == 1 && this.gameObject.tag != "8Ball" && this.gameObject.tag != "Wball")
                    senderreceiver.onBreakBallName = int.Parse(this.gameObject.name);
            }
            else if (int.Parse(this.gameObject.name) >= 1 && int.Parse(this.gameObject.name) <= 7 && multiPlayerControl.myChance==true)
            {
                senderreceiver.nonBreakBallPotted = int.Parse(this.gameObject.name);
            }
            else if (int.Parse(this.gameObject.name) >= 9 && int.Parse(this.gameObject.name) <= 15 && multiPlayerControl.myChance == true)
            {
                senderreceiver.nonBreakBallPotted = int.Parse(this.gameObject.name);
            }
        }
        // Potting my own group sets myBallinHole, but the score only rises after groups are
        // assigned and not on the break.
        if (multiPlayerControl.myChance == true && this.gameObject.tag == "ball")
        {
            multiPlayerControl.myBallinHole = true;
            multiPlayerControl.otherPlyerBallinHole = false;
            if((multiPlayerControl.breakShot==false && multiPlayerControl.groupAssigned == true))
                senderreceiver.myScore += 1;
            print(senderreceiver.myScore);
        }
        else if (multiPlayerControl.myChance == true && this.gameObject.tag == "AIBall")
        {
            // Only marks the opponent's pot if none of mine is recorded; the opponent scores
            // unless it is the break.
            if (multiPlayerControl.myBallinHole == false)
            {
                multiPlayerControl.myBallinHole = false;
                multiPlayerControl.otherPlyerBallinHole = true;
            }
            if(multiPlayerControl.breakShot==false)
                senderreceiver.otherPlayerScore += 1;
        }else if (multiPlayerControl.myChance == true && this.gameObject.tag == "8Ball")
        {
            // Potting the 8Ball is a win from 7 points and a loss below that.
            if (senderreceiver.myScore >= 7){
                senderreceiver.iWon = true;
                senderreceiver.otherPlayerWon  = false;
                this.gameObject.active = false;
                
                print(senderreceiver.myScore);
                print("I Won_1");
            }
            else{
                senderreceiver.iWon = false;
                senderreceiver.otherPlayerWon  = true;
                this.gameObject.active = false;
                print(senderreceiver.myScore);
                print("I Lost_1"); 
            }
            // Repeats the win result when ball8 is already inactive and myScore is at least 7.
            if(ball8.active == false && senderreceiver.myScore >= 7)
            {
                senderreceiver.iWon = true;
                senderreceiver.otherPlayerWon  = false;
                this.gameObject.active = false;
                print(senderreceiver.myScore);
                print("I Won_2");
            }
        }
        // Deactivation happens for every tag, which also stops this ball's Update.
        this.gameObject.active = false;
        // Clears iWon when the Wball goes down after the 8Ball, with myScore exactly 7.
        if (multiPlayerControl.myChance == true && this.gameObject.tag == "Wball" && ball8.active == false && senderreceiver.myScore == 7)
            senderreceiver.iWon = false;

        // The ball is fully frozen, made kinematic and moved with its shadow to y -2000, out of
        // play.
        this.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
      
        this.GetComponent<Rigidbody>().velocity = Vector3.zero;
        this.GetComponent<Rigidbody>().useGravity = false;
        this.GetComponent<Rigidbody>().isKinematic =true;
        this.transform.position=new Vector3(this.transform.position.x, -2000, this.transform.position.z);
        shadowPlane.position=new Vector3(shadowPlane.position.x,-2000 ,shadowPlane.position.z);
    }
}
