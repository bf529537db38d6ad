using UnityEngine;

/// <summary>
/// Runs in the editor. Ticking _saveCuePosition copies the cue ball position into the chosen
/// level's _cuePosition, then unticks itself.
/// </summary>
[ExecuteInEditMode]
public class Edit_CuePosition : MonoBehaviour {

    public int _saveAtIndex;
    public bool _saveCuePosition;
    public Transform _cueBall;
    public LevelManager _levelManager;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if(_saveCuePosition)
        {
            _levelManager._level[_saveAtIndex]._cuePosition = _cueBall.position;
            _saveCuePosition = false;
        }
	}
}
