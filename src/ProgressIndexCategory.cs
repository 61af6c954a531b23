/*
 * Drives the PQ index panel. Init picks the target level above the player's total average PQ and
 * moves the wreath, target line and label to it. SetProgress places yesterday's and today's bars,
 * and OnMainPageShow opens at most one pending tutorial tooltip. Init sets linePosition, which
 * OnMainPageShow reads to place the line tooltip, so Init should run first.
 */
using UnityEngine;

public class ProgressIndexCategory : MonoBehaviour
{
	[SerializeField]
	private AnimationSequence _animationSequence;

	[SerializeField]
	private UILabel _pqLabel;

	[SerializeField]
	private UIWreath _wreath;

	// Сегодня
	[SerializeField]
	private UISprite _todaySprite;
	
	[SerializeField]
	private UISprite _yesterdaySprite;

	[SerializeField]
	private Transform _todayIndicator;

	[SerializeField]
	private UILabel _todayPQLabel;

	[SerializeField]
	private Transform _yesterdayIndicator;

	[SerializeField]
	private UILabel _yesterdayPQLabel;

	/// <summary>
	/// Local height that a value of 1 maps to; the indicators and the line sit at the value times
	/// this.
	/// </summary>
	[SerializeField]
	private float _indicatorMax;

	[SerializeField]
	private UISprite _line;

	public void Init() {
		
		float totalPQ = GamesSystem.GetTotalAveragePQ();

		linePosition = Vector3.zero;

		var indexes = GamesSystem.IndexesConfig;
		// Walks from the last value to the first and overwrites on every value above totalPQ, so
		// the lowest-index match remains. With {0.3, 0.6, 0.9} and totalPQ 0.5, 0.9 and then 0.6
		// are applied, leaving 0.6. If no value exceeds totalPQ, nothing is updated and
		// linePosition stays zero.
		for (int i=indexes.Values.Length-1; i>=0; --i) {
			if (totalPQ < indexes.Values[i]) {
				_wreath.Value = indexes.Values[i];

				_line.transform.localPosition = Vector3.up * (_indicatorMax * indexes.Values[i]);
				linePosition = _line.transform.localPosition;

				_pqLabel.text = Mathf.RoundToInt(indexes.Values[i] * 100f).ToString();
			}
		}
		
		if (_animationSequence != null) 
		{
			_animationSequence.Play();
		}
	}

	public void OnMainPageShow(){
		// Each step runs only if no earlier step opened a tooltip, and a tooltip opens only when
		// CompleteTutorial returns true, so one call shows at most one tooltip in the numbered
		// order.
		bool shown = false;

		// 1. Цель
		if(!shown && !TutorialSystem.IsCompleteTutorial(GameTutorial.YourNextTarget)) {
			if(TutorialSystem.CompleteTutorial(GameTutorial.YourNextTarget)) {
				TutorialTooltipWindow.Open(GameTutorial.YourNextTarget, 96f, 18f , TutorialTooltipWindow.CornerDirection.Top);
				shown = true;
			}
		}
		
		// 2. Кнопка поделиться
		if(!shown && !TutorialSystem.IsCompleteTutorial(GameTutorial.TapButtonToShare)) {
			if(TutorialSystem.CompleteTutorial(GameTutorial.TapButtonToShare)) {
				TutorialTooltipWindow.Open(GameTutorial.TapButtonToShare, -454f, -18f , TutorialTooltipWindow.CornerDirection.Bottom);
				shown = true;
			}
		}
		
		// 3. Линия сверху
		if(!shown && !TutorialSystem.IsCompleteTutorial(GameTutorial.WhenYouAchieveLevel)) {
			if(TutorialSystem.CompleteTutorial(GameTutorial.WhenYouAchieveLevel)) {
				// The x offset follows the line height that Init stored.
				TutorialTooltipWindow.Open(GameTutorial.WhenYouAchieveLevel, -224f + linePosition.y, -18f , TutorialTooltipWindow.CornerDirection.Bottom);
				shown = true;
			}
		}
	}

	private Vector3 linePosition;

	public void SetProgress(float yesterday, float today) {
		// A negative value hides that day's sprite and indicator; a 0..1 value fills the sprite
		// and raises the indicator. The label truncates, so 0.999 shows 99.
		if (yesterday >= 0) {
			_yesterdaySprite.gameObject.SetActive(true);
			_yesterdayIndicator.gameObject.SetActive(true);

			_yesterdaySprite.fillAmount = yesterday;
			Vector3 pos = _yesterdayIndicator.transform.localPosition;
			pos.y = _indicatorMax * yesterday;
			_yesterdayIndicator.transform.localPosition = pos;
			_yesterdayPQLabel.text = ((int)(yesterday * 100f)).ToString();
		} else {
			_yesterdaySprite.gameObject.SetActive(false);
			_yesterdayIndicator.gameObject.SetActive(false);
		}
		if (today >= 0) {
			_todaySprite.gameObject.SetActive(true);
			_todayIndicator.gameObject.SetActive(true);

			_todaySprite.fillAmount = today;
			Vector3 pos = _todayIndicator.transform.localPosition;
			pos.y = _indicatorMax * today;
			_todayIndicator.transform.localPosition = pos;
			_todayPQLabel.text = ((int)(today * 100f)).ToString();
		} else {
			_todaySprite.gameObject.SetActive(false);
			_todayIndicator.gameObject.SetActive(false);
		}
	}

	public void ShowLibraryPopupExecute () {
		PopupWindow.Open (string.Empty, Localization.Get ("PQ_Description"), true);
	}
}
