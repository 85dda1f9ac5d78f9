using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Reflection;

namespace EvreRex.TransparentControls
{
    /// <summary>
    /// Represents a standard Windows RadioButton with transparency.
    /// </summary>
    public class TRadioButton : TCheckBox
    {
        /// <summary>
        /// Initializes a new instance of the TRadioButton.
        /// </summary>
        public TRadioButton()
            : base()
        {
        }

        /// <summary>
        /// Only controls with the same Parent form a group, so radio buttons in different
        /// containers never clear each other.
        /// </summary>
        private void DoUncheckOthers()
        {
            // A button that has not been added to a container has no siblings to clear, so
            // checking it only sets its own state.
            if (Parent == null)
                return;

            foreach (Control c in Parent.Controls)
            {
                var tr = c as TRadioButton;
                // The control itself is excluded, so the button that was just checked stays
                // checked.
                if ((tr != null) && !ReferenceEquals(this, tr))
                    tr.Checked = false;
            }
        }

        /// <summary>
        /// Checks the control.
        /// </summary>
        protected override void Check()
        {
            // Checking a button that is already checked does nothing, so siblings are cleared only
            // when the state really changes.
            if (Checked != true)
            {
                Checked = true;
                // Siblings are cleared after this button is checked, so at no point is the group
                // left with none checked.
                DoUncheckOthers();
            }
        }

        /// <summary>
        /// Loads the checked image from mentioned resources.
        /// </summary>
        protected override void LoadDefaultCheckedImage()
        {
            // The resource name is looked up in the calling assembly, so it resolves only if that
            // assembly embeds the file under this exact name.
            LoadPngImageResxFromAssembly(ref m_DefaultPngChecked, Assembly.GetCallingAssembly(), "EvreRex.TransparentControls.Resources.radiodownpressed.png");
        }

        /// <summary>
        /// Loads the unchecked image from mentioned resources.
        /// </summary>
        protected override void LoadDefaultUncheckedImage()
        {
            LoadPngImageResxFromAssembly(ref m_DefaultPngUnchecked, Assembly.GetCallingAssembly(), "EvreRex.TransparentControls.Resources.radiodown.png");
        }

        /// <summary>
        /// Specifies the default text of this RadioButton.
        /// </summary>
        protected override string ControlText
        {
            get { return "checked"; }
        }
    }
}
