/*
 * Coordinates one arcade shot cycle and holds the game state. OnBallHit disables gameplay input,
 * uses up a cue and tells CheckForVelocity that balls are moving. When every ball has settled,
 * CheckForVelocity calls OnBallsStop, which decides among game over, level finish and preparing
 * the next shot. LevelManager shares _currectState: it sets LEVEL_FINISH when enough balls sink
 * and calls OnGameOver when the timer runs out. The camera flags chosen by SetUserCamera or
 * SetTopCamera only reach the actual Camera components at the next OnBallsStop.
 */
using UnityEngine;

public class ArcadeGameHandler : MonoBehaviour {


    public enum _gameStates
    {
        NOT_STARTED,
        PAUSED,
        RUNNING,
        RESTART,
        GAMEOVER,
        /// <summary>
        /// LEVEL_FINISH is written by LevelManager.OnBallSink during a shot and is only acted on
        /// once the balls stop.
        /// </summary>
        LEVEL_FINISH,
    }
    //Camera mode for the game 

    public bool m_isTopCameraEnable;
    public bool m_isUserCameraEnable;
    public Camera _userCamera,_topCamera;

    public GameObject _cueLeftBG;
    public GameObject _cueLeftText;

    public AudioSource bgVolume;
    
    public CheckForVelocity _checkVelocity;
    public UserControl2 _userControl;
    public GamePlayArcade _gamePlay;
    public CueBallManager _cueManager;
    public LevelManager _levelManager;
    public ScreenManager _screenManager;
    public TipsBannerManager _tipsBannerManager;

    /// <summary>
    /// Assigned in Start, so it is null for any caller that runs before this component's Start.
    /// </summary>
    public static ArcadeGameHandler instance;

    public _gameStates _currectState;
    public bool isCueSinked;


    // Use this for initialization
    void Start ()
    {
        instance = this;
        // PlayerPrefs.GetFloat returns 0 when the key was never saved, which mutes the music.
        bgVolume.volume = PlayerPrefs.GetFloat("MusicVolume");
        SetUserCamera();
    }
    public void OnBallHit()
    {
        _checkVelocity.SetBallsMoving(true);
        _gamePlay.enabled = false;
        _levelManager.SetCueLeft();
        _screenManager.mcurGUIItemsManager.CloseCurrentScreen();
    }
    public void OnBallsStop()
    {
        // A collision count of zero means the cue ball touched nothing on this shot. OnGameOver
        // sets GAMEOVER, so every later branch in this method is skipped.
        if (_cueManager.m_collsionCount == 0 && _currectState!=_gameStates.GAMEOVER)//if there is no hit to cue ball game over
        {
            OnGameOver();
        }

        // A finished level takes priority over the remaining cue count, even when no cues are
        // left.
        if (_currectState == _gameStates.LEVEL_FINISH)
        {
            OnLevelFinish();
        }
        // if cue left for level , reset cue ball and enable touch ,game play script
        else if (_levelManager._cueLeft > 0 && _currectState != _gameStates.GAMEOVER)
        {
            _cueManager.ResetCueBall();
            _cueManager.SetRenderEnable();
            // The collision count is cleared here so that the zero check above judges only the
            // next shot.
            _cueManager.ResetCollisionCount();

            _userControl.enabled = true;
            _gamePlay.enabled = true;

            if (m_isUserCameraEnable)
            {
                _userCamera.enabled = true;
                _topCamera.enabled = false;
            }
            else
            {
                _userCamera.enabled = false;
                _topCamera.enabled = true;
            }
            CheckTipsConditionAndSend();
            // _check stays false from the last stop, so no new stop is detected until OnBallHit
            // arms it again.
            _checkVelocity.SetBallsMoving(false);
            _screenManager.LoadScreen("GameplaySceen");
        }

        // player lost all ball, game over
        else if (_currectState != _gameStates.GAMEOVER)
        {
            OnGameOver();
            return;
        }
    }

