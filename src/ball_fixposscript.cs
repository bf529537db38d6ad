/*
 * Keeps a pool ball's shadow under it, holds the ball at cloth height, damps slow motion, and
 * resolves what happens when the ball drops into a pocket. Each frame, Update moves the shadow
 * plane, caps the ball's height, stops slow balls and turns any spin into rolling spin. When the
 * ball touches a collider tagged "Hole", OnCollisionEnter updates break, score, foul and win
 * fields on the shared GameControl. It then plays the pocket sound, hands the ball to
 * gamec.ReplaceBall, and freezes the ball off the table. The playerFoul and AIFoul flags are also
 * set by boundrycollision through gamecontrol.Ball_FixPos.
 */
using UnityEngine;
using UnityScript.Lang;

public class ball_fixposscript : MonoBehaviour
{
	public Transform gamecontrol;
	
	public GameControl gamec;
	
	public bool playerFoul;
	public bool AIFoul;
	
	public bool aiwin;
	public bool playerwin;
	
	private Vector3 storeVelocity;
	private Vector3 angularVelocity;
	private bool velocitystored = false;
	private bool velocityssign = false;

	public AudioClip ballinHoleClip;
	private Transform userCamera;
	private bool playClip=false;
	
	public Transform shadowPlane;
	
	public MeshCollider meshColliderWood;
	public MeshCollider meshColliderBase;
	public GameObject ball8;

