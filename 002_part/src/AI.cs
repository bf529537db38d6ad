using UnityEngine;

/// <summary>
/// The computer's planned shot: the ball it aims at, the hole, the speed, and whether it is a bank
/// shot off a cushion.
/// </summary>
public class AI : MonoBehaviour
{
	public bool reflactionSelected;
	public string selectedObject;
	public Transform holeSelected;
	public float speedToGo;
}
