/*
 * Shows a tutorial hint. The static Open sets its text from the tutorial's number, its panel depth
 * and its vertical place, then points one corner up or down at a given horizontal position. An
 * optional action runs when the tooltip hides, which lets callers chain one hint after another.
 */
using UnityEngine;
using System;

public class TutorialTooltipWindow : BaseWindow
{
	[SerializeField] UIPanel _panel;
	[SerializeField] UIWidget _paper;
	[SerializeField] UILabel _text;
	[SerializeField] UISprite _cornerTop;
	[SerializeField] UISprite _cornerBottom;
	[SerializeField] Transform _container;
	
	[Space]
	[SerializeField] int _normalDepth;
	[SerializeField] int _topmostDepth;
	
	Action _onHideAction;
	
	public enum CornerDirection
	{
		Top,
		Bottom,
	}

	/// <summary>
	/// position becomes the container's y, and cornerPosition the x of both corners (340 by
	/// default). topmost selects _topmostDepth instead of _normalDepth.
	/// </summary>
	public static void Open ( GameTutorial tutorial, float position, float cornerPosition = 340, CornerDirection direction = CornerDirection.Bottom, bool topmost = false, Action onHide = null )
	{
		TutorialTooltipWindow window = UI.ShowWindow< TutorialTooltipWindow >( "TutorialTooltipWindow", false );
		
		// Replaces any action left by an earlier Open that has not been hidden yet.
		window._onHideAction = onHide;
		
		window._panel.depth = topmost ? window._topmostDepth : window._normalDepth;
		
		// For example, CurrentBalanceHere (18) reads the key "Tutorial_18".
		window._text.text = Localization.Get( "Tutorial_" + (int)tutorial );
		
		window._container.transform.localPosition = Vector3.up * position;
		
		// Exactly one corner sprite is active, the one matching direction.
		window._cornerTop.gameObject.SetActive ( direction == CornerDirection.Top );
		window._cornerBottom.gameObject.SetActive ( direction == CornerDirection.Bottom );
		
		// The paper sits 50 units below the container for a top corner and 50 above it for a
		// bottom one.
		window._paper.transform.localPosition = Vector3.up * ( direction == CornerDirection.Top ? -50 : 50 );
		
		// Both corners get the same x and keep their own y and z, so either direction is ready
		// whichever one is active.
		Vector3 pos = window._cornerTop.transform.localPosition;
		pos.x = cornerPosition;
		window._cornerTop.transform.localPosition = pos;

		pos = window._cornerBottom.transform.localPosition;
		pos.x = cornerPosition;
		window._cornerBottom.transform.localPosition = pos;
		
		// Called last, once text, depth and placement are set.
		TutorialSystem.ShowIncrease ( tutorial );
	}
	
	public override void Hide ()
	{
		base.Hide ();
		
		if ( _onHideAction != null )
		{
			// Cleared before the call, so the action runs at most once per Open and a tooltip it
			// opens keeps its own.
			var onHide = _onHideAction;
			_onHideAction = null;
			
			onHide ();
		}
	}
}
