/*
 * Holds per-level setup data and runs the current level. The selected level comes from the
 * PlayerPrefs string "Selected_Stage_Level", in "stage_level" form, matched against each LevelInfo
 * name. Init spawns that level's ball set and resets the counters. During play, sinks, shots and
 * an optional timer are tracked, and the LEVEL_FINISH state or a game over is pushed to
 * ArcadeGameHandler. On finish, CheckForStar records the best star count and unlocks the following
 * level.
 */
using UnityEngine;

[System.Serializable]
public class LevelInfo
{
    public string _name;
    public GameObject _balls;
    public Vector3 _cuePosition;
    public int _ballsToSink;
    public int _shotsLimit;
    public bool _isTimeBased;
    public bool _isLastLevel;
    public float _timeLimit;// time limit if near to the time limit the game is over.
    /// <summary>
    /// These shot thresholds are compared against FinishedInShots in CheckForStar and in
    /// ArcadeGameHandler's tip banners.
    /// </summary>
    public int _shotsFor3Star;
    public int _shotsFor2Star;
    public int _shotsFor1Star;
}

public class LevelManager : MonoBehaviour {

    public LevelInfo[] _level;
    GameObject m_loadedBalls;
    public Transform _cueBall;
    public int m_currentLevel;
    public int _sinkCount;
    public int _cueLeft;
    public int _stage;
    public int _getStars;
    public float _timeLeft;
    public GUIText _textTimeLeft,_textCueLeft;
    public int FinishedInShots;

    public ArcadeGameHandler _arcadeGameHandler;
    public GamePlayArcade _gamePlay;

    public static LevelManager _LevelManager;

    // Use this for initialization
    void Start ()
    {
        _LevelManager = this;
        // For "2_3" the stage becomes 2. If no LevelInfo name matches, m_currentLevel keeps its
        // serialized value.
        string selectedStageLevel = PlayerPrefs.GetString("Selected_Stage_Level");
        string[] stageAndLevel = selectedStageLevel.Split('_');
        _stage = int.Parse(stageAndLevel[0]);
        for (int i=0;i<_level.Length;i++)
        {
            if(_level[i]._name == selectedStageLevel)
            {
                m_currentLevel = i;
                break;
            }
        }
        Init(m_currentLevel);
	}
	
	// Update is called once per frame
	void Update ()
    {

        // OnGameOver sets GAMEOVER, so the timer stops counting down after the first expiry.
        if (_arcadeGameHandler._currectState == ArcadeGameHandler._gameStates.RUNNING && _level[m_currentLevel]._isTimeBased)
        {
            _timeLeft -= Time.deltaTime;
            // The cast truncates, so 4.7 seconds shows "Time Left:4".
            _textTimeLeft.text = "Time Left:"+((int)_timeLeft).ToString();
            if (_timeLeft<=0)
            {
                _arcadeGameHandler._userControl.enabled = false;
                _arcadeGameHandler.OnGameOver();
            }
        }
	}
    public void ResetValues()
    {

    }

