/*
 * Event data with an old and new index fixed at construction, plus a public Handled flag, false at
 * first, for handlers to set.
 */
using System;
using System.Windows.Forms;

internal sealed class IndexChangeEventArgs : EventArgs {
    private int oldValue = 0;
    private int newValue = 0;
    public bool Handled = false;

    public IndexChangeEventArgs(int oldValue, int newValue) {
      this.oldValue = oldValue;
      this.newValue = newValue;
    }

    public int GetOldValue() {
      return oldValue;
    }

    public int GetNewValue() {
      return newValue;
    }
}
