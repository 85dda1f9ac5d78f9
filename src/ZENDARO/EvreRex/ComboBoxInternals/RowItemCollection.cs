using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace EvreRex.ComboBoxInternals;

using EvreRex.ComboBox;

/// <summary>
/// This class represents a list where we can place
/// row styles.
/// </summary>
[System.Reflection.DefaultMemberAttribute("Item")]
internal sealed class RowItemCollection : System.Collections.CollectionBase {
    private ItemChangedEventHandler _ItemChanged;

    private ComboBoxHost container;

    /// <summary>
    /// Creates an instance of a RowItemCollection.
    /// </summary>
    /// <param name="container"></param>
    public RowItemCollection(ComboBoxHost container) {
        this.container = container;
    }


    /// <summary>
    /// Creates an instance of a RowItemCollection.
    /// </summary>
    /// <param name="container"></param>
    /// <param name="initialCapacity"></param>
    public RowItemCollection(ComboBoxHost container, int initialCapacity) : base (initialCapacity) {
        this.container = container;
    }


    /// <summary>
    /// Adds a handler that is called when a row style changes
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void AddItemChanged(ItemChangedEventHandler value) {
        _ItemChanged += value;
    }


    [MethodImpl(MethodImplOptions.Synchronized)]
    internal void RemoveItemChanged(ItemChangedEventHandler value) {
        _ItemChanged -= value;
    }


    private void OnItemChanged(ItemChangedEventArgs e) {
        if (_ItemChanged != null) {
            _ItemChanged(this, e);
        }
    }


    internal void SetHost(ComboBoxHost container) {
        this.container = container;
    }


    internal void ClearHost() {
        this.container = null;
    }


    /// <summary>
    /// Gets the row style referenced by the index of an element.
    /// </summary>
    public Row GetItem(int index) {
        // An index out of range returns null instead of throwing.
        if (index >= 0 && index < base.List.Count) {
            return (Row)base.List[index];
        }
        return null;
    }


    /// <summary>
    /// Sets the row style referenced by the index of an element.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="value"></param>
    public void SetItem(int index, Row value) {
        base.List[index] = value;
    }


    /// <summary>
    /// Gets the control where the collection is attached to.
    /// </summary>
    public ComboBoxHost GetHost() {
        return container;
    }


    /// <summary>
    /// Adds a row style to the control.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public int Add(Row item) {
        // New styles are sized to the host width, less the scrollbar width when the scrollbar is
        // visible.
        if (container != null) {
            int w;
            if (container.GetVScrollBar() != null && container.GetVScrollBar().Visible) {
                w = container.Width - container.GetScrollBarWidth();
            } else {
                w = container.Width;
            }
            item.SetWidth(w);
        }
        return base.List.Add(item);
    }


    /// <summary>
    /// Determines if a row style with an specified value does exist in the list.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool Contains(Row value) {
        return base.List.Contains(value);
    }


    /// <summary>
    /// Retrieves the index of a row style with a specified value.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public int IndexOf(Row value) {
        return base.List.IndexOf(value);
    }


    /// <summary>
    /// Inserts an item at a given index.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="value"></param>
    public void Insert(int index, Row value) {
        base.List.Insert(index, value);
    }


    /// <summary>
    /// Removes a row style with the specified value.
    /// </summary>
    /// <param name="value"></param>
    public void Remove(Row value) {
        base.List.Remove(value);
    }


    /// <summary>
    /// Each style is unhooked and detached before the list empties, then a single
    /// AllRowItemsRemoved notice is raised.
    /// </summary>
    protected override void OnClear() {
        foreach (Row o in base.List) {
            if (o != null) {
                o.RemoveChanged(new ItemChangedEventHandler(RowItemChanged));
                o.ClearHost();
            }
        }
        base.OnClear();

        ItemChangedEventArgs e = new ItemChangedEventArgs(ItemChangeType.AllRowItemsRemoved);
        RowItemChanged(this, e);
    }


    /// <summary>
    /// Inserted styles are hooked so their own changes forward through this collection, and they
    /// are tied to the host.
    /// </summary>
    protected override void OnInsertComplete(int index, object value) {
        Row item = (value as Row);
        if (item != null) {
            item.AddChanged(new ItemChangedEventHandler(RowItemChanged));
            item.SetHost(container);
            
            ItemChangedEventArgs e = new ItemChangedEventArgs(ItemChangeType.RowItemInserted);
            RowItemChanged(this, e);
        }
        base.OnInsertComplete(index, value);
    }


    /// <summary>
    /// Removed styles are unhooked with a new delegate, which matches the one added on insert by
    /// target and method.
    /// </summary>
    protected override void OnRemoveComplete(int index, object value) {
        Row item = (value as Row);
        if (item != null) {
            item.RemoveChanged(new ItemChangedEventHandler(RowItemChanged));
            item.ClearHost();

            ItemChangedEventArgs e = new ItemChangedEventArgs(ItemChangeType.OneRowItemRemoved);
            RowItemChanged(this, e);
        }
        base.OnRemoveComplete(index, value);
    }

    private void RowItemChanged(object sender, ItemChangedEventArgs e) {
        if (_ItemChanged != null) {
            _ItemChanged(sender, e);
        }
    }
}
