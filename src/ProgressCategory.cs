/*
 * Fills one game kind's progress panel. Init draws the chart from the keyed PQ data, then sets the
 * pin and the "better than" label from the kind's global PQ. It then writes one date label per
 * data entry and plays the optional animation sequences.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressCategory : MonoBehaviour
{
	[SerializeField]
	private GameKind _gameKind;

	[SerializeField]
	private AnimationSequence _animationSequence;

	[SerializeField]
	private AnimationSequence _pinsSequence;

	[SerializeField]
	private UILabel _progressInfoLabel;

	[SerializeField]
	private UIProgressPin _progressPin;

	[SerializeField]
	private UIChart _chart;
	
	[SerializeField]
	private UILabel[] _dateLabels;

	public event System.Action<DateRange> DateRangeChangeEvent;

	public void Init(Dictionary<int, PQModel> data, DateRange dateRange) {
		_chart.Generate(data);
		
		float average = GamesSystem.GetAveragePQ(_gameKind);
		float globalPQ = PQSystem.GetGlobalPQ(_gameKind, average);
		_progressPin.Value = globalPQ;
		// globalPQ is a 0..1 fraction shown as a whole percentage, e.g. 0.734 is displayed as 73.
		_progressInfoLabel.text = string.Format(Localization.Get("Better_than_of"), Mathf.RoundToInt(globalPQ * 100f));
		
		UpdateDateLabels(data, dateRange);

		if (_animationSequence != null) {
			_animationSequence.Play();
		}
		
		if (_pinsSequence != null) {
			_pinsSequence.Play();
		}
	}

	private void UpdateDateLabels(Dictionary<int, PQModel> data, DateRange dateRange) {
		// All labels are blanked first, so labels beyond the data count stay empty.
		foreach (var label in _dateLabels) {
			label.text = string.Empty;
		}
		// Get dates
		int i = 0;
		foreach (var d in data) {
			// Each entry takes the next label in dictionary order, so data must hold no more
			// entries than there are labels. Monthly keys become localized month names, e.g. key 3
			// looks up "Mo_3".
			_dateLabels[i++].text = dateRange == DateRange.Monthly ? Localization.Get("Mo_" + d.Key) : d.Key.ToString();
		}
	}
}
