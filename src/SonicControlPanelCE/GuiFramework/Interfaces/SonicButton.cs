/*
 * A Button with fixed default colours and a 120 by 66 size. It links to the button group to show
 * when it is clicked. Its Name is the key used to find and rename it, and Text is the shown label.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;

namespace GuiFramework.Interfaces
{
    public class SonicButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// GuiButtonGroupBase also uses this height to stack buttons in a column.
        /// </summary>
        public const int defaultButtonHight = 66;
        public const int defaultButtonWidth = 120;

        GuiButtonGroup nextButtonGroup;
        bool isMouseDown;

        /// <summary>
        /// When set, ControlContainer.ReportClick switches the display to this group; when null, a
        /// click changes no page.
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
        public SonicButton(string buttonName, string text)
        {
            BackColor = Color.BurlyWood;
            ForeColor = Color.BlueViolet; 
            Size = new Size(defaultButtonWidth, defaultButtonHight);

            Name = buttonName;// associates name with text
            Text = text;
        }
    }
}
