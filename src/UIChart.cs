/*
 * Draws a line chart of PQ history for one game kind using pooled line sprites. Generate releases
 * the old lines and walks the dictionary in its enumeration order. Entry i is placed at x = i *
 * cell width and y = PQ value * _yCellCount * cell height. Each point is joined to the previous
 * one by a line, and the last point gets the _currentPoint marker. The marker, axes and lines take
 * their colours from the kind's palette.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIChart : MonoBehaviour
{
	#region Fields
	[Header("Settings")]
	[SerializeField]
	private Vector2 _cellSize;
	[SerializeField]
	private float _additiveLineLen;
	[SerializeField]
	private int _yCellCount = 1;
	[Header("Controls")]
	[SerializeField]
	private UISprite _currentPoint;
	[SerializeField]
	private UISprite _axisX;
	[SerializeField]
	private UISprite _axisY;
	[SerializeField]
	private ObjectsPool _linesPool;
	[SerializeField]
	private GameKindColors _kindColors;
	[SerializeField]
	private GameKind _gameKind;
	#endregion

	#region Properties
	public GameKind GameKind
	{
		get { return _gameKind; }
		set { _gameKind = value; }
	}
	#endregion

	#region Public methods
	public void Generate(Dictionary<int, PQModel> data)
	{
		_linesPool.ReleaseAll();
		if (data.Count > 0)
		{
			PQModel previous = null;
			int i = 0;
			foreach (var val in data)
			{
				if (previous != null)
				{
					var p1 = new Vector2((i - 1) * _cellSize.x, GetPQByGameKind(previous) * _yCellCount * _cellSize.y);
					var p2 = new Vector2(i * _cellSize.x, GetPQByGameKind(val.Value) * _yCellCount * _cellSize.y);
					CreateLine(p1, p2);
				}
				if (i == data.Count - 1)
				{
					_currentPoint.gameObject.SetActive(true);
					_currentPoint.transform.localPosition = new Vector2(i * _cellSize.x, GetPQByGameKind(val.Value) * _yCellCount * _cellSize.y);
				}
				previous = val.Value;
				++i;
			}
		}
		else
			_currentPoint.gameObject.SetActive(false);
		UpdateColors();
	}
	#endregion

	#region Private methods
	private void UpdateColors()
	{
		_currentPoint.color = _kindColors.GetColor(_gameKind, GameKindColors.Type.Primary);
		_axisY.color = _axisX.color = _kindColors.GetColor(_gameKind, GameKindColors.Type.Secondary);
	}

	private float GetPQByGameKind(PQModel model)
	{
		switch (GameKind)
		{
			case GameKind.Memory: return model.M;
			case GameKind.Attention: return model.A;
			case GameKind.Thinking: return model.T;
			// Kinds other than these three plot at zero.
			default: return 0;
		}
	}

	private void CreateLine(Vector2 start, Vector2 end)
	{
		// Atan of the slope gives the angle from the x axis, and 90 is subtracted because the
		// sprite's length runs along its height; e.g. a flat segment gives -90. With a positive
		// cell width, points always advance in x, so Atan's -90 to 90 range covers every segment.
		var angle = Angle(start, end) - 90;
		var len = Vector2.Distance(start, end);

		var line = _linesPool.GetObject<UISprite>();
		line.transform.localPosition = start;
		line.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		line.height = (int)(len + _additiveLineLen);
		line.color = _kindColors.GetColor(_gameKind, GameKindColors.Type.Alternative);
		line.gameObject.SetActive(true);
	}

	private float Angle(Vector2 v0, Vector2 v1)
	{
		var dy = v1.y - v0.y;
		var dx = v1.x - v0.x;
		return Mathf.Atan(dy / dx) * 180 / Mathf.PI;
	}
	#endregion
}
