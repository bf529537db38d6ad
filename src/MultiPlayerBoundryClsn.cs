/*
 * Collision handler for a multiplayer ball. On the local turn it records when the Wball touches
 * any object ball, and it plays a click scaled by speed and sound volume. It pushes the ball down
 * on hitting the table mesh, and during the break it marks balls that touch the board in HsBreak.
 */
using UnityEngine;

[System.Serializable]
public class MultiPlayerBoundryClsn : MonoBehaviour
{
    public MultiPlayerControl multiPlayerControl;
    public AudioClip ballCollisionClip;
    private float clipVolume;

    void Start()
    {
        clipVolume = PlayerPrefs.GetFloat("gameSound");
    }
    void OnCollisionExit(Collision other)
    {
    }
    void OnCollisionEnter(Collision other)
    {
        if(multiPlayerControl.myChance==true && this.gameObject.tag =="Wball")
             if(other.collider.gameObject.tag == "ball" || other.collider.gameObject.tag == "AIBall" || other.collider.gameObject.tag == "8Ball")
                 multiPlayerControl.senderReceiver.anyBallCollision=true;

        // Only the faster ball in a pair plays the click, so each pair sounds once and equal
        // speeds sound not at all.
        if ((other.collider.gameObject.tag == "ball" || other.collider.gameObject.tag == "AIBall" || other.collider.gameObject.tag == "8Ball" || other.collider.gameObject.tag == "Wball") &&  (this.GetComponent<Rigidbody>().velocity.magnitude> other.collider.gameObject.GetComponent<Rigidbody>().velocity.magnitude))
        {
            // Volume is speed × 0.04 × the gameSound setting: speed 5 at setting 1 gives 0.2.
            AudioSource.PlayClipAtPoint(ballCollisionClip, this.transform.position, this.GetComponent<Rigidbody>().velocity.magnitude * 4 / 100 * clipVolume);
        }
       
        if (other.collider.gameObject.name=="Snooker_table")
        {
            this.GetComponent<Rigidbody>().velocity = new Vector3(this.GetComponent<Rigidbody>().velocity.x, -3, this.GetComponent<Rigidbody>().velocity.z);

        }
       
        if (other.collider.tag == "board" && multiPlayerControl.breakShot == true && this.gameObject.tag != "Wball")
            {
                // The number in the ball's name is 1-based: ball "3" sets HsBreak[2] to 1.
                multiPlayerControl.HsBreak[int.Parse(this.gameObject.name)-1] = 1;
            }
        }
}
