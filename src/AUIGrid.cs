/*
 * Lays out this transform's children in a grid of fixed-size cells, row by row or column by
 * column, and keeps each child's z. Reposition works out a start offset for centring or right
 * anchoring. It then walks the children in hierarchy order, or sorted by name, stepping a cell
 * counter that wraps after maxPerLine. A call made before Start only sets repositionNow, so Update
 * runs the layout on a later frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Auto position child GameObjects in a grid list
/// </summary>
[ExecuteInEditMode]
public class AUIGrid : MonoBehaviour
{
	public float cellWidth = 200;
	public float cellHeight = 200;
	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>
	/// Cells per row (per column when vertical) before wrapping; 0 or less puts every child on one
	/// line.
	/// </summary>
	public int maxPerLine = 0;
	public bool repositionNow = false;
	public bool sorted = false;
	public bool hideInactive = true;
	public bool RepositionOnEnable = false;
	public bool IsCenter = false;
	public bool AnchorRight = false;

	private bool mStarted = false;

	/// <summary>
	/// Arrangement.
	/// </summary>
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	/// <summary>
	/// Is called when finished loading all objects.
	/// Re arrange those objects.
	/// </summary>
	private void Start ()
	{
		mStarted = true;
		Reposition();
	}
	
	private void Update ()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}
	/// <summary>
	/// Uses culture-aware string.Compare, so "Item10" sorts before "Item2".
	/// </summary>
	public static int SortByName (Transform a, Transform b) { return string.Compare(a.name, b.name); }

	/// <summary>
	/// Position all children
	/// </summary>
	public void Reposition ()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}

		Transform myTrans = transform;
		int x = 0;
		int y = 0;
		float fx = 0;
		float fy = 0;
		
		int activeElements = 0;
		// This count leaves out inactive children regardless of hideInactive, so centring can be
		// offset when hideInactive is false.
		for (int i = 0; i < myTrans.childCount; i++)
			if (myTrans.GetChild(i).GetActive())
				activeElements++;
		
		if (IsCenter)
		{
			// Centring overrides right anchoring.
			AnchorRight = false;
			// For 3 children and 200-unit cells, horizontal gives fx = -200 and x of -200, 0 and
			// 200. Vertical gives fx = 200 and, because fx feeds the y term there, y of 200, 0 and
			// -200.
			if (arrangement == Arrangement.Horizontal)
				fx = -(activeElements / 2f) * cellWidth + cellWidth / 2f;
			else
				fx = (activeElements / 2f) * cellHeight - cellHeight / 2f;
		}
		if (AnchorRight)
		{
			// Puts the last cell at the origin: 3 children of width 200 sit at -400, -200 and 0.
			fx = -(cellWidth * (activeElements - 1));
		}


		if (sorted)
		{
			List<Transform> list = new List<Transform>();
			for (int i = 0; i < myTrans.childCount; i++)
			{
				Transform t = myTrans.GetChild(i);
				if (t)
				{
					if (!hideInactive || UnityExtension.GetActive(t))
					{
						list.Add(t);
					}
				}
			}

			list.Sort(SortByName);

			for (int i = 0, listCount = list.Count; i < listCount; ++i)
			{
				Transform t = list[i];

				if (!t.GetActive() && hideInactive) continue;

				float depth = t.localPosition.z;
				// In the vertical case x counts down the column (negative y) and y steps columns
				// to the right.
				t.localPosition = (arrangement == Arrangement.Horizontal) ?
					new Vector3(cellWidth * x + fx, -cellHeight * y + fy, depth) :
					new Vector3(cellWidth * y +fy, -cellHeight * x + fx, depth);

				// With maxPerLine 2 and 5 children, the counters go (0,0), (1,0), (0,1), (1,1),
				// (0,2) as (x, y).
				if (++x >= maxPerLine && maxPerLine > 0)
				{
					x = 0;
					++y;
				}
			}
		}
        else
        {
            for (int i = 0; i < myTrans.childCount; i++)
            {
                Transform t = myTrans.GetChild(i);

                if (!t.GetActive() && hideInactive) continue;

                float depth = t.localPosition.z;
                t.localPosition = (arrangement == Arrangement.Horizontal) ?
                    new Vector3(cellWidth * x + fx, -cellHeight * y + fy, depth) :
                    new Vector3(cellWidth * y + fy, -cellHeight * x + fx, depth);

                if (++x >= maxPerLine && maxPerLine > 0)
                {
                    x = 0;
                    ++y;
                }
            }
        }
	}
}
