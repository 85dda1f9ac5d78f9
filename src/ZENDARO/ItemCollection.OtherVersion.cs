/*
 * Typed wrapper over CollectionBase that stores CollectionItem objects, with each method
 * forwarding to the base List. Indexed reads and writes check the index themselves and throw
 * ArgumentOutOfRangeException outside 0..Count-1.
 */
using EvreRex.Common;
using EvreRex.TrackBar;
using System;
using System.Collections;
using System.Reflection;

[DefaultMember("Item")]
internal sealed class ItemCollection : CollectionBase
{
	public GradientFillDirection direction;

	public int AddItem(CollectionItem item)
	{
		// Returns the index where the item was stored. Duplicates are allowed, but
		// CollectionBase's default validation rejects null with ArgumentNullException.
		return base.List.Add(item);
	}

	public int IndexOfItem(CollectionItem item)
	{
		return base.List.IndexOf(item);
	}

	public void InsertItem(int index, CollectionItem item)
	{
		base.List.Insert(index, item);
	}

	public void RemoveItem(CollectionItem item)
	{
		// Removes the first equal item; CollectionBase throws ArgumentException when the item is
		// not present.
		base.List.Remove(item);
	}

	public bool ContainsItem(CollectionItem item)
	{
		return base.List.Contains(item);
	}

	public CollectionItem GetItemAt(int index)
	{
		if (index >= 0 && index < base.List.Count)
		{
			return (CollectionItem)base.List[index];
		}
		throw new ArgumentOutOfRangeException();
	}

	public void SetItemAt(int index, CollectionItem item)
	{
		if (index >= 0 && index < base.List.Count)
		{
			base.List[index] = item;
			return;
		}
		throw new ArgumentOutOfRangeException();
	}
}
