/*
 * A two-state toggle that shows either its on label or its off label. While enabled, a click flips
 * the state if IsInteractable is true, and ChangeEvent fires only when the state actually changes.
 */
using UnityEngine;

public class UILabelOnOff : MonoBehaviour
{
	[SerializeField]
	private bool _isOn;

	[SerializeField]
	private UILabel _onLabel;

	[SerializeField]
	private UILabel _offLabel;
	
	public event System.Action ChangeEvent;

	[SerializeField]
	private bool _isInteractable = true;
    
	public bool IsInteractable {
		get {
			return _isInteractable;
		}
		set {
			_isInteractable = value;
		}
	}

	protected void OnEnable() {
		UIEventListener.Get(gameObject).onClick += ClickHandler;
	}

	protected void OnDisable() {
		UIEventListener.Get(gameObject).onClick -= ClickHandler;
	}

	public bool On {
		get {
			return _isOn;
		}
		set {
			// Assigning the current value does nothing, so the labels keep their scene state until
			// the first real change.
			if (_isOn != value) {
				_isOn = value;
				UpdateLabels();
				if (ChangeEvent != null) {
					ChangeEvent();
				}
			}
		}
	}

	private void UpdateLabels() {
		if (_onLabel != null) {
			_onLabel.enabled = _isOn;
		}
		if (_offLabel != null) {
			_offLabel.enabled = !_isOn;
		}
	}
	
	private void ClickHandler(GameObject go) {
		if (_isInteractable) {
			On = !On;
		}
	}
}
