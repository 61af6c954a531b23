/*
 * Colors a row of pins as a segmented 0..1 meter. Each pin gets a 0..1 fill derived from _value
 * and is blended from the normal color toward the kind's accent color, or toward _activeColor when
 * there is no color asset.
 */
using UnityEngine;

/// <summary>
/// Отображает прогресс набранных очков в игре
/// </summary>
public class UIProgressPin : MonoBehaviour
{
	[SerializeField]
	private UISprite[] _pins;

	[SerializeField]
	private GameKindColors _kindColors;

	// имя игры без лиг
	[SerializeField]
	private GameKind _gameKind;
	public GameKind GameKind {
		get {
			return _gameKind;
		}
		set {
			_gameKind = value;
			UpdateValue();
		}
	}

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

	[SerializeField]
	private Color _normalColor = Color.white;

	[SerializeField]
	private Color _activeColor = Color.white;

	private void UpdateValue() {
		float range = 1f / _pins.Length;

		for (int i = 0; i < _pins.Length; i++) {

			float value = 0f;
			// With 4 pins, range is 0.25. For _value 0.6, pins 0 and 1 are full, pin 2 gets (0.6 %
			// 0.25) * 4 = 0.4, and pin 3 is empty.
			if ((range * i) <= _value - range) {
				value = 1f;
			} else if ((range * i) > _value) {
				value = 0f;
			}
			else {
				value = (_value % range) * _pins.Length;
			}

			Color activeColor = _kindColors != null ? _kindColors.GetColor (_gameKind, GameKindColors.Type.Accent) : _activeColor;

			if (_pins[i] != null) {
				_pins[i].color = Color.Lerp(_normalColor, activeColor, value);
			}
		}
	}
}
