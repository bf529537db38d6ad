using UnityEngine;

/// <summary>
/// Screen with no behaviour of its own beyond the base Init on Start.
/// </summary>
public class Empty : GUIItemsManager
{

	// Use this for initialization
	void Start ()
	{
		Init ();

	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
