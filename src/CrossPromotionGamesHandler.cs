using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One promoted game: its icon, name, description and store page.
/// </summary>
[System.Serializable]
public class PromotedGame
{
	public Sprite _Icon;
	public string _Name;
	public string _Description;
	public string _GameURL;
}

/// <summary>
/// The games promoted in the scene, listed in _lFinalGamesList. A scene without one gets an empty
/// list on first use.
/// </summary>
public class CrossPromotionGamesHandler : MonoBehaviour
{
	public List<PromotedGame> _lFinalGamesList = new List<PromotedGame>();

	private static CrossPromotionGamesHandler mInstance;

	public static CrossPromotionGamesHandler Instance
	{
		get
		{
			if (mInstance == null)
				mInstance = new GameObject("CrossPromotionGamesHandler").AddComponent<CrossPromotionGamesHandler>();
			return mInstance;
		}
	}

	public CrossPromotionGamesHandler GetPromotedGames
	{
		get { return this; }
	}

	void Awake()
	{
		mInstance = this;
	}

	public int GetPromotedGamesCount()
	{
		return _lFinalGamesList.Count;
	}
}
