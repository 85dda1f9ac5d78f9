/*
 * A 120 by 40 button with a two-colour selected look. Its NextButtonGroup names the panel that
 * ControlContainer.ReportClick shows when the button reports a click.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;

    public class SonicButton : Button
    {
        #region Constant Variables

        public const int defaultButtonHight = 40;
        public const int defaultButtonWidth = 120;

        #endregion

        #region Constructors and Such

        public SonicButton(string buttonName, string text)
        {
            Selected = false;
            Size = new Size(SonicButton.defaultButtonWidth, SonicButton.defaultButtonHight);
            Name = buttonName;
            Text = text;
        }

        #endregion

        #region Properties

        /// <summary>
        /// A null value means the button leads nowhere, and ReportClick then returns false.
        /// </summary>
        public GuiButtonGroup NextButtonGroup
        {
            get
            {
                return nextButtonGroup;
            }
            set
            {
                nextButtonGroup = value;
            }
        }

        // Selected property will change the look of the button accordingly to whether the button is selected or not
        public bool Selected
        {
            get
            {
                return selected;
            }

            set
            {
                // Colours swap between the selected and unselected looks, so setting Selected to
                // false in the constructor also applies the initial look.
                selected = value;
                if (selected)
                {
                    BackColor = Color.BlueViolet;
                    ForeColor = Color.BurlyWood;
                }
                else
                {
                    BackColor = Color.BurlyWood;
                    ForeColor = Color.BlueViolet;
                }
            }
        }

        #endregion

        #region Instance Variables

        private GuiButtonGroup nextButtonGroup;
        private bool selected;

        #endregion

    }
}
