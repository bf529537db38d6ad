/*
 * Shows the arcade level-failed menu: Restart reloads the current scene at the same level, and
 * Menu or Back returns to GUIScene.
 */
using UnityEngine;

public class Arcade_Level_Failed :GUIItemsManager
{
    private LevelManager 		_levelManager;
	private ArcadeGameHandler 	_arcadeHandler;
	private int 				m_currentLevel=0;
	
	void Awake()
	{
		// Sent in Awake, so the full-screen ad request goes out before Start looks up the
		// managers.
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, "3",null);
	}
	
	void Start()
	{
		Init();
		_levelManager= GameObject.Find("LevelManager").GetComponent<LevelManager>();
		_arcadeHandler	= GameObject.Find("GameManager").GetComponent<ArcadeGameHandler>();
		m_currentLevel=_levelManager.GetLevel();
	}
	
    public override void OnSelectedEvent( GUIItem item )
    {
        // Taps are ignored until the menu has settled.
        if(meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            if(item.name == "Restart")
            {
				// Stores the level before the reload so that the reloaded scene plays it again.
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
}
