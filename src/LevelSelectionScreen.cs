using UnityEngine;

/// <summary>
/// Pages through stages of level buttons. Start reads the saved stage index, unlocks level 1 of
/// stage 1, refreshes every SetStars entry and sets the page label and arrow images. Next and Prvs
/// move the page within 0.._totalStages-1 and update the stars, label, arrows and background.
/// Tapping "Level_N" opens InitialScreen only if that level's lock key in PlayerPrefs is 1. Back
/// and Home reload the scene, or go to Supplies when _isFormSupply is set.
/// </summary>
public class LevelSelectionScreen : GUIItemsManager
{
	
	public SetStars[] 	_setStars;
	public int			_currentStage;
	public int 			_totalStages;
	public bool 		_isFormSupply;
	public GUIText 		_levelPageText;
	
	public GUIText 		_samleChampionText;
	
	public Texture2D 	_alphaImage;
	public Texture2D 	_nextImage;
	public Texture2D 	_previousImage;
	public Texture2D[] 	_levelBGImages;
	public GUITexture 	_nextButtonImage;
	public GUITexture 	_previousButtonImage;
	public GUITexture 	_levelsBG;
	public GUIItemButton _nextButton;
	public GUIItemButton _previousButton;
	public static LevelSelectionScreen _Instance;
	
	void Start()
	{
		_Instance=this;
		Init();
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty,null);
		// The stage index is 0-based and returns 0 when the key was never saved.
		_currentStage=PlayerPrefs.GetInt("Stage_Index");
		// Set on every start, so level 1 of stage 1 is always playable.
		PlayerPrefs.SetInt("1_Level_1_Lock",1);
		SetNextStage(_currentStage);
		_levelPageText.text =(_currentStage+1).ToString() + "/" + _totalStages.ToString();
		SetLeftRightButtons();
	}
	
	public void LoadIconTray(bool pIsBottom = true, bool isLandscape = true)
	{
	}
	
    public override void OnSelectedEvent( GUIItem item )
    {
        if(meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
			if(item.name=="Next")
			{
				// The index is clamped at the last stage, but the refresh below still runs.
				if(_currentStage < _totalStages-1)
				{
					_currentStage++;
				}
				SetNextStage(_currentStage);
				Debug.Log(_currentStage);
				_levelPageText.text =(_currentStage+1).ToString() + "/" + _totalStages.ToString();
				
				SetLeftRightButtons();
				// _levelBGImages needs one texture per stage index.
				_levelsBG.texture = _levelBGImages[_currentStage];
				
			}
			
			else if(item.name=="Prvs")
			{
				if(_currentStage > 0 )
				{
					_currentStage--;
				}
				SetPreviousStage(_currentStage);
				_levelPageText.text =(_currentStage+1).ToString() + "/" + _totalStages.ToString();
				
				
				SetLeftRightButtons();
				_levelsBG.texture = _levelBGImages[_currentStage];
				
			}
			else if(item.name=="Home")
			{
				if(!_isFormSupply){
				Application.LoadLevel(Application.loadedLevel);
				}else{
					_screenManager.LoadScreen("Supplies");
				}
			}
			else if(item.name == "GoToSupplies")
			{
				_screenManager.LoadScreen("Supplies");
			}
            else 
            {
				for(int i=0;i<_setStars.Length;i++)
				{
					// Button names are one-based, e.g. stage index 0 and button Level_3 read the
					// key "1_Level_3_Lock" and, if it is 1, save "1_3".
					if(item.name=="Level_"+(i+1).ToString())
					{
						if(PlayerPrefs.GetInt((_currentStage+1).ToString()+ "_Level_" + (i+1).ToString()+"_Lock")==1)
						{
							PlayerPrefs.SetString("Selected_Stage_Level",(_currentStage+1).ToString() + "_" + (i+1).ToString());
						
							_screenManager.LoadScreen("InitialScreen");
							// Stops at the first match; a locked level does nothing.
							break;
							
						}
					}
				}
            }
        }
	}
	
    public override void OnBackButton()
    {
		if(!_isFormSupply){
		Application.LoadLevel(Application.loadedLevel);
		}else{
			_screenManager.LoadScreen("Supplies");
		}
    }
	
	void SetNextStage(int m_stage)
	{
		for(int i=0;i<_setStars.Length;i++)
		{
			_setStars[i].SetStarsOnLevel(m_stage);
		}
	}
	
	void SetPreviousStage(int m_stage)
	{
		for(int i=0;i<_setStars.Length;i++)
		{
			_setStars[i].SetStarsOnLevel(m_stage);
		}
	}
	
	void SetLeftRightButtons()
	{
		// At either end, every state of that arrow becomes _alphaImage, which hides it without
		// disabling the button.
		if(_currentStage == _totalStages-1)
		{
			_nextButton._texNormalState = _alphaImage;
			_nextButton._texDisabledState = _alphaImage;
			_nextButton._texSelectedState = _alphaImage;
			_nextButton._texHoverState = _alphaImage;
			
			_nextButtonImage.texture = _alphaImage;
		}else
		{
			_nextButton._texNormalState = _nextImage;
			_nextButton._texDisabledState = _nextImage;
			_nextButton._texSelectedState = _nextImage;
			_nextButton._texHoverState = _nextImage;
			_nextButtonImage.texture = _nextImage;
		}
		
		if(_currentStage == 0)
		{
			_previousButton._texNormalState = _alphaImage;
			_previousButton._texDisabledState = _alphaImage;
			_previousButton._texSelectedState = _alphaImage;
			_previousButton._texHoverState = _alphaImage;
			_previousButtonImage.texture = _alphaImage;
		}else
		{
			_previousButton._texNormalState = _previousImage;
			_previousButton._texDisabledState = _previousImage;
			_previousButton._texSelectedState = _previousImage;
			_previousButton._texHoverState = _previousImage;
			_previousButtonImage.texture = _previousImage;
		}
		_samleChampionText.text="Sample Champion Set " + (_currentStage+1).ToString(); 
	}	
}
