/*
 * Fills the pre-level screen from the saved "Selected_Stage_Level" key. It shows the stage and
 * shot number and, from the matching StarsAndShotsInfo entry, the shot target for each star. Let's
 * Play saves a scene index chosen by the selected room and loads TempScene.
 */
using UnityEngine;

public class InitialScreen : GUIItemsManager
{
	public GUIText 		_star_1_text;
	public GUIText 		_star_2_text;
	public GUIText 		_star_3_text;
	public GUIText 		_stage_text;
	public GUIText 		_level_text;
	 public StarsAndShotsInfo[] 	_stage_levels;
	
	void Start()
	{
		Init();
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Hide_Banner_Ads, string.Empty,null);
		string  m_level=PlayerPrefs.GetString("Selected_Stage_Level");
		string[] m_levelsArray;
		// The key is "stage_level", e.g. "2_3" shows "Stage 2" and "Skill Shot  #3"; without an
		// underscore, index 1 does not exist.
		m_levelsArray=m_level.Split('_');
		_stage_text.text = "Stage " + m_levelsArray[0];
		_level_text.text = "Skill Shot" + "  #" + m_levelsArray[1];
		
		//Setting Texts..
		
		for(int i=0;i<_stage_levels.Length;i++)
		{
			if(PlayerPrefs.GetString("Selected_Stage_Level")==_stage_levels[i].stage_level)
			{
				_star_1_text.text ="Clear In " + _stage_levels[i]._shotsFor1Star.ToString() + " Shots";
				// The 2-star target is one shot fewer than the 1-star target, e.g. 1-star 6 gives
				// "Clear In 5 Shots".
				_star_2_text.text ="Clear In " + (_stage_levels[i]._shotsFor1Star -1).ToString()+ " Shots";
				if(_stage_levels[i]._shotsFor3Star >1)
				{
					_star_3_text.text ="Clear In " + (_stage_levels[i]._shotsFor2Star -1).ToString() + " Shots";
				}
				else
				{
					_star_3_text.text="Clear In " + (_stage_levels[i]._shotsFor2Star -1).ToString() + " Shots";
				}
			}
		}
	}
	
	public override void OnSelectedEvent( GUIItem item )
    {
        if(meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            if(item.name == "Let's Play")
            {
				int m_index=5 ;
				
				// Room 1 stores index 5; any other value stores 7.
				if(PlayerPrefs.GetInt("Room_Selected")==1)
				{
					m_index = 5;
				}
				else
				{
					m_index = 7;
				}
				
				PlayerPrefs.SetInt("LevelToLoad", m_index);
				Application.LoadLevel("TempScene");
				
			}
			
        }
	}
	
    public override void OnBackButton()
    {
		_screenManager.LoadScreen("MainScreen");
    }
}

/// <summary>
/// Serializable, so the entries can be edited in the inspector; stage_level must match the saved
/// "stage_level" string exactly.
/// </summary>
[System.Serializable]
public class StarsAndShotsInfo
{
	public string stage_level;
	public int _shotsFor1Star ;
	public int _shotsFor2Star ;
	public int _shotsFor3Star ;
}
