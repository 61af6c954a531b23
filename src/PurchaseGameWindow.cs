/*
 * Shows the purchase offer for one game. The static Open fills in the title, the paged description
 * and the price from localization and the game's config, then may show tutorial tooltips. Dragging
 * the description flips pages. The purchase button either buys and starts the game or opens the
 * shop page for the missing currency, and then hides the window. Handlers are added in OnEnable
 * and removed in OnDisable, so each activation attaches exactly one of each.
 */
using System;
using DarkTonic.MasterAudio;
using UnityEngine;

public class PurchaseGameWindow : BaseWindow
{ 
	[SerializeField] private UILabel _title;
	[SerializeField] private UILabel _description;	
	[SerializeField] private UIWidget _descriptionContainer;
	[SerializeField] private UILabel _priceLabel;
	[SerializeField] private GameObject _purchaseButton;
	[SerializeField] protected UIWidget _draggable;
	
	[Space]
	[SerializeField] private float _dragThreshold = 1;
	[SerializeField] [SoundGroup] private string _swipeSound = "[None]";
    [SerializeField] private UIBreadcrumbs _breadcrumbs;
	
	
	/// <summary>
	/// Index of the page shown. OnEnable resets it to 0, and ProcessDrag keeps it between 0 and
	/// _descriptions.Length - 1.
	/// </summary>
	int _currentPage = 0;
	string[] _descriptions;
	string _gameName;
	GameInfo _gameInfo;
	GameType _gameType;
	
	public static void Open( string gameName, GameType gameType )
	{          
		GameInfo gameInfo = GamesSystem.GamesConfig.GetGameInfo( gameName );
		
		var window = UI.ShowWindow<PurchaseGameWindow> ( "PurchaseGameWindow", false );
		
		// Set before the Update calls and before ProcessBonuses, because PurchaseHandler and
		// ProcessBonuses rely on these fields and on _descriptions.
		window._gameName = gameName;
		window._gameInfo = gameInfo;
		window._gameType = gameType;
		
		window.UpdateTitle ( Localization.Get ( gameName + "_Name" ) );
		window.UpdateDescription ( Localization.Get ( gameName + "_Desc" ) );
		// A Gold cost of 300 reads "[G] 300". Any other currency gets the "[D]" prefix.
		window.UpdatePrice ( (gameInfo.Cost.Currency == Currency.Gold ? "[G]" : "[D]") + " " + gameInfo.Cost.Value );
		
		// Runs after UpdateDescription, because the swipe hint depends on the page count.
		window.ProcessBonuses ();
	}
	
	protected void OnEnable()
	{
		_currentPage = 0;
		
		UIEventListener.Get ( _draggable.gameObject ).onDrag += DragHandler;
		UIEventListener.Get ( _purchaseButton ).onClick += PurchaseHandler;
	}
	
	protected void OnDisable()
	{
		UIEventListener.Get ( _draggable.gameObject ).onDrag -= DragHandler;
		UIEventListener.Get ( _purchaseButton ).onClick -= PurchaseHandler;
	}
	
	public void UpdateTitle( string text )
	{
		_title.text = text;
	}
	
	public void UpdatePrice( string price )
	{
		_priceLabel.text = price;
	}
	
	public void UpdateDescription( string text )
	{
		// Pages are split on "$$" with empty pieces dropped, so "A$$B" and "A$$$$B" both give two
		// pages. Breadcrumbs show only for two or more pages. The text needs at least one
		// non-empty page, since the current page is read by index.
		_descriptions = text.Split ( new string[] { "$$" }, StringSplitOptions.RemoveEmptyEntries );
		
		_breadcrumbs.gameObject.SetActive ( _descriptions.Length > 1 );
        _breadcrumbs.PagesCount = _descriptions.Length;
		
		_description.text = _descriptions [_currentPage].Trim ();
	}	
	
