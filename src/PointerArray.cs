/*
 * Implements a doubly linked list of PointerItem nodes, with Last as the previous link and Start
 * and End as the ends, plus a foreach enumerator that walks Next from Start.
 */
using System;
using System.Collections;

public class PointerArray<T> : IEnumerable where T : UnityEngine.Object
{
	public PointerItem<T> Start;
	public PointerItem<T> End;

	/// <summary>
	/// The item must not already be in a list, because its own links are overwritten without
	/// unlinking its old neighbours.
	/// </summary>
	public void AddToEnd(PointerItem<T> item)
	{
		if (End != null)
			End.Next = item;
		item.Last = End;
		item.Next = null;
		End = item;
		if (Start == null)
			Start = End;
	}

	public void AddToStart(PointerItem<T> item)
	{
		if (Start != null)
			Start.Last = item;
		item.Next = Start;
		item.Last = null;
		Start = item;
		
		if (End == null)
			End = Start;
	}

	public void AddToEnd(T obj)
	{
		AddToEnd(new PointerItem<T>{Object = obj});
	}

	public void AddToStart(T obj)
	{
		AddToStart(new PointerItem<T>{Object = obj});
	}

	/// <summary>
	/// Does not check that the item belongs to this list, and clearing its links afterwards ends
	/// any enumeration that is standing on it.
	/// </summary>
	public void Remove(PointerItem<T> item)
	{
		if (item == null)
			return;

		if (item == Start)
			Start = item.Next;
		if (item == End)
			End = item.Last;

		if (item.Last != null)
			item.Last.Next = item.Next;
		if (item.Next != null)
			item.Next.Last = item.Last;

		item.Last = null;
		item.Next = null; 
	}

	public void Remove(T obj)
	{
		Remove(FindItem(obj));
	}

	public PointerItem<T> FindItem(T obj)
	{
		foreach (PointerItem<T> item in this)
		{
			if (item.Object == obj)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Only the ends are dropped; the nodes keep their links to each other.
	/// </summary>
	public void Clear()
	{
		End = null;
		Start = null;
	}

	public IEnumerator GetEnumerator()
	{
		return new PointerArrayEnumerator<T>(Start);
	}
}

public class PointerItem<T>
{
	public T Object;
	public PointerItem<T> Last;
	public PointerItem<T> Next;
}

public class PointerArrayEnumerator<T> : IEnumerator
{
	readonly PointerItem<T> _startItem;

	public PointerArrayEnumerator(PointerItem<T> item)
	{
		_startItem = item;
		Current = null;
	}

	object IEnumerator.Current
	{
		get { return Current; }
	}

	public bool MoveNext()
	{
		// A null Current marks the position before the first item.
		if (Current == null)
		{
			Current = _startItem;
			return Current != null;
		}

		Current = Current.Next;
		return Current != null;
	}

	public void Reset()
	{
		Current = null;
	}

	public PointerItem<T> Current { get; private set; }
}
