/*
 * Builds a filtered list through the factory from the shared static FilterText and hands it to the
 * completion callback on the parent control's thread, while ActiveCount counts calls in progress.
 */
using System.Collections.Generic;
using System.Collections;
using EvreRex.RoundComboBox;

internal sealed class AsyncFilterInvoker {
    private object _owner;
    private ListCallback m_completeMethod;
    private FilteredListFactory _listFactory;
    private System.Windows.Forms.Control m_parent;

    public AsyncFilterInvoker(object _owner, ListCallback _completeMethod, FilteredListFactory _listFactory, System.Windows.Forms.Control _parent) {
        this._owner = _owner;
        this.m_completeMethod = _completeMethod;
        this._listFactory = _listFactory;
        this.m_parent = _parent;
    }

    public static string FilterText = string.Empty;
    public static int ActiveCount = 0;

    public void ApplyFilter(object param) {
        System.Threading.Interlocked.Increment(ref ActiveCount);
        // FilterText goes in both by value and by ref, so the factory can replace the shared text.
        IList list = _listFactory.Invoke(_owner, FilterText, ref FilterText);

        // Control.Invoke blocks until the callback has run on the control's thread.
        if (this.m_completeMethod != null && this.m_parent != null)
            this.m_parent.Invoke(this.m_completeMethod, list);

        System.Threading.Interlocked.Decrement(ref ActiveCount);
    }
}