	/// <summary>
	/// Starts at most one tooltip sequence per call: the buy-trainer hint first, and the swipe hint
	/// only when the first did not open.
	/// </summary>
	public void ProcessBonuses()
	{
		var done = false;
		
		// Each nested if guards the next. The tooltip opens only when the step was not complete
		// and CompleteTutorial returns true.
		if ( !done )
		if( !TutorialSystem.IsCompleteTutorial( GameTutorial.ClickBuyBrainTrainer ) )
		if( TutorialSystem.CompleteTutorial( GameTutorial.ClickBuyBrainTrainer ) )
		{
			TutorialTooltipWindow.Open( GameTutorial.ClickBuyBrainTrainer, -440f, 174, TutorialTooltipWindow.CornerDirection.Bottom, true,
			() =>
			{
				// Checked when the first tooltip hides, so the balance hint appears only after
				// that tooltip closes.
				if ( !TutorialSystem.IsCompleteTutorial ( GameTutorial.CurrentBalanceHere ) )
				if ( TutorialSystem.CompleteTutorial ( GameTutorial.CurrentBalanceHere ) )
				{
					TutorialTooltipWindow.Open( GameTutorial.CurrentBalanceHere, 606, 168, TutorialTooltipWindow.CornerDirection.Top, true );					
				}
			});
			
			done = true;
		}
		
		if ( !done )
		if ( _descriptions.Length > 1 )
		if ( !TutorialSystem.IsCompleteTutorial ( GameTutorial.SwipeLeftToReadTheFullDescription ) )
		{
			// The swipe hint is not marked complete here. DragHandler completes it on the player's
			// first drag.
			TutorialTooltipWindow.Open( GameTutorial.SwipeLeftToReadTheFullDescription, 198, -18, 
				TutorialTooltipWindow.CornerDirection.Bottom, true );
			
			done = false;
		}
	}
	
	void ProcessDrag(Vector2 delta)
	{
		// Example with three pages on page 0: a delta.x of -5 gives a sign of -1, so the page
		// becomes 1. A rightward drag on page 0 clamps back to 0 and returns. Each qualifying drag
		// event moves one page, so one long drag can step across several.
		if ( Mathf.Abs ( delta.x ) > _dragThreshold )
		{
			int lastPage = _currentPage;
			
			_currentPage = Mathf.Clamp( _currentPage - (int)Mathf.Sign ( delta.x ), 0, _descriptions.Length - 1 );
			
			// The early return keeps the animation, text change and swipe sound for real page
			// changes.
			if ( lastPage == _currentPage )
				return;
			
			if ( _breadcrumbs != null )
			{
				_breadcrumbs.Page = _currentPage;
			}
			
			_description.text = _descriptions [_currentPage].Trim ();
			
			// Replays the container's "show" clip forward, enabling the object first and leaving
			// it enabled afterwards.
			ActiveAnimation.Play ( _descriptionContainer.GetComponent< Animation > (), "show", AnimationOrTween.Direction.Forward, 
			                      AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable );
			
			MasterAudio.PlaySound( _swipeSound );
		}
	}	
	
	void DragHandler( GameObject go, Vector2 delta )
	{
		// Any drag completes the swipe tutorial, including one under the threshold or on a
		// description with a single page.
		if ( !TutorialSystem.IsCompleteTutorial ( GameTutorial.SwipeLeftToReadTheFullDescription ) )
		{
			TutorialSystem.CompleteTutorial ( GameTutorial.SwipeLeftToReadTheFullDescription );
		}
		
		ProcessDrag ( delta );
	}
	
	void PurchaseHandler( GameObject button )
	{
		// A balance equal to the cost is enough. The purchase is recorded before the game starts.
		if ( ProgressSystem.GetCurrency( _gameInfo.Cost.Currency ) >= _gameInfo.Cost.Value )
		{
			GamesSystem.PurchaseGame ( _gameName );	
			
			GameScreen.StartGame ( _gameName, _gameType );
		}
		else 
		{
			// With too little balance, a Daliton cost opens the money page and a Gold cost opens
			// the premium page.
			ShopScreen shop = UI.ShowScreen( "Shop" ) as ShopScreen;
			
			if ( _gameInfo.Cost.Currency == Currency.Daliton )
			{
				shop.ShowMoneyPage ();
			}
			else
			{
				shop.ShowPremPage ();
			}
		}
		
		// Reached on both branches, so the window closes whether the game started or the shop
		// opened.
		Hide ();
	}
}