    public void SetUserCamera()
    {
        m_isUserCameraEnable = true;
        m_isTopCameraEnable = false;

        // Switching to the user camera hides banner ads, while the top camera requests a bottom
        // banner.
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty, null);
    }
    public void SetTopCamera()
    {
        m_isUserCameraEnable = false;
        m_isTopCameraEnable = true;

        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Banner_Bottom_Ads, string.Empty, null);
    }


    // Called when gameplay is disturbed due to alt-tab (maximize and restored back).
    public void OnGamePause()
    {
        _userControl.enabled = false;
        _gamePlay.enabled = false;

        _currectState = _gameStates.PAUSED;
    }

    // Called when game play is back to track due to alt-tab  (maximize and restored back).
    public void OnGameResume()
    {
        _userControl.enabled = true;
        _gamePlay.enabled = true;

        _currectState = _gameStates.RUNNING;
    }

    // level is not completed on time limit
    public void OnGameOver()
    {
        _currectState = _gameStates.GAMEOVER;
        Debug.Log("Level Failed");
        // With cues remaining, a game over is treated as a foul. GameObject.Find only sees active
        // objects, so ArcadeFoul is loaded only if no active one exists yet.
        if (_levelManager._cueLeft <= 0)
        {
            _screenManager.LoadScreen("LevelFailedScreen");
        }
        else
        {
            Debug.Log("Tester Foul Ball");
            GameObject foulScreen= GameObject.Find("ArcadeFoul");
            if(foulScreen == null)
            {
                _screenManager.LoadScreen("ArcadeFoul");
            }

        }
        _cueLeftBG.SetActive(false);
        _cueLeftText.SetActive(false);
    }

    // when cue is sinked call this function
    public void OnCueSink()
    {
        isCueSinked = true;
    }

    // level is finished user done drills with cueball, show the level done screen.
    // if the level is lastlevel show last level finish
    public void OnLevelFinish()
    {

        // Sinking the cue ball turns a would-be level finish into a game over.
        if (!isCueSinked)
        {
            _currectState = _gameStates.LEVEL_FINISH;

            // With 10 levels, index 9 is the last one and loads Last_LevelFinish.
            if (_levelManager.GetLevel() == _levelManager._level.Length - 1)
            {
                _screenManager.LoadScreen("Last_LevelFinish");
            }
            else
            {
                _screenManager.LoadScreen("LevelFinishScreen");
            }
            // CheckForStar reads FinishedInShots, so it must run after the shot count was updated
            // in OnBallHit.
            _levelManager.CheckForStar();
            _cueLeftBG.SetActive(false);
            _cueLeftText.SetActive(false);
        }
        else
        {
            OnGameOver();
        }
    }
    /// <summary>
    /// Reloads the level data and balls, then restores the user camera and re-enables play without
    /// waiting for a shot.
    /// </summary>
    public void JumpNextLevel(int updateLevel)
    {
        _levelManager.Init(updateLevel);
        SetUserCamera();
        _currectState = _gameStates.RUNNING;
        _gamePlay.enabled = true;
    }

    //Function to be called to send tip in case of multiple shots pending
    private void CheckTipsConditionAndSend()
    {
        // Worked example: with _shotsFor2Star = 5 and FinishedInShots = 2, the check 2 < 4 holds
        // and the banner reads "2 Cue Balls Left for 3 Stars". If no branch matches, no banner is
        // shown.
        int levelNo = _levelManager.GetLevel();
        int finishedIn = 0;

        if (_levelManager.FinishedInShots < _levelManager._level[levelNo]._shotsFor2Star - 1)
        {
            finishedIn = _levelManager._level[levelNo]._shotsFor2Star - (_levelManager.FinishedInShots + 1);
            _tipsBannerManager.CreateBanner(finishedIn.ToString() + " Cue Balls Left for 3 Stars");
        }
        else if (_levelManager.FinishedInShots < _levelManager._level[levelNo]._shotsFor1Star - 1)
        {
            finishedIn = _levelManager._level[levelNo]._shotsFor1Star - (_levelManager.FinishedInShots + 1);
            _tipsBannerManager.CreateBanner(finishedIn.ToString() + "  Cue Balls Left for 2 Stars");
        }
        else if (_levelManager.FinishedInShots < _levelManager._level[levelNo]._shotsFor1Star)
        {
            finishedIn = _levelManager._level[levelNo]._shotsFor1Star - _levelManager.FinishedInShots;
            _tipsBannerManager.CreateBanner(finishedIn.ToString() + " Cue Balls Left for 1 Stars");
        }
    }
}
