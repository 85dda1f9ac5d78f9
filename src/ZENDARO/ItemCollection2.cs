/*
 * Holds the ListLayout rows of a FileListView and keeps the owner's gridControl.axt count in step
 * with the list. Add and Insert fill any gap with placeholder ListLayout rows, each given its
 * index through bje, and then raise axt. Removal and clearing unsubscribe rows from the owner and
 * lower or reset axt. Handlers added with AddChangedHandler receive change notifications.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;

[DefaultMember("Item")]
internal sealed class ItemCollection2 : CollectionBase
{
	private StateChangedHandler changedHandler;

	private FileListView owner;

	internal ItemCollection2(FileListView owner)
	{
		this.owner = owner;
	}

	public ItemCollection2(FileListView owner, int capacity) : base(capacity)
	{
		this.owner = owner;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	internal void AddChangedHandler(StateChangedHandler handler)
	{
		this.changedHandler += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	internal void RemoveChangedHandler(StateChangedHandler handler)
	{
		this.changedHandler -= handler;
	}

	private void RaiseChanged(ChangeEventArgs args)
	{
		if (this.changedHandler != null)
		{
			this.changedHandler(this, args);
		}
	}

	internal void SetOwner(FileListView owner)
	{
		this.owner = owner;
	}

	internal void ClearOwner()
	{
		this.owner = null;
	}

	/// <summary>
	/// An index out of range returns null instead of throwing.
	/// </summary>
	public ListLayout GetItem(int index)
	{
		if (index >= 0 && index < base.List.Count)
		{
			return (ListLayout)base.List[index];
		}
		return null;
	}

	public void SetItem(int index, ListLayout item)
	{
		base.List[index] = item;
	}

	public FileListView GetOwner()
	{
		return this.owner;
	}

	public int Add(ListLayout item)
	{
		// Placeholders fill the slots up to axt before the item is appended. Example: with axt 3
		// and Count 1, placeholders get indexes 1 and 2, the item gets index 3, and axt becomes 4.
		int rowCount = this.owner.gridControl.axt;
		if (rowCount > base.Count)
		{
			for (int i = base.Count; i < rowCount; i++)
			{
				ListLayout layout = new ListLayout();
				layout.bje(i);
				base.List.Add(layout);
			}
		}
		item.bjb = false;
		int index = base.List.Add(item);
		item.bje(index);
		this.owner.gridControl.axt = base.Count;
		return index;
	}

	internal int AddInternal(ListLayout item)
	{
		int index = base.List.Add(item);
		item.bje(index);
		return index;
	}

	public bool Contains(ListLayout item)
	{
		return base.List.Contains(item);
	}

	public int IndexOf(ListLayout item)
	{
		return base.List.IndexOf(item);
	}

	public void Insert(int index, ListLayout item)
	{
		// An index beyond axt + 1 is ignored without error. Example: with axt 2, Count 2 and index
		// 3, one placeholder is added at 2, axt becomes max(2, 3) + 1 = 4, and the item goes in at
		// 3.
		if (index > this.owner.gridControl.axt + 1)
		{
			return;
		}
		if (index > base.Count)
		{
			for (int i = base.Count; i < index; i++)
			{
				ListLayout layout = new ListLayout();
				layout.bje(i);
				base.List.Add(layout);
			}
		}
		this.owner.gridControl.axt = Math.Max(this.owner.gridControl.axt, base.Count) + 1;
		item.bjb = false;
		item.bje(index);
		base.List.Insert(index, item);
	}

	public void Remove(ListLayout item)
	{
		base.List.Remove(item);
	}

	protected override void OnClear()
	{
		// Every row is unsubscribed from the owner before the list empties, and axt is then reset
		// to 0.
		foreach (ListLayout layout in base.List)
		{
			if (layout != null && this.GetOwner() != null)
			{
				this.GetOwner().UnsubscribeRowEvents(layout);
			}
		}
		if (this.owner != null)
		{
			this.owner.gridControl.axt = 0;
		}
		base.OnClear();
	}

	protected override void OnInsertComplete(int index, object value)
	{
		base.OnInsertComplete(index, value);
	}

	protected override void OnRemoveComplete(int index, object value)
	{
		ListLayout layout = value as ListLayout;
		if (layout != null && this.GetOwner() != null)
		{
			this.GetOwner().UnsubscribeRowEvents(layout);
		}
		// axt is lowered by one per removal but never below zero.
		if (this.owner.gridControl.axt > 0)
		{
			this.owner.gridControl.axt--;
		}
		base.OnRemoveComplete(index, value);
	}

	private void OnItemChanged(object sender, ChangeEventArgs args)
	{
		if (this.changedHandler != null)
		{
			this.changedHandler(sender, args);
		}
	}
}
