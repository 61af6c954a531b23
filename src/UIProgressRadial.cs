/*
 * Shows a 0..1 value as a radial fill: the scale sprite fills by the value, the back sprite by the
 * remainder, and the label shows the rounded percentage. Setting GameKind recolors both sprites
 * from _asset, while setting Value updates only the fill and the label.
 */
using UnityEngine;

/// <summary>
/// Отображает прогресс набранных очков в игре
/// </summary>
public class UIProgressRadial : MonoBehaviour
{
	[SerializeField]
	private UISprite _back;

	[SerializeField]
	private UISprite _scale;

	[SerializeField]
	private UILabel _label;

	// имя игры без лиг
	[SerializeField]
	private GameKind _gameKind;
	public GameKind GameKind {
		get {
			return _gameKind;
		}
		set {
			_gameKind = value;
			UpdateColor ();
		}
	}



	[SerializeField, Space]
	public GameKindColors _asset;

	// Значение
	[Range(0f, 1f)]
	[SerializeField]
	private float _value;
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
		if (_label != null) {
			_label.text = Mathf.RoundToInt(Value * 100f).ToString ();
		}

		if (_back != null && _scale != null) {
			_scale.fillAmount = Value;
			// E.g. a value of 0.3 gives scale 0.3, back 0.7 and label 30.
			_back.fillAmount = 1f - Value;
		}
	}

	private void UpdateColor() {
		if (_asset == null)
			return;

		if (_back != null) {
			_back.color = _asset.GetColor (_gameKind, GameKindColors.Type.Primary);
		}
		if (_scale != null) {
			_scale.color = _asset.GetColor (_gameKind, GameKindColors.Type.Secondary);
		}
	}
}
