/*
 * Keeps an ordered list of GradientStop values on top of CollectionBase, with typed add, find,
 * insert, remove and indexed get and set calls, plus a public Direction field stored beside the
 * stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EvreRex.TextViewer;
using EvreRex.Common.Drawing;

namespace EvreRex.TextViewerInternals;

internal sealed class GradientStopCollection : CollectionBase
{
	public GradientFillDirection Direction;
	public GradientStopCollection() {
	}
	public int AddStop(GradientStop stop)
	{
		return base.List.Add(stop);
	}
	public int IndexOfStop(GradientStop stop)
	{
		return base.List.IndexOf(stop);
	}
	public void InsertStop(int index, GradientStop stop)
	{
		base.List.Insert(index, stop);
	}
	public void RemoveStop(GradientStop stop)
	{
		base.List.Remove(stop);
	}
	public bool ContainsStop(GradientStop stop)
	{
		return base.List.Contains(stop);
	}
	public GradientStop GetStop(int index)
	{
		// Valid indexes run from 0 to Count - 1, so an empty collection rejects every index.
		if (index < 0 || index >= base.List.Count)
		{
			throw new ArgumentOutOfRangeException();
		}
		return (GradientStop)base.List[index];
	}
	public void SetStop(int index, GradientStop stop)
	{
		if (index < 0 || index >= base.List.Count)
		{
			throw new ArgumentOutOfRangeException();
		}
		base.List[index] = stop;
	}
}
