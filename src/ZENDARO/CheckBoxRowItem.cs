/// <summary>
/// Row item holding a checked flag, created as kind RowItemCheckBox through ls; the flag starts
/// false unless the constructor is given a value.
/// </summary>
internal sealed class CheckBoxRowItem : ItemBase2 {
    private bool isChecked = false;

    public CheckBoxRowItem() {
      ls(RowItemKind.RowItemCheckBox);
    }

    public CheckBoxRowItem(bool isChecked) : this() {
      this.isChecked = isChecked;
    }

    public bool GetIsChecked() {
      return isChecked;
    }

    public void SetIsChecked(bool value) {
      isChecked = value;
      __nbcc4a5778245be0911ba863f(this, new System.ComponentModel.PropertyChangedEventArgs(Strings.gw(1870720427)));
    }

    /// <summary>
    /// Flips the flag via SetIsChecked so the change notification still goes out, then reports
    /// true.
    /// </summary>
    internal override bool Toggle() {
      SetIsChecked(!GetIsChecked());
      return true;
    }
}
