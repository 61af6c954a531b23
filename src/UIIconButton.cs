/*
 * Holds an icon button's two sprites, its label and a settable Id; SetSprite swaps the main sprite
 * and resizes it to the image's native pixel size.
 */
using UnityEngine;

public class UIIconButton : MonoBehaviour {

	public string Id { get; set; }

	[SerializeField]
	private UISprite _sprite;
	public UISprite Sprite { get { return _sprite; } }

	[SerializeField]
	private UISprite _sprite2;
	public UISprite Sprite2 { get { return _sprite2; } }

	[SerializeField]
	private UILabel _label;
	public UILabel Label { get { return _label; } }

	public void SetSprite(string spriteName) {
		_sprite.spriteName = spriteName;
		_sprite.MakePixelPerfect();
	}
}
