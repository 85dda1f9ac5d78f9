/*
 * An abstract Panel base for a group of buttons. Its members carry the names of IGuiButtonGroup's
 * Selectable, ButtonClick and SetButtonSize and of IGuiComponent's three members. It adds colour
 * overrides, a frequency view value, a selected value, renaming, docking and a protected click
 * handler.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using ZENDARO.Common.Extensions;

    public abstract class GuiButtonGroupBase : Panel
    {
        public event EventHandler ButtonClick;
        public event PropertyChangedEventHandler PropertyChanged;
        public override System.Drawing.Color BackColor { set { } }
        public string ComponentName { set { } }
        public override System.Drawing.Color ForeColor { set { } }
        public int FrequencyView { set { } }
        public ControlContainer HostContainer { set { } }
        public ControlContainer TopLevelContainer { get; }
        public bool Selectable { set { } }
        public int SelectedValue { set { } }
        /// <summary>
        /// Takes a map from one string to another for the buttons' names.
        /// </summary>
        public void ChangeButtonName(Dictionary<string, string> btnNameDict) { }
        public void SetButtonSize(Size btnSize) { }
        public void SetDockStyle(DockStyle dockStyle) { }
        /// <summary>
        /// Protected virtual, so a subclass can override it, and its (object, EventArgs) signature
        /// lets it be attached to a Control's Click event.
        /// </summary>
        protected virtual void btn_Click(object sender, EventArgs e) { }
    }
}
