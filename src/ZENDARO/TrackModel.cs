/*
 * Holds one row's text, height in units, timeout, active flag and controller, and tells registered
 * handlers when they change. The constructor creates a Controller bound to this model and forwards
 * its change events through OnChanged. Handlers added with AddChangeHandler therefore receive both
 * controller events and the Invalidate notices that most setters raise through RaiseChanged.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

/// <summary>
/// Holds row state; events from its controller are forwarded to the change handlers registered
/// here.
/// </summary>
internal sealed class TrackModel {
    private StateChangedHandler changed;

    private string text;
    private FileListView provider;
    private int heightUnits = 32;

    private int timeout = 150;
    private Controller controller;
    private bool active = false;

    public TrackModel() {
      controller = new Controller(this);
      // Only the controller made here is subscribed; one passed later to SetController gets no
      // such forwarding from this model.
      controller.kt(new StateChangedHandler(delegate(object sender, ChangeEventArgs args) {
        OnChanged(args);
        return;
      }));
    }

    internal void AddChangeHandler(StateChangedHandler handler) {
      changed = (StateChangedHandler)System.Delegate.Combine(changed, handler);
    }

    internal void RemoveChangeHandler(StateChangedHandler handler) {
      changed = (StateChangedHandler)System.Delegate.Remove(changed, handler);
    }

    /// <summary>
    /// With no handlers registered, the change is dropped without error.
    /// </summary>
    internal void OnChanged(ChangeEventArgs args) {
      if (changed != null) {
        changed(this, args);
        return;
      }
    }

    internal void RaiseChanged() {
      // Every call sends the same Invalidate detail, whatever field changed, so handlers cannot
      // tell which value was updated.
      ChangeEventArgs args = new ChangeEventArgs(ChangeDetails.Invalidate);
      if (changed != null) {
        changed(this, args);
        return;
      }
    }

    internal void SetProvider(FileListView value) {
      provider = value;
    }

    internal void ClearProvider() {
      provider = null;
    }

    public string GetText() {
      return text;
    }

    public void SetText(string value) {
      text = value;
      RaiseChanged();
    }

    /// <summary>
    /// Null and empty text both count as having no text.
    /// </summary>
    protected bool HasText() {
      return (text != null
          && text.Length > 0);
    }

    /// <summary>
    /// Example: 32 units at a scale height of 1.5 give 48 pixels. The fraction is truncated.
    /// </summary>
    public int GetHeightPixels() {
      return (int)(heightUnits * PagedListControl.axh.Height);
    }

    public void SetHeightUnits(int value) {
      heightUnits = value;
      RaiseChanged();
    }

    internal int GetTimeout() {
      return timeout;
    }

    /// <summary>
    /// Unlike the other setters, this one does not raise a change.
    /// </summary>
    internal void SetTimeout(int value) {
      timeout = value;
    }

    internal Controller GetController() {
      return controller;
    }

    internal void SetController(Controller value) {
      controller = value;
      RaiseChanged();
    }

    public bool IsActive() {
      return active;
    }

    public void SetActive(bool value) {
      active = value;
      RaiseChanged();
    }
}
