/*
 * Pocket trigger that runs only while gameControl.aiChance is true. At a stored difficulty of 3 or
 * more, it re-aims a moving non-Wball ball (above y -0.64) toward backHole at the same speed, and
 * it halts a slow Wball inside the trigger.
 */
using UnityEngine;

[System.Serializable]
public class HoleScripAI : MonoBehaviour
{
    public Transform backHole;
    public GameControl gameControl;
    private int difficulty;
    void Start () {
		difficulty=PlayerPrefs.GetInt("Difficult");
	}
    void OnTriggerEnter(Collider other)
    {
        // Only the direction changes: a ball at speed 4 leaves at speed 4 aimed at backHole.
        if(gameControl.aiChance==true && other.tag!="Wball" && other.GetComponent<Rigidbody>().velocity.magnitude>(0) && other.transform.position.y>-0.64f && difficulty >=3)
            other.GetComponent<Rigidbody>().velocity = (backHole.position - other.transform.position).normalized * other.GetComponent<Rigidbody>().velocity.magnitude;

        if (gameControl.aiChance == true && other.tag == "Wball")
        {
            // Uses the squared speed, so the cutoff is a speed of about 0.71.
            if(other.GetComponent<Rigidbody>().velocity.sqrMagnitude < 0.5f){ 
                other.GetComponent<Rigidbody>().velocity=Vector3.zero;
                other.GetComponent<Rigidbody>().angularVelocity =Vector3.zero;
            }
        }
    }
}
