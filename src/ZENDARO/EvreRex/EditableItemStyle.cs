using System.Windows.Forms;
using System.ComponentModel;

namespace EvreRex
{
	/// <summary>
	/// Represents the base class for editable TouchList's item style (TextBox, ComboBox, CheckBox, ...).
	/// </summary>		
	public abstract class EditableItemStyle : ItemStyle
	{
		/// <summary>
		/// Initializes a new EditableItemStyle class.
		/// </summary>
		public EditableItemStyle()
		{
			
		}
		
		/// <summary>
		/// Initializes a new EditableItemStyle.
		/// </summary>
		/// <param name="original">The original item style to clone.</param>		
		public EditableItemStyle(EditableItemStyle original) : base(original)
		{
		}

		private Control m_EditControl;
		/// <summary>
		/// Decides, which control is used for the RowItems' data editing.
		/// </summary>
		[Browsable(true)]
		[Description("Gets or sets the control, by which the RowItem data should be edited.")]
		[Category("Data")]
		public Control EditControl
		{
			get
			{
				return m_EditControl;
			}
			set
			{
				m_EditControl = value;
			}
		}

	}
}
