/*
 * Announces a puzzle reward. The caller sets GamePuzzle and CurrencyValue, then Show fills in the
 * amount, the coin icon and the puzzle icon and plays the show sound. The pick button closes the
 * window and opens the bonus window. The hide button closes it and shows the puzzles screen.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class PuzzleBonusWindow : BaseWindow
{
	[SerializeField] private BaseScreen _puzzlesScreen;
	[SerializeField] private UISprite _icon;
	[SerializeField] private UISprite _coinIcon;
	[SerializeField] private UILabel _reward;
	[SerializeField] private GameObject _pickButton;
	[SerializeField] private GameObject _hideButton;
	[SerializeField] [SoundGroup] private string _showWindowSound = "[None]";
	
	
	/// <summary>
	/// Must be set before Show, because its number forms the icon's sprite name.
	/// </summary>
	public GamePuzzle GamePuzzle { get; set; }
	public CurrencyValue CurrencyValue { get; set; }
	
	protected void OnEnable()
	{
		UIEventListener.Get ( _pickButton ).onClick += PickButton_OnClick;
		UIEventListener.Get ( _hideButton ).onClick += LookButton_OnClick;
	}
	
	protected void OnDisable()
	{
		UIEventListener.Get ( _pickButton ).onClick -= PickButton_OnClick;
		UIEventListener.Get ( _hideButton ).onClick -= LookButton_OnClick;
	}
	
	public override void Show()
	{
		base.Show ();
		
		_reward.text = CurrencyValue.Value.ToString ();
		
		// Daliton shows "blue_coin". Gold, or any other value, shows "gold_coin".
		if ( CurrencyValue.Currency == Currency.Daliton )
			_coinIcon.spriteName = "blue_coin";
		else
			_coinIcon.spriteName = "gold_coin";

        // Called after the sprite changes, so the widget takes the new sprite's native size.
        _coinIcon.MakePixelPerfect();
		// For example, MessedArrows (1) gives "Puzzle_1".
		_icon.spriteName = "Puzzle_" + (int)GamePuzzle;
		
		MasterAudio.PlaySound( _showWindowSound );
	}
	
	void PickButton_OnClick( GameObject go )
	{       
		Hide ();
		
		// Shows the puzzles screen again only when it is already the current screen, and does so
		// before the bonus window opens.
		if ( UI.CurrentScreen == _puzzlesScreen )
		{
			UI.ShowScreen ( _puzzlesScreen );
		}
		
		UIPuzzleBonus.ShowBonusWindow ();
	}
	
	void LookButton_OnClick( GameObject go )
	{
		Hide ();
		
		UI.ShowScreen ( _puzzlesScreen );
	}
}
