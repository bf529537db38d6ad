/// <summary>
/// The cue of the arcade (skill-shot) levels: UserControl, with each strike reported to
/// ArcadeGameHandler, which counts the shot and watches the balls until they stop.
/// </summary>
public class UserControl2 : UserControl
{
	public override void Update()
	{
		bool aiming = controlflag;
		base.Update();
		if (aiming && !controlflag)
			ArcadeGameHandler.instance.OnBallHit();
	}
}
