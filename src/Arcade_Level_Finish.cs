/*
 * Shows the level-complete screen. It lights one star texture per star earned, reports the finish
 * and then asks for a full-screen ad after half a second. It also routes Next, Restart and Menu
 * taps. A static counter asks for an app rating on every fifth entry animation.
 */
using UnityEngine;

public class Arcade_Level_Finish : GUIItemsManager
{
    private LevelManager 		_levelManager;
	private ArcadeGameHandler 	_arcadeHandler;
	private int 				m_currentLevel=0;
	
	public Texture 				_enableStar;
	public Texture 				_disableStar_alpha;
	public GUITexture[] 		_starGUITexture;
	/// <summary>
	/// Static, so the count outlives scene reloads within one run.
	/// </summary>
	private static int			miSuccessCount = 0;
	
	void Awake()
	{
	}
	
	void Start()
	{
		Init();
		LoadIconTray(true, true);
		_levelManager= GameObject.Find("LevelManager").GetComponent<LevelManager>();
		_arcadeHandler	= GameObject.Find("GameManager").GetComponent<ArcadeGameHandler>();
		m_currentLevel=_levelManager.GetLevel();
		// The level number is reported one-based, e.g. m_currentLevel 0 is sent as "Level 1
		// Finish".
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Flurry,"Level " + ( m_currentLevel+ 1 ).ToString() + " Finish",null);
		
		
		// _starGUITexture needs at least as many entries as the earned star count; entries past
		// that count keep their existing texture.
		for(int i=0;i<_levelManager._getStars;i++)
		{
			_starGUITexture[i].texture=_enableStar;
		}
		
		
		Debug.Log(LevelManager._LevelManager._stage + "_Level_" + (LevelManager._LevelManager.m_currentLevel + 1).ToString());
		
		ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Activate;
		
		// Invoked by name, so the method name ShowFullAds must not change.
		Invoke("ShowFullAds",0.5f);
	}
	
	void ShowFullAds()
	{
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, "3",null);	
	}
	
    public override void OnSelectedEvent( GUIItem item )
    {
        if(meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            if(item.name == "Next")
            {
				// Advances the stored level before showing InitialScreen for the next level.
				_levelManager.SetNextLevel(m_currentLevel+1);
				_screenManager.LoadScreen("InitialScreen");
            }
			else if(item.name == "Restart")
			{
				_levelManager.SetSameLevel(m_currentLevel);
				Application.LoadLevel(Application.loadedLevel);
				
			}
            else if(item.name == "Menu")
            {
				Application.LoadLevel("GUIScene");
            }
        }
    }
    
    public override void OnBackButton()
    {
		Application.LoadLevel("GUIScene");
    }
    
    public override void OnEntryAnimationCompleted()
    {
        miSuccessCount++;
        // The rating request fires on counts 5, 10 and so on, and the reset to 0 starts the next
        // cycle of five.
        if(miSuccessCount%5 == 0)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.RateApplication, string.Empty,null);
            miSuccessCount = 0;
        }
    }
    
    public override void OnExitAnimationCompleted()
    {
        DestroyLoadedIconTray();	
    }
	
	public void LoadIconTray(bool pIsBottom = true, bool isLandscape = true)
	{
	}
	
	public void DestroyLoadedIconTray()
	{
	}
}