	public int firstcollisonName;
	public void Start(){
		// The camera is looked up by name once, and its position is where pocket sounds play; a
		// scene without "userCamera" makes Start throw on .transform.
		userCamera = GameObject.Find("userCamera").transform;
	}
	public void Update ()
	{
		// The shadow follows the ball horizontally and sits 0.48 units below the ball's centre.
		shadowPlane.position = transform.position;				
		Vector3 shadowPosition = shadowPlane.position;		
		shadowPosition.y = transform.position.y - 0.48f;
		shadowPlane.position = shadowPosition;		
		
		shadowPosition = shadowPlane.position;		
		shadowPosition.x = transform.position.x;
		shadowPlane.position = shadowPosition;	 
 		
		// The shadow is shown only while the ball renders, so hiding the renderer, as a losing
		// scratch does, hides the shadow too.
		if(GetComponent<Renderer>().enabled)
			shadowPlane.gameObject.active=true;
		else
			shadowPlane.gameObject.active=false;
					
 				
		// Height is capped at -0.4905274, so a collision cannot lift a ball off the cloth; falling
		// lower is left to physics, which is how balls sink into pockets.
		if ((transform.position.y > -0.4905274f))
		{
			Vector3 position = transform.position;		
			position.y = -0.4905274f;
			transform.position = position;	 
		}
		
		// Any non-kinematic ball at speed 0.8 or less stops dead that frame; for example, 0.79
		// becomes zero, so shots end without a long creep.
		if((GetComponent<Rigidbody>().velocity.magnitude <= 0.8f) && !GetComponent<Rigidbody>().isKinematic){
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;			
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
		
		// Once the ball is below y = -1, its vertical speed is set to -1 a single time; playClip
		// then blocks repeats.
		if(transform.position.y < - 1 && !playClip){
			GetComponent<Rigidbody>().velocity = new Vector3 (GetComponent<Rigidbody>().velocity.x, -1, GetComponent<Rigidbody>().velocity.z);
			playClip=true;
			}		
			
		else if(transform.position.y > -0.60f && gameObject.tag!="Wball"){
			}
			
		// Spin is rebuilt as rolling spin about up × travel direction, keeping only the old spin
		// size. Travel along +z gives an axis of (1,0,0). A stopped ball has a zero normalized
		// velocity, so its spin becomes zero.
		if (GetComponent<Rigidbody>() && !GetComponent<Rigidbody>().isKinematic)
		{
			var dir = Vector3.Cross(Vector3.up, GetComponent<Rigidbody>().velocity.normalized);
			GetComponent<Rigidbody>().angularVelocity =  dir * GetComponent<Rigidbody>().angularVelocity.magnitude;
		}
		
	
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		// Touching a "PipeBase" sends the ball along that object's negative forward axis at speed
		// 3.
		if(collision.collider.gameObject.tag == "PipeBase" && !GetComponent<Rigidbody>().isKinematic){
			GetComponent<Rigidbody>().velocity = -collision.collider.gameObject.transform.forward * 3;
			
		}
		if((collision.collider.tag == "Hole")){
			// Object balls take this branch and the cue ball takes the else. Object balls must be
			// named by their number, because parseInt(gameObject.name) drives the counters below.
			if(gameObject.name!="whiteball"){
				
				// On the player's break, each potted ball is counted. The first awards achievement
				// 5 and sets divide, the second clears divide, and the third awards achievement 6.
				if(gamec.playerChance && gamec.breakshot){
						gamec.onBreakballsPotted = gamec.onBreakballsPotted+1;
						gamec.onBreakBallPotted = UnityBuiltins.parseInt(gameObject.name);
						if(gamec.onBreakballsPotted == 1){
							gamec.divide = true;
							gamec.AcheivementDispaly(5);
						}
						
						if(gamec.onBreakballsPotted == 2){
							gamec.divide = false;
						}
						
						if(gamec.onBreakballsPotted == 3){
							gamec.AcheivementDispaly(6);
						}
						gamec.playerBallCl = true;
				}
				
				else if(gamec.aiChance && !gamec.numberingDone && !gamec.breakshot && !gamec.groupAsigned && UnityBuiltins.parseInt(gameObject.name) >= 1 && UnityBuiltins.parseInt(gameObject.name) <= 7)
					gamec.nonBreakBallPotted = UnityBuiltins.parseInt(gameObject.name);
				
				else if(gamec.aiChance && !gamec.numberingDone && !gamec.breakshot && !gamec.groupAsigned && UnityBuiltins.parseInt(gameObject.name) >= 9 && UnityBuiltins.parseInt(gameObject.name) <= 15)
					gamec.nonBreakBallPotted = UnityBuiltins.parseInt(gameObject.name);
				
				else if(gamec.playerChance && !gamec.numberingDone && !gamec.breakshot && !gamec.groupAsigned && UnityBuiltins.parseInt(gameObject.name) >= 1 && UnityBuiltins.parseInt(gameObject.name) <= 7)
				{
					if(gamec.breakshot){
						gamec.onBreakBallsinPocket = gamec.onBreakBallsinPocket+1;
						if(gamec.onBreakBallsinPocket == 1){
							gamec.AcheivementDispaly(5);
						}
					}
					// Before groups are assigned and outside the break, the potted ball's number
					// is stored. The shown ranges are 1–7 and 9–15, so the 8 never sets
					// nonBreakBallPotted here.
					gamec.nonBreakBallPotted = UnityBuiltins.parseInt(gameObject.name);
				}
				
				else if(gamec.playerChance && !gamec.numberingDone && !gamec.breakshot && !gamec.groupAsigned && UnityBuiltins.parseInt(gameObject.name) >= 9 && UnityBuiltins.parseInt(gameObject.name) <= 15){
					if(gamec.breakshot){
						gamec.onBreakBallsinPocket = gamec.onBreakBallsinPocket+1;
						if(gamec.onBreakBallsinPocket == 1){
							gamec.AcheivementDispaly(5);						
						}
					}
					gamec.nonBreakBallPotted = UnityBuiltins.parseInt(gameObject.name);
				}
				

				// After groups are assigned, an "AIBall" always adds to AIpoints and a "ball" adds
				// to playerpoints, whoever potted it. The turn decides the two Cl flags, and an AI
				// foul keeps aiBallCl from being set.
				if(gameObject.tag == "AIBall" && gamec.aiChance && gamec.groupAsigned){
					if(!AIFoul){
						gamec.aiBallCl = true;
					}
		 			gamec.playerBallCl = false;
	 				gamec.AIpoints = gamec.AIpoints+1;
	 			}
				
				else if(gameObject.tag == "AIBall" && gamec.playerChance && gamec.groupAsigned){
                	gamec.aiBallCl = false;
					if(!gamec.playerBallCl)
						gamec.playerBallCl=false;
	 				gamec.AIpoints = gamec.AIpoints+1;
	 			}
				
				else if(gameObject.tag == "ball" && gamec.playerChance && gamec.groupAsigned){
                	gamec.aiBallCl = false;
	 				gamec.playerBallCl = true;

					// Outside the break, this counts the player's own balls potted in one shot: 2
					// awards achievement 7 and 3 awards 8. On the break, reaching 3 awards
					// achievement 6.
					if(!gamec.breakshot){
						gamec.oneshotBallspotted = gamec.oneshotBallspotted + 1; 
						
						if(gamec.oneshotBallspotted == 2)
							gamec.AcheivementDispaly(7);
							
						else if(gamec.oneshotBallspotted == 3)
							gamec.AcheivementDispaly(8);
					}
					
					else{
						gamec.onBreakBallsinPocket = gamec.onBreakBallsinPocket+1;
						if(gamec.onBreakBallsinPocket == 3){
							gamec.AcheivementDispaly(6);						
						}
					}
	 				gamec.playerpoints = gamec.playerpoints+1;
					
	 			}
				
				else if(gameObject.tag == "ball" && gamec.aiChance){
					if(gamec.groupAsigned){
						if(!gamec.aiBallCl)
							gamec.aiBallCl = false;
						gamec.playerBallCl = false;
		 				gamec.playerpoints = gamec.playerpoints+1;
		 			}
					else{
						// Before groups are assigned, the AI potting a "ball" sets aiBallCl and
						// scores no point.
						gamec.aiBallCl = true;
						gamec.playerBallCl = false;
					}
				}
				
				else if(gameObject.tag == "8Ball" && gamec.aiChance){
					
					// On the AI's turn, sinking the 8 wins only with all 7 AIpoints. If
					// allballs[15] already carries the full freeze applied to pocketed balls
					// below, the player wins instead.
					if(gamec.AIpoints == 7){
						gamec.aiwin = true;
						gamec.playerwin = false;
					}
					else{
						gamec.playerwin = true;
						gamec.aiwin = false;
					}
					if(gamec.allballs[15].GetComponent<Rigidbody>().constraints == (RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation )){
						gamec.playerwin = true;
						gamec.aiwin = false;
					}
				}
				
				else if(gameObject.tag == "8Ball" && gamec.playerChance){
					// The player's 8-ball mirrors the AI's: 7 playerpoints wins and adds to
					// continousShots, but a kinematic allballs[15] hands the win to the AI.
					if(gamec.playerpoints == 7){
						gamec.playerwin = true;
						gamec.aiwin = false;
						gamec.continousShots = gamec.continousShots +1;
					}
					else{
						gamec.playerwin = false;
						gamec.aiwin = true;
					}
					if(gamec.allballs[15].GetComponent<Rigidbody>().isKinematic){
						gamec.aiwin = true;
						gamec.playerwin = false;
					}
				}
								
				// The volume comes from PlayerPrefs "gameSound", which reads as 0 if never saved.
				AudioSource.PlayClipAtPoint(ballinHoleClip, userCamera.position,PlayerPrefs.GetFloat("gameSound"));
				// ReplaceBall receives the texture before the ball is hidden. The ball is then
				// deactivated, dropped to y = -100, and frozen and made kinematic, which also
				// keeps Update's speed damping off it.
				gamec.ReplaceBall(gameObject,transform.rotation,GetComponent<Renderer>().material.mainTexture,collision.collider.transform);
				shadowPlane.gameObject.active=false;
				gameObject.active = false;
				Vector3 position = transform.position;		
				position.y = -100;
				transform.position = position;	 
				GetComponent<Rigidbody>().velocity =  Vector3.zero;
				GetComponent<Rigidbody>().constraints = (RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation );
				GetComponent<Rigidbody>().velocity =  Vector3.zero;
				GetComponent<Rigidbody>().useGravity = false;
				GetComponent<Rigidbody>().isKinematic = true;
			}
			else
			{
				// A pocketed cue ball is a foul for whichever side is on turn; on the AI's turn,
				// uiHandler.putBall is also set.
				if(gamec.aiChance){
					gamec.aiBallCl = false;
					AIFoul = true;
					gamec.uiHandler.putBall=true;
				}
				else if(gamec.playerChance){
					gamec.playerBallCl = false;
					playerFoul = true;
				}
				
				// If the side on turn already has 7 points and ball8 is inactive, its scratch
				// gives the win to the other side and hides the cue ball.
				if(gamec.AIpoints == 7 && !ball8.active && gamec.aiChance){
					gamec.playerwin = true;
					gamec.aiwin = false;
					GetComponent<Renderer>().enabled = false;
				}
				if(gamec.playerpoints == 7 && !ball8.active && gamec.playerChance){
					gamec.aiwin = true;
					gamec.playerwin = false;
					GetComponent<Renderer>().enabled = false;
				}
				
				AudioSource.PlayClipAtPoint(ballinHoleClip, userCamera.position,PlayerPrefs.GetFloat("gameSound"));
				gamec.ReplaceBall(gameObject,transform.rotation,GetComponent<Renderer>().material.mainTexture,collision.collider.transform);
				shadowPlane.gameObject.active=false;
				// Unlike object balls, the cue ball stays active, parked at (100,100,100) and
				// frozen, and nonBreakBallPotted is reset to 0.
				transform.position = new Vector3 (100,100,100);
				gameObject.GetComponent<Collider>().material.bounciness = 1;
				GetComponent<Rigidbody>().velocity =  Vector3.zero;
				GetComponent<Rigidbody>().constraints = (RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation );
				GetComponent<Rigidbody>().useGravity = false;
				GetComponent<Rigidbody>().isKinematic = true;
				gamec.nonBreakBallPotted = 0;
			}
		}
	}
	
	public void OnPause(){
	}
	
	public void OnResume(){
	}
}
