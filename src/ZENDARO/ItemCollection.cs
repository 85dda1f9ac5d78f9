/*
 * Keeps an ordered list of CollectionItem objects on CollectionBase, with typed add, insert,
 * remove, search, and indexed get and set. GetItem and SetItem check the index themselves and
 * throw ArgumentOutOfRangeException outside 0 to Count minus one.
 */
using System;
using System.Collections.Generic;
using System.Collections;

[System.Reflection.DefaultMemberAttribute("Item")]
internal sealed class ItemCollection : CollectionBase
{
    /// <summary>
    /// Public reference to a FillMode. No code in this class reads or sets it.
    /// </summary>
    public FillMode host;

    public ItemCollection()
    {
    }

    public int Add(CollectionItem item)
    {
        return base.List.Add(item);
    }

    public int IndexOf(CollectionItem item)
    {
        return base.List.IndexOf(item);
    }

    public void Insert(int index, CollectionItem item)
    {
        base.List.Insert(index, item);
    }

    public void Remove(CollectionItem item)
    {
        base.List.Remove(item);
    }

    public bool Contains(CollectionItem item)
    {
        return base.List.Contains(item);
    }

    public CollectionItem GetItem(int index)
    {
        if (index >= 0 && index < base.List.Count)
        {
            return (CollectionItem)base.List[index];
        }
        else
            throw new ArgumentOutOfRangeException();
    }

    public void SetItem(int index, CollectionItem value)
    {
        if (index >= 0 && index < base.List.Count)
            base.List[index] = value;
        else
            throw new ArgumentOutOfRangeException();
    }
}
