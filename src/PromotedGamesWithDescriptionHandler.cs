/*
 * Runs a promotion banner that shows one promoted game at a time and slides between a resting spot
 * at the top or bottom screen edge and a hidden spot past that edge. Start hides the object when
 * no games are promoted, places the panel and builds a shuffled order of game indices.
 * InitializeData fills the icon, title and description and schedules the slide-out 3 seconds
 * later. Update moves the panel by the current animation state. When the panel reaches the hidden
 * spot, it loads the next game and slides back in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PromotedGamesWithDescriptionHandler : PromotedGamesScroller
{
	[SerializeField]private float _AnimationDistance;
	[SerializeField]private float _AnimationSpeed;
	[SerializeField]private ePanalAnimationType PanelAnimationType;
	Vector3 mPanelInitPos ;
	Vector3 mPanelTargetPos;
	[SerializeField]RectTransform mPanel;
	[SerializeField]Image _Icon;
	[SerializeField]Text _Title;
	[SerializeField]Text _Description;
	int mSelectedGameId;
	int uniqueRandomGameIdsIndex = 0;
	List <int>uniqueRandomGameIds = new List<int>();

	int offset=1;

	private void Start()
	{
		init();

		if(CrossPromotionGamesHandler.Instance.GetPromotedGamesCount().Equals(0))
		{
			gameObject.SetActive(false);
			return;
		}

		float defaultOffset = 10.0f;
		float heightOfPanel =  mPanel.rect.height *( Screen.height / _RefScreenHeight );
		// The hidden spot is the scaled panel height plus 10 units beyond the resting spot, so the
		// panel clears the screen edge.
		_AnimationDistance = heightOfPanel + defaultOffset;

		if(PanelPlacementType == ePlacementType.Up)
		{
			Vector3 InitialPos = new Vector3(Screen.width*0.5f, Screen.height- heightOfPanel*0.56f,0);
			mPanel.position = InitialPos;
			mPanelInitPos =mPanel.position;
			mPanelTargetPos = mPanelInitPos + new Vector3(0,_AnimationDistance,0);
		}
		else
		{
			Vector3 InitialPos = new Vector3(Screen.width*0.5f, heightOfPanel*0.56f,0);
			mPanel.position = InitialPos;
			mPanelInitPos = mPanel.position;
			mPanelTargetPos = mPanelInitPos - new Vector3(0,_AnimationDistance,0);
		}

		SetRandomUniqueGameIds();

	}

	/**
		Sets the random unique game ids.
	**/
	void SetRandomUniqueGameIds()
	{
		bool bFound = false;
		int randomId = 0;

		int games = CrossPromotionGamesHandler.Instance.GetPromotedGames._lFinalGamesList.Count;
		uniqueRandomGameIds.Clear();

		// Draws until every index from 0 to games-1 is present, which gives a random order. For
		// example, with 3 games, draws of 1, 1, 0, 2 give [1, 0, 2].
		while (!bFound) {
			
			randomId = Random.Range (0, games);
			
			if(!uniqueRandomGameIds.Contains(randomId))
			{
				uniqueRandomGameIds.Add(randomId);
			}
			
			if(uniqueRandomGameIds.Count.Equals(games))
			{
				bFound =true;
			}
			
			
		}
		InitializeData ();
	}

	/**
	 * Initializes the data.
	 */ 
	public override void InitializeData()
	{
		mSelectedGameId =GetRandomGameId();
			
		// An index beyond the current list rebuilds the order, and that rebuild calls this method
		// again.
		if (mSelectedGameId >= CrossPromotionGamesHandler.Instance.GetPromotedGames._lFinalGamesList.Count) {
			SetRandomUniqueGameIds();
			return;
		}
		
		_Icon.sprite = CrossPromotionGamesHandler.Instance.GetPromotedGames._lFinalGamesList [mSelectedGameId]._Icon;
		_Title.text =  CrossPromotionGamesHandler.Instance.GetPromotedGames._lFinalGamesList [mSelectedGameId]._Name;
		_Description.text =	  CrossPromotionGamesHandler.Instance.GetPromotedGames._lFinalGamesList [mSelectedGameId]._Description;	

		// The delayed switch to Out is what Update acts on to start the next cycle.
		Invoke("ChangeAnimationState",3.0f);

	}
	void ChangeAnimationState()
	{
		PanelAnimationType =ePanalAnimationType.Out;
	}

	int GetRandomGameId()
	{
		int RandomGameId = 0;

		// Wraps back to the start, so the same shuffled order repeats.
		if (uniqueRandomGameIdsIndex >= uniqueRandomGameIds.Count) {
			uniqueRandomGameIdsIndex = 0;
		}
		
		RandomGameId = uniqueRandomGameIds [uniqueRandomGameIdsIndex];
		uniqueRandomGameIdsIndex++;
		
		return RandomGameId ;
	}

	void OnSelectedEvent()
	{
		// Opens the link of the game currently filled into the panel.
		Application.OpenURL(CrossPromotionGamesHandler.Instance.GetPromotedGames._lFinalGamesList [mSelectedGameId]._GameURL);
	}

	void Update()
	{
		switch(PanelAnimationType)
		{
			case ePanalAnimationType.In:
				InAnimation();
				break;

			case ePanalAnimationType.Out:
				OutAnimation();
				break;
		}

	}

	void OutAnimation()
	{
		mPanel.position  =Vector3.MoveTowards(mPanel.position,mPanelTargetPos, _AnimationSpeed * Time.deltaTime );

		if(PanelPlacementType == ePlacementType.Up)
		{
			// Within 1 unit of the target, the panel snaps to it, and the content is swapped while
			// it is hidden.
			if(mPanel.position.y >= mPanelTargetPos.y -offset )
			{
				mPanel.position = mPanelTargetPos;
				PanelAnimationType = ePanalAnimationType.In;
				InitializeData();
			}

		}
		else
		{
			if(mPanel.position.y <= mPanelTargetPos.y +offset )
			{
				mPanel.position = mPanelTargetPos;
				PanelAnimationType = ePanalAnimationType.In;
				InitializeData();
			}
		}

	}

	void InAnimation()
	{
		mPanel.position  =Vector3.MoveTowards(mPanel.position,mPanelInitPos, _AnimationSpeed * Time.deltaTime );

		if(PanelPlacementType == ePlacementType.Up)
		{
			if(mPanel.position.y <= mPanelInitPos.y +offset )
			{
				mPanel.position = mPanelInitPos;
				// None leaves the panel still until the next scheduled Out.
				PanelAnimationType = ePanalAnimationType.None;
			}

		}
		else
		{
			if(mPanel.position.y >= mPanelInitPos.y -offset )
			{
				mPanel.position = mPanelInitPos;
				PanelAnimationType = ePanalAnimationType.None;
			}
		}

	}
	void OnDestroy()
	{
		StopCoroutine("InitiaLizeData");
	}
}
