/*
 * Handles each ball's collisions: click sounds, the camera switch, cushion tracking on the break,
 * foul checks on the cue ball's first contact, and steering corrections for AI shots. Difficulty
 * is read once at Start from PlayerPrefs "Difficult". At 2 or more, the cue ball leaving a "board"
 * during an AI reflection shot is re-aimed at its target. At 3 or more, the AI's selected ball is
 * sent straight to holeSelected when the cue ball strikes it. Both corrections clear the AI state
 * they use, so each runs at most once per shot.
 */
using UnityEngine;
using UnityScript.Lang;

public class boundrycollision : MonoBehaviour
{
	public GameControl gamecontrol;
	public AudioClip ballCollisionClip;
	public AudioClip boundryCollisionClip;
	public AudioSource audioS;
	public Camera mainCam;
	public Camera topCam;
	
	public AI aiScript;
	public SphereCollider myCollider;
	
	private int difficulty;
	
	public void Start(){
		difficulty =  PlayerPrefs.GetInt("Difficult");
	}
	public void OnCollisionExit(Collision other)
    {
		
		if(gamecontrol.aiChance && aiScript.reflactionSelected && other.collider.tag == "board" && gameObject.tag == "Wball" && difficulty >= 2){
			Vector3 direction;
			direction = new Vector3(0,0,0);
			// The target must be a root child of "otherballs"; if it is inactive, direction stays
			// zero and the aim point is the ball's own centre.
			GameObject reflectingBall =  GameObject.Find("/otherballs/" + aiScript.selectedObject);
			if(reflectingBall.active){
				direction = (aiScript.holeSelected.position - reflectingBall.transform.position).normalized;
			}
		 	// Ghost-ball aim: the aim point is 0.4 units behind the target on the line from the
		 	// hole. With the hole due +x of the target, the aim point is the target minus
		 	// (0.4,0,0).
		 	Vector3 aimPoint = reflectingBall.transform.position + (- direction * (0.4f));
		 	direction = (aimPoint  - transform.position).normalized;
		 	GetComponent<Rigidbody>().velocity = direction * aiScript.speedToGo;
			aiScript.reflactionSelected = false;
		}
		
    }
      public void OnCollisionEnter(Collision other)
      {
		if( aiScript.holeSelected != null && gamecontrol.aiChance && gameObject.tag != "Wball" && other.collider.tag == "Wball" && !aiScript.reflactionSelected && aiScript.speedToGo != 0  && !GetComponent<Rigidbody>().isKinematic && difficulty >= 3){
			// Only the selected ball gets the velocity. Striking any other ball first clears
			// holeSelected, which disables the correction for the rest of the shot.
			if(gameObject.name == aiScript.selectedObject){
				Vector3 direction = (aiScript.holeSelected.position - transform.position).normalized;
				GetComponent<Rigidbody>().velocity = direction * aiScript.speedToGo;
				aiScript.speedToGo = 0;
				aiScript.holeSelected = null;
			} else{
				aiScript.holeSelected = null;
			}
		}
		
		if(gameObject.tag == "Wball"){
			if(other.collider.tag == "ball" || other.collider.tag == "AIBall" || other.collider.tag == "8Ball")
			gamecontrol.anyBallTouched = true;
		}
		// The first contact of the moving cue ball with anything but "base" switches from the main
		// camera to the top camera.
		if(gameObject.tag == "Wball" && mainCam.enabled && other.collider.gameObject.name != "base"){
			if(GetComponent<Rigidbody>().velocity.magnitude > 0.1f){
				mainCam.enabled = false;
				topCam.enabled = true;
			}
		}
		if(other.collider.gameObject.tag == "ball" || other.collider.gameObject.tag == "AIBall" || other.collider.gameObject.tag == "8Ball" || other.collider.gameObject.tag == "Wball"){
			// Only the faster ball of a pair plays the click, so one contact sounds once; equal
			// speeds play nothing. At speed 5 and gameSound 1, the volume is 5*4/100 = 0.2.
			if(GetComponent<Rigidbody>().velocity.magnitude > other.collider.gameObject.GetComponent<Rigidbody>().velocity.magnitude){
				audioS.volume = GetComponent<Rigidbody>().velocity.magnitude*4/100 * PlayerPrefs.GetFloat("gameSound");
				audioS.Play();
			}
		} 
		else if(other.collider.gameObject.tag == "board"){
				
		}	
		if(other.collider.gameObject.name == "Snooker_table" && !GetComponent<Rigidbody>().isKinematic){    			
			GetComponent<Rigidbody>().velocity = new Vector3 (GetComponent<Rigidbody>().velocity.x, -3, GetComponent<Rigidbody>().velocity.z);
		}
		
		
		// The radius shrinks to 0.3 once the ball is below -0.66, inside a pocket; it is updated
		// only when a collision occurs.
		if(transform.position.y < -0.66f)
			myCollider.radius = 0.3f;
		else
			myCollider.radius = 0.5f;
		
		if(other.collider.tag == "board" && gamecontrol.breakshot && gameObject.tag != "Wball")
		{
			// On the break, a cushion touch marks HsBreak at the ball number minus one, so ball 1
			// maps to index 0.
			gamecontrol.HsBreak[UnityBuiltins.parseInt(gameObject.name)-1] = 1;
		}
		
		// Only contacts at a speed above 0.1 are counted, and only the first is judged. First
		// hitting an "AIBall" on the AI turn, or a "ball" on the player turn, is never a foul. At
		// 7 points, anything other than the 8 fouls.
		if(gameObject.tag == "Wball" && other.collider.tag != "board" && other.collider.gameObject.name != "base" &&  gamecontrol.groupAsigned && !gamecontrol.breakshot){
			if(GetComponent<Rigidbody>().velocity.magnitude > 0.1f){
			gamecontrol.collisionTimes = gamecontrol.collisionTimes+1;
			if(gamecontrol.aiChance && other.collider.gameObject.name!= "ball" && other.collider.gameObject.name!="AIBall"  && other.collider.gameObject.name=="8Ball"){
				
			}
			if(gamecontrol.collisionTimes == 1){
				if(gamecontrol.aiChance && other.collider.tag == "AIBall"){
				}
				else if(gamecontrol.aiChance && other.collider.tag != "AIBall" && gamecontrol.AIpoints!=7 || gamecontrol.aiChance && other.collider.tag != "8Ball" && gamecontrol.AIpoints==7)
					gamecontrol.Ball_FixPos.AIFoul = true;
				else if(gamecontrol.aiChance && gamecontrol.AIpoints==7 && other.collider.tag != "8Ball")
					gamecontrol.Ball_FixPos.AIFoul = true;
				if(gamecontrol.playerChance && other.collider.tag == "ball")				
					return;
				else if(gamecontrol.playerChance && other.collider.tag != "ball" && gamecontrol.playerpoints!=7 && !gamecontrol.playertrueCollision || gamecontrol.playerChance && other.collider.tag != "8Ball" && gamecontrol.playerpoints==7 && !gamecontrol.playertrueCollision)
					gamecontrol.Ball_FixPos.playerFoul = true;
				else if(gamecontrol.playerChance && gamecontrol.playerpoints==7 && other.collider.tag != "8Ball")
					gamecontrol.Ball_FixPos.playerFoul = true;
			}
			}
		}
		
	}
}
