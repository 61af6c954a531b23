/*
 * Tints the widget on this object with the palette colour for its game kind and colour type; the
 * tint is applied only when GameKind is assigned and is skipped if the palette or the widget is
 * missing.
 */
using UnityEngine;

public class UIGameKindColor : MonoBehaviour
{
	#region Fields
	[SerializeField]
	private GameKind _gameKind;
	[SerializeField]
	private GameKindColors.Type _type;
	[Space]
	[SerializeField]
	public GameKindColors _asset;
	#endregion

	#region Properties
	public GameKind GameKind { get { return _gameKind; } set { _gameKind = value; UpdateColor(); } }
	#endregion

	#region Private methods
	private void UpdateColor()
	{
		if (_asset == null) return;

		var widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.color = _asset.GetColor(_gameKind, _type);
		}
	}
	#endregion
}
