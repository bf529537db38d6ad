using UnityEngine;

/// <summary>
/// Base of the game's custom UI actions (colour fades, callbacks). An action starts idle, runs from
/// runAction, and on completion tells internalAnimationCallBack, through which a chain of actions
/// goes on to the next one.
/// </summary>
public class CAction : MonoBehaviour
{
	public enum ActionState
	{
		ActionIdle,
		ActionRun,
		ActionComplete
	}

	public delegate void ActionCallBack(CAction pAction);

	/// <summary>
	/// Seconds the action takes.
	/// </summary>
	public float _Duration;

	/// <summary>
	/// The action advances itself each frame; otherwise its owner calls setCompletion.
	/// </summary>
	public bool _SelfUpdate = true;

	/// <summary>
	/// Advance by the frame's time rather than by a fixed step per frame.
	/// </summary>
	public bool _FrameRateDependant;

	public ActionState meState = ActionState.ActionIdle;

	public ActionCallBack internalAnimationCallBack;

	public virtual void runAction()
	{
		meState = ActionState.ActionRun;
	}

	/// <summary>
	/// Sets how far the action has gone, from 0 to 1.
	/// </summary>
	public virtual void setCompletion(float completion)
	{
	}

	protected virtual void OnActionComplete()
	{
		meState = ActionState.ActionComplete;
		if (internalAnimationCallBack != null)
		{
			internalAnimationCallBack(this);
		}
	}
}
