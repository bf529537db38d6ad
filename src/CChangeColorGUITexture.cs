using UnityEngine;

/// <summary>
/// To Change the Color of the GUI When called. This can be used for Icons in Garage etc
/// </summary>
public class CChangeColorGUITexture : CAction
{
	/// <summary>
	/// The Target Texture that need to Change the color.
	/// </summary>
	public GUITexture _TargetTexture;

	/// <summary>
	/// The _Start color Will Collect the Color that need to be retained before you Animate.
	/// </summary>
	public Vector4 _StartColor = new Vector4 (0, 0, 0, 0);
	
	/// <summary>
	/// The Destination Color that need to be Applied When the Start point completed.
	/// </summary>
	public Vector4 _DestinationColor = new Vector4 (0, 0, 0, 0);

    /// <summary>
    /// It will be the Intermidiate animation
    /// </summary>
    private Color mColor = new Color(0,0,0,0);

	/// <summary>
	/// The Normalized Color data which will be applied along with the progression factor to get the new color.
	/// </summary>
	private Vector4 mvNormalized = new Vector4 (0, 0, 0, 0);

	/// <summary>
	/// The vector color4d as float.
	/// </summary>
	private Vector4 mvColor4d = new Vector4 (0, 0, 0, 0);

	/// <summary>
	/// The Total distance Magnitude between source and destination
	/// </summary>
	private float mfDistanceMagnitude = 0.0f;

	/// <summary>
	/// The mf completion amount applied.
	/// </summary>
	private float mfCompletion = 0.0f;

	/// <summary>
	/// The mf rate progression for the color
	/// </summary>
	private float mfRate = 0.0f;

	/// <summary>
	/// Sets the color action and the source target to change the color
	/// </summary>
	/// <param name="pTexture">P texture.</param>
	/// <param name="toColor">To color.</param>
	/// <param name="duration">Duration.</param>
	public void actionWith (GUITexture pTexture, Color pEndColor, float pDuration)
	{
		// Only the end colour is stored here. The start colour is read from the texture when
		// runAction runs.
		_DestinationColor.Set (pEndColor.r, pEndColor.g, pEndColor.b, pEndColor.a);
		_Duration = pDuration;
		_TargetTexture = pTexture;
	}
	
	/// <summary>
	/// This will run the action initially to setup the completion update
	/// </summary>
	public override void runAction ()
	{
		// Without a target nothing runs and no completion fires.
		if (_TargetTexture == null)
						return;
		//Initially save the Start Color
		Color lColorComp = _TargetTexture.color;
		_StartColor.Set (lColorComp.r,lColorComp.g,lColorComp.b,lColorComp.a);

		// Zero or negative duration jumps straight to the end colour and completes now.
		if (_Duration <= 0.0f) {
			_TargetTexture.color = _DestinationColor;
			OnActionComplete ();
		} else {
			meState = ActionState.ActionRun;
			// Completion per second, so _Duration 2 gives 0.5.
			mfRate = 1.0f / _Duration;
			// The difference is split into a unit direction and a length so setCompletion can
			// rebuild start + completion * (end - start).
			mvNormalized.Set (_DestinationColor.x - _StartColor.x, _DestinationColor.y - _StartColor.y, _DestinationColor.z - _StartColor.z, _DestinationColor.w - _StartColor.w);
			mfDistanceMagnitude = Mathf.Sqrt (Vector4.SqrMagnitude (mvNormalized));
			mvNormalized = Vector4.Normalize (mvNormalized);
			mfCompletion = 0.0f;
			mvColor4d.Set(_StartColor.x,_StartColor.y,_StartColor.z,_StartColor.w) ;
		}
	}
	
	/// <summary>
	/// The set progression to be called when the animation runs
	/// </summary>
	/// <param name="completion">Completion.</param>
	public override void setCompletion (float completion)
	{
		// Fading start (1,1,1,0) to end (1,1,1,1) at completion 0.5 gives 1 * (0,0,0,1) * 0.5 +
		// start = (1,1,1,0.5).
		mvColor4d.Set (mfDistanceMagnitude*mvNormalized.x, mfDistanceMagnitude*mvNormalized.y, mfDistanceMagnitude*mvNormalized.z, mfDistanceMagnitude*mvNormalized.w);

		mvColor4d.Set(completion*mvColor4d.x, completion*mvColor4d.y, completion*mvColor4d.z, completion*mvColor4d.w);

		mvColor4d.Set(_StartColor.x + mvColor4d.x, _StartColor.y + mvColor4d.y, _StartColor.z + mvColor4d.z, _StartColor.w + mvColor4d.w);

        mColor.r = mvColor4d.x;
		mColor.g = mvColor4d.y;
		mColor.b = mvColor4d.z;
		mColor.a = mvColor4d.w;

		_TargetTexture.color = mColor;
	}
	
	//Function to animate in frame basis
	private void performAction ()
	{
		// Clamped to 1 on the last step so the final colour is exactly the destination before
		// completion fires.
		if (mfCompletion >= 0.0f && mfCompletion < 1.0f) {
			setCompletion (mfCompletion);
		} else if (mfCompletion >= 1.0f) {
			mfCompletion = 1.0f;
			setCompletion (mfCompletion);
			OnActionComplete ();
		}
	}

	//animate
	void Update ()
	{
		// Runs only with _SelfUpdate. Otherwise the caller drives setCompletion.
		if (_SelfUpdate && meState == ActionState.ActionRun) {
			if (!_FrameRateDependant) {
				// Adds a fixed 0.02 per frame, so a 1-second fade takes 50 frames whatever the
				// frame rate.
				mfCompletion += 0.02f * mfRate;
			} else {
				mfCompletion += Time.deltaTime * mfRate;
			}

			performAction ();
		}
	}
}
