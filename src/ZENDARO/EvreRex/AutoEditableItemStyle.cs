/*
 * Gives item styles an editor control, a slot for the value being edited and an editing-finished
 * event. Outside code can end an edit through ForceEditingFinished, which raises the event through
 * the overridable OnEditingFinished.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace EvreRex
{
    public abstract class AutoEditableItemStyle :ItemStyle
    {
        public AutoEditableItemStyle()
        {
        }

        /// <summary>
        /// Copy constructor that only hands the original to the base, so EditControl and EditData
        /// are not copied here.
        /// </summary>
        public AutoEditableItemStyle(AutoEditableItemStyle original)
            : base(original)
        {
        }

        Control _EditControl;
        [Category("Data"), Browsable(true), Description("Gets or sets the control, by which the RowItem data should be edited.")]
        public Control EditControl
        {
            get
            { return _EditControl; }
            set
            { _EditControl = value; }
        }

        object _EditData;
        /// <summary>
        /// Kept out of the property grid and out of designer serialization.
        /// </summary>
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual object EditData
        {
            get
            { return _EditData; }
            set
            { _EditData = value; }
        }

        [Browsable(false)]
        public event EditingEventHandler EditingFinished;

        protected virtual void OnEditingFinished(EditingEventArgs e)
        {
            // The null check lets the event be raised when nobody has subscribed.
            if (EditingFinished != null)
            { EditingFinished(this, e); }
        }

        public virtual void ForceEditingFinished(EditingEventArgs e)
        {
            OnEditingFinished(e);
        }
    }
}
