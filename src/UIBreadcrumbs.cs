/*
 * Moves an indicator sprite between page marker sprites. Setting Page clamps the index to the
 * markers and tweens the indicator there only if the page changed. SetPage cancels any running
 * tween and snaps the indicator into place at once. PagesCount paints the markers at or beyond the
 * count with the inactive colour and the rest with the indicator's colour.
 */
using UnityEngine;

/// <summary>
/// Класс управления вспомогательным виджетом ссылок на страницы.
/// </summary>
public class UIBreadcrumbs : MonoBehaviour
{
	#region Fields
	[SerializeField]
	private UISprite[] _pages;
	[SerializeField]
	private UISprite _indicator;
	[SerializeField]
	private float _switchTime = 0.1f;
	[SerializeField]
	private Color _inactiveColor = Color.white;

	private int _page;
	#endregion
	
	#region MonoBehaviour methods
	protected void Awake()
	{
		_indicator.transform.position = _pages[_page].transform.position;
	}
	#endregion

	#region Properties
	public int PagesCount
	{
		set
		{
			var color = _indicator.color;
			for (int i = 0; i < _pages.Length; i++)
			{
				if (_pages[i] != null)
				{
					// e.g. a count of 2 with 4 markers: markers 0 and 1 take the indicator colour,
					// and 2 and 3 take the inactive colour.
					_pages[i].color = value <= i ? _inactiveColor : color;
				}
			}
		}
	}
	public int Page { get { return _page; }

		set
		{
			var page = Mathf.Clamp(value, 0, _pages.Length - 1);
			if(_page != page)
			{
				_page = page;
				LeanTween.move(_indicator.gameObject, _pages[page].transform, _switchTime);
			}
		}
	}
	#endregion

	#region Public methods
	public void SetPage(int value)
	{
		LeanTween.cancel(_indicator.gameObject);
		var page = Mathf.Clamp(value, 0, _pages.Length - 1);
		_page = page;
		_indicator.transform.localPosition = _pages[page].transform.localPosition;
	}
	#endregion
}
