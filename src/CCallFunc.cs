using UnityEngine;


/// <summary>
/// Will Make a methodical callback method for Custom Made animation in a sequential manner.
/// </summary>
public class CCallFunc : CAction 
{
	//Delegate function to be helpful in a callback method for animations
	public delegate void CallBack();
	
	/// <summary>
	/// The animation complete call back. Will update
	/// </summary>
	public CCallFunc.CallBack animationCompleteCallBack;

	// Use this for initialization
	void Start ()
	{

	}

	//Will Attach the Call back function to base class
	public void actionWithCallBack(CCallFunc.CallBack pCompletionCallBack)
	{
		// Replaces any earlier callback. With null, completion only reaches the internal callback.
		animationCompleteCallBack = pCompletionCallBack;
	}

	//This will call run action on itself
	public override void runAction ()
	{
		// Completes as soon as it runs, so it acts as an instant step in a chain of actions.
		meState = ActionState.ActionRun;
		OnActionComplete ();
	}

	/// <summary>
	/// To handle the Action completion when the function is been called.
	/// </summary>
	protected override void  OnActionComplete()
	{
		meState = ActionState.ActionComplete;
		if (animationCompleteCallBack != null) {
			// The user callback runs before internalAnimationCallBack receives this action.
			animationCompleteCallBack();
		}
		
		if(internalAnimationCallBack != null)
		{
			internalAnimationCallBack(this);
		}
	}

}
