/*
 * A panel that stacks SonicButtons in a column, sends their clicks to the GuiMainController
 * singleton, and lets callers find, rename, recolour and resize the buttons. Like ControlContainer
 * it keeps a host link, so ControlContainer.ReportClick can climb from a button's next group to
 * the top container. Buttons are keyed by their control Name, which AddButton sets from its first
 * argument. ChangeButtonName and GetButton both look buttons up by that key.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
namespace GuiFramework.Interfaces
{
    public abstract class GuiButtonGroupBase : Panel, IGuiButtonGroup, IGuiComponent
    {
        

        private ControlContainer hostButtonGroupContainer;

        #region IGuiComponent Members
        private string componentName;

        /// <summary>
        /// Climbs host links starting from the host, as in ControlContainer; a group with no host
        /// gets null.
        /// </summary>
        public ControlContainer TopLevelContainer
        {
            get
            {
                ControlContainer res = hostButtonGroupContainer;
                while (res != null && res.HostContainer != null)
                {
                    res = res.HostContainer;
                }
                if (res == null) return null;
                return res;
            }
        }


        public string ComponentName
        {
            get
            {
                return componentName;
            }
            set
            {
                componentName = value;
            }
        }
        #endregion

        #region IGuiComponent Members


        public ControlContainer HostContainer
        {
            get
            {
                return hostButtonGroupContainer;
            }
            set
            {
                hostButtonGroupContainer = value;
            }
        }
        #endregion
        
        public event EventHandler ButtonClick;

        public GuiButtonGroupBase()
        {
           // This goes through the BackColor override below, which would also recolour children,
           // but none exist yet.
           this.BackColor = Color.Wheat;
        }
        /// <summary>
        /// Returns the first child whose Name matches, or null when none does; a matching child
        /// that is not a Button makes the cast throw.
        /// </summary>
        public Button GetButton(string buttonName)
        {
            Control button = null;
            foreach (Control c in Controls)
            {
                if (c.Name == buttonName)
                {
                    button = c;
                    break;
                }
            }
            return (Button)button;
        }
        public SonicButton AddButton(string buttonName, string text)
        {
            SonicButton button = new SonicButton(buttonName, text);
            button.Font = new System.Drawing.Font("Aeril", 12F, FontStyle.Bold); 
            button.Click += new EventHandler(btn_Click);
            // The location is computed before the button is added, so Controls.Count is the number
            // of earlier buttons: the third button gets y = 2 * 66 = 132.
            SetButtonLocation(button);
            Controls.Add(button);
            // The height is recomputed after the add, so three buttons give 198; 66 is the same
            // value as SonicButton.defaultButtonHight.
            Height = Controls.Count * 66;

            return button;
        }

        /// <summary>
        /// Each key is matched to the first child whose Name equals it, and that child's Text is
        /// set. Keys with no matching button are ignored, so one map built for all pages can be
        /// passed to every group.
        /// </summary>
        public void ChangeButtonName(Dictionary<string, string> newButtonNames)
        {
            Control button;
            foreach (KeyValuePair<string, string> pair in newButtonNames)
            {
                button = null;
                foreach (Control c in Controls)
                {

                    if (c.Name == pair.Key)
                    {
                        button = c;
                        break;
                    }
                }
                if (button != null)
                {
                    button.Text = pair.Value;
                }
            }
        }

        /*
         * description: this method calculates the coordinates of the button
         *             it expects the button group to be a column fill control panel,
         *             each new button is placed below the ones already added
         *             using the generic button height.
        */
        private void SetButtonLocation(Button btn)
        {
            btn.Location = new Point(0, (Controls.Count) * SonicButton.defaultButtonHight);
        }
        /// <summary>
        /// Clicks from every button in every group go to the controller singleton.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            GuiMainController c = GuiMainController.Instance();
            c.ReportClick(sender, e);
        }
        public void SetDockStyle(DockStyle style)
        {
            this.Dock = style;
        }

        /// <summary>
        /// The panel and the existing buttons change; buttons added later keep their own color.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                foreach (Control c in Controls)
                {
                    c.BackColor = value;
                }
            }
        }

        /// <summary>
        /// This affects only the buttons already added.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                // The value only reaches the existing children; base.ForeColor is not set, so the
                // getter keeps returning the panel's own colour.
                foreach (Control c in Controls)
                {
                    c.ForeColor = value;
                }
            }
        }

        /// <summary>
        /// Only sizes change, not locations; the buttons stay placed 66 pixels apart whatever
        /// height is given.
        /// </summary>
        public void SetButtonSize(Size buttonSize)
        {
            foreach (Control c in Controls)
            {
                c.Size = buttonSize;
            }
        }
    }
}
