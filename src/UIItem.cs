/*
 * Wraps a list or grid item: it exposes its sprites, its label and its primary and secondary
 * widgets, with setters for sprite names, colors and label text. X, Y, R and ActiveAnimation are
 * plain storage, and nothing in this class reads them.
 */
using UnityEngine;

public class UIItem : MonoBehaviour {

	public int Id;
	
	[SerializeField]
	private UISprite _sprite;
	public UISprite Sprite { get { return _sprite; } }

	[SerializeField]
	private UISprite _sprite2;
	public UISprite Sprite2 { get { return _sprite2; } }

	[SerializeField]
	private UILabel _label;
	public UILabel Label { get { return _label; } }
		
	[SerializeField]
	private UIWidget _primary;
	public UIWidget Primary { get { return _primary; } }

	[SerializeField]
	private UIWidget _secondary;
	public UIWidget Secondary { get { return _secondary; } }

	public ActiveAnimation ActiveAnimation { get; set; }

	public int X { get; set; }
	public int Y { get; set; }
	public Quaternion R { get; set; }

	public bool EnableCollider {
		set {
			// Write-only, and it needs a BoxCollider on the same GameObject.
			GetComponent<BoxCollider>().enabled = value;
		}
	}

	public void SetLabelText(string text) {
		_label.text = text;
	}

	public void SetLabelColor(Color color) {
		_label.color = color;
	}
	
	public void SetSprite(string spriteName, bool makePixelPerfect = true) {
		_sprite.spriteName = spriteName;
		// Pass false to keep the widget's current size rather than the new image's native size.
		if (makePixelPerfect) {
			_sprite.MakePixelPerfect ();
		}
	}

	public string GetSprite() {
		return _sprite.spriteName;
	}

	public void SetSpriteColor(Color color) {
		_sprite.color = color;
	}
	
	public void SetSprite2Color(Color color) {
		_sprite2.color = color;
	}

	public Color GetSpriteColor() {
		return _sprite.color;
	}

	public bool IsPrimaryVisible {
		get {
			// Reflects the object's own active flag, which can be true while a parent is inactive.
			return _primary.gameObject.activeSelf;
		}
		set {
			_primary.gameObject.SetActive(value);
		}
	}

	public bool IsSecondaryVisible {
		get {
			return _secondary.gameObject.activeSelf;
		}
		set {
			_secondary.gameObject.SetActive(value);
		}
	}
}
