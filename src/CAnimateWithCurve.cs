using UnityEngine;

/// <summary>
/// Base for curve-driven effects. Each frame the curve is sampled at Time.time, seconds since
/// startup rather than since enable, and passed to OnCurveEvaluation.
/// </summary>
public class CAnimateWithCurve : MonoBehaviour {

    public AnimationCurve _Curve;

    // Use this for initialization
    void Start () {

    }
	
    // Update is called once per frame
    void Update () {

        OnCurveEvaluation(_Curve.Evaluate(Time.time));

    }

    //This function will be called from update internally. Should be override to for user functionality
    public virtual void OnCurveEvaluation(float pEvaluatedValue)
    {

       
    }
}