    public void Init(int level)
    {
        _sinkCount = 0;
        m_currentLevel = level;
        // The previous ball set is destroyed first, so only one spawned set exists at a time.
        if (m_loadedBalls != null)
        {
            Destroy(m_loadedBalls);
        }
        m_loadedBalls = Instantiate(_level[m_currentLevel]._balls, _level[m_currentLevel]._balls.transform.position, Quaternion.identity) as GameObject;
        _timeLeft = _level[m_currentLevel]._timeLimit;
        _cueLeft = _level[m_currentLevel]._shotsLimit;
        _textCueLeft.text = "Cue Left:" + _cueLeft.ToString();
        _cueBall.position = _level[m_currentLevel]._cuePosition;
        _gamePlay.start_Ball_startpos = _level[m_currentLevel]._cuePosition;
    }
    public void OnBallSink()
    {
        _sinkCount++;
        // Equality fires exactly when the target is reached, and later sinks don't re-trigger it.
        if(_sinkCount == _level[m_currentLevel]._ballsToSink)
        {
            _arcadeGameHandler._currectState = ArcadeGameHandler._gameStates.LEVEL_FINISH;
        }
    }
    public void SetCueLeft()
    {
        _cueLeft--;
        FinishedInShots++;
        _textCueLeft.text = "Cue Left:" + _cueLeft.ToString();
    }
    public int GetCueLeft()
    {
        return _cueLeft;
    }
    public int GetLevel()
    {
        return m_currentLevel;
    }
    /// <summary>
    /// Worked example: the selection "2_3" becomes "2_4", while a level flagged _isLastLevel moves
    /// to the next stage, as in "2_5" becoming "3_1".
    /// </summary>
    public void SetNextLevel(int nextLevel)
    {
        string selectedStageLevel = PlayerPrefs.GetString("Selected_Stage_Level");
        string[] stageAndLevel = selectedStageLevel.Split('_');
        int tempStage = int.Parse(stageAndLevel[0]);
        if (_level[m_currentLevel]._isLastLevel)
        {
            tempStage++;
            PlayerPrefs.SetString("Selected_Stage_Level", tempStage.ToString() + "_1");
        }
        else
        {
            nextLevel = int.Parse(stageAndLevel[1]);

            PlayerPrefs.SetString("Selected_Stage_Level", tempStage.ToString() + "_" + (nextLevel + 1).ToString());
        }
        Debug.Log(_stage.ToString() + "_Level_" + (m_currentLevel+2).ToString() + "_Lock");
    }
    /// <summary>
    /// Only changes the index; the balls and counters stay as they are until Init runs.
    /// </summary>
    public void SetSameLevel(int m_sameLevel)
    {
        m_currentLevel = m_sameLevel;
    }
    public void CheckForStar()
    {
        string selectedStageLevel = PlayerPrefs.GetString("Selected_Stage_Level");
        string[] stageAndLevel = selectedStageLevel.Split('_');
        int tempLevel = int.Parse(stageAndLevel[1]);
        // The key reads like "Stage_2Level_3_stars", and readers must build it the same way. A
        // replay keeps the best result.
        string starsKey = "Stage_" + _stage.ToString() + "Level_" + (tempLevel).ToString() + "_stars";
        // Worked example: with _shotsFor1Star = 6 and _shotsFor2Star = 4, 7 shots give 1 star, 5
        // shots give 2 stars and 3 shots give 3 stars.
        if (FinishedInShots >= _level[m_currentLevel]._shotsFor1Star)
        {
            _getStars = 1;
            
            PlayerPrefs.SetInt(starsKey, Mathf.Max(1, PlayerPrefs.GetInt(starsKey)));
        }
        else if (FinishedInShots >= _level[m_currentLevel]._shotsFor2Star && FinishedInShots < _level[m_currentLevel]._shotsFor1Star)
        {
            _getStars = 2;
            PlayerPrefs.SetInt(starsKey, Mathf.Max(2, PlayerPrefs.GetInt(starsKey)));
        }
        else if (FinishedInShots <= _level[m_currentLevel]._shotsFor3Star || FinishedInShots < _level[m_currentLevel]._shotsFor2Star)
        {
            _getStars = 3;
            PlayerPrefs.SetInt(starsKey, Mathf.Max(3, PlayerPrefs.GetInt(starsKey)));
        }
       // Unlock keys take the form "<stage>_Level_<n>_Lock". A last level unlocks level 1 of the
       // next stage.
       int tempStage = _stage;
        if (_level[m_currentLevel]._isLastLevel)
        {
            tempStage++;
            PlayerPrefs.SetInt(tempStage.ToString() + "_Level_1" + "_Lock", 1);
        }
        else
        {
            int tempStageLevel = int.Parse(stageAndLevel[1]);
            tempStageLevel += 1;
            PlayerPrefs.SetInt(_stage.ToString() + "_Level_" + (tempStageLevel).ToString() + "_Lock", 1);
        }
    }
}
