/*
 * Shows one wreath per configured index level. Scanning from the last level down, the first level
 * that Value reaches is activated, and its AnimationSequence plays in play mode; every other
 * wreath is hidden. Nothing happens unless a config is set with exactly as many values as there
 * are wreaths.
 */
using UnityEngine;

public class UIWreath : MonoBehaviour
{
	[SerializeField]
	private Transform[] _wreaths;

	[Range(0f, 1f)]
	[SerializeField]
	private float _value;

	[SerializeField]
	private IndexesConfig _indexesConfig;

	protected void OnEnable() {
		UpdateValue();
	}

	public float Value {
		get {
			return _value;
		}
		set {
			_value = value;
			UpdateValue();
		}
	}

	private void UpdateValue() {
		if (_indexesConfig == null || _wreaths.Length != _indexesConfig.Values.Length) {
			return;
		}

		bool anyShown = false;
		for (int i = _wreaths.Length - 1; i >= 0; --i) {
			// Null slots are skipped and do not count as the shown wreath.
			if (_wreaths[i] == null) continue;
			var show = !anyShown && Value >= _indexesConfig.Values[i];
			_wreaths[i].gameObject.SetActive(show);

			if (!anyShown && Value >= _indexesConfig.Values[i]) {
				anyShown = true;
			}

			if (show && Application.isPlaying) {
				var sequence = _wreaths[i].gameObject.GetComponent<AnimationSequence>();
				if (sequence != null) {
					sequence.Play();
				}
			}
		}
	}
}
