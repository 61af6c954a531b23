/*
 * Sets a UISprite to the sprite name configured for the current game kind. Assigning GameKind
 * refreshes it, and any kind other than the three named ones falls back to the memory sprite.
 */
using UnityEngine;

/// <summary>
/// Разворачивается в спрайт
/// </summary>
public class UIGameKindSprite : MonoBehaviour {
	
	[SerializeField]
	private UISprite _sprite;
	[SerializeField]
	private string _memorySprite;
	[SerializeField]
	private string _attentionSprite;
	[SerializeField]
	private string _thinkingSprite;

	[SerializeField]
	private GameKind _gameKind;
	public GameKind GameKind {
		get {
			return _gameKind;
		}
		set {
			_gameKind = value;
			UpdateSprite ();
		}
	}

	private void UpdateSprite() {
		// Without a sprite the kind is still stored but nothing is shown.
		if (_sprite == null)
			return;

		switch (_gameKind) {
		default:
		case GameKind.Memory:
			_sprite.spriteName = _memorySprite;
			break;
		case GameKind.Attention:
			_sprite.spriteName = _attentionSprite;
			break;
		case GameKind.Thinking:
			_sprite.spriteName = _thinkingSprite;
			break;
		}
	}
}
