/*
 * Builds a vertical panel of SonicButton controls and routes their clicks through one replaceable
 * delegate. AddButton places each new button 40 pixels below the previous one and grows the panel
 * to fit. The Selectable setter chooses the click handler. In selection mode the clicked button
 * becomes the only selected one, and its stored integer value is copied into SelectedValue, which
 * raises PropertyChanged. Otherwise clicks are only forwarded to ButtonClick.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;



namespace ZENDARO.CommonGui.SharedComponents
{
    public abstract class GuiButtonGroupBase : Panel, IGuiButtonGroup
    {
        

        private string componentName;        
        /// <summary>
        /// Holds the integer value for each button added through the three-argument AddButton; the
        /// selection handler reads it for the clicked button.
        /// </summary>
        private IDictionary<SonicButton, int> btnValues = new Dictionary<SonicButton, int>();
        private Action<object, EventArgs> handleButtonClickDelegate;
        private ControlContainer hostButtonGroupContainer;
        private bool selectable = false;
        private int selectedValue=0;

        public event EventHandler ButtonClick;
        public event PropertyChangedEventHandler PropertyChanged;


        public ControlContainer HostContainer 
        {
            get { return hostButtonGroupContainer; }
            set { hostButtonGroupContainer = value; }
        }

        /// <summary>
        /// Each set replaces the click delegate, so it governs clicks from that point on.
        /// </summary>
        public bool Selectable
        {
            get { return selectable; }
            set {
                selectable = value;
                
                if (value)
                {
                    // Buttons are matched by Name, not by reference, so any buttons sharing the
                    // clicked name all become selected. Selection mode expects the clicked button
                    // to have been added with a value, because its value is looked up in
                    // btnValues.
                    handleButtonClickDelegate = (s, e) =>
                    {
                        foreach (Control c in this.Controls)
                        {
                            if (c is SonicButton)
                            {
                                SonicButton btnP = c as SonicButton;

                                if (btnP.Name == ((SonicButton)s).Name)
                                {
                                    btnP.Selected = true;
                                    SelectedValue = btnValues[btnP];
                                    
                                }
                                else 
                                {
                                    btnP.Selected = false;
                                }
                            }
                        }

                        if (ButtonClick != null)
                        {
                            ButtonClick(s, e);
                        } 
                    };
                }
                else 
                {
                    handleButtonClickDelegate = (s, e) =>
                    {
                        if (ButtonClick != null)
                        {
                            ButtonClick(s, e);
                        }
                    };

                }
                
            
            }


        }

        public int SelectedValue
        {
            get { return selectedValue; }
            set 
            {
                // Assigning the current value raises no PropertyChanged, so clicking the already
                // selected button notifies nobody.
                if (selectedValue != value)
                {
                    selectedValue = value;
                    PropertyChanged.Fire(this, "SelectedValue");
                }
            }
        }

        public GuiButtonGroupBase()
        {
            // This runs before any buttons exist, so only the panel itself takes the colour.
            // Buttons added later are not recoloured.
            this.BackColor = Color.Wheat;
        }

        public override Color BackColor
        {
            set
            {
                base.BackColor = value;
                // Each child control takes the panel's background colour at the moment of the
                // call.
                foreach (Control i in this.Controls)
                {
                    i.BackColor = value;
                }
            }

            get
            {
                return base.BackColor;
            }

        }

        public SonicButton AddButton(string buttonName, string text)
        {

            var newButton = new SonicButton(buttonName, text);
            newButton.Font = new Font("Aeril", 12, FontStyle.Bold);


            newButton.Click += new EventHandler(btn_Click);
            // The location is set before the button joins Controls, so Count still holds the
            // existing buttons. The first button lands at y=0 and the second at y=40.
            SetButtonLocation(newButton);
            this.Controls.Add(newButton);
            // This runs after the add, so three buttons give a height of 120.
            this.Height = this.Controls.Count*40;
            return newButton;
        }

        public SonicButton AddButton(string buttonName, string text, int value)
        {

            var newButton = new SonicButton(buttonName, text);
            newButton.Font = new Font("Aeril", 12, FontStyle.Bold);

            // The key is the new button instance, so Add never meets a duplicate key here.
            btnValues.Add(newButton, value);

            newButton.Click += new EventHandler(btn_Click);
            SetButtonLocation(newButton);
            this.Controls.Add(newButton);
            this.Height = this.Controls.Count * 40;
            return newButton;


        }

        public void ChangeButtonName(Dictionary<string,string> newButtonNames)
        {
            // Each key is a control Name and each value is the new Text for that control.
            foreach(var newName in newButtonNames)
            {
                Control btnToChange = null;
                foreach(Control c in this.Controls)
                {
                    if (c.Name == newName.Key)
                    {
                        btnToChange = c;
                        break;
                    }
                }

                btnToChange.Text = newName.Value;
            }
        }

        public Button GetButton(string buttonName)
        {

            Control c = null;
            foreach (Control i in this.Controls)
            {

                if (i.Name == buttonName)
                {
                    c = i;
                    break;
                }
            }

            // Returns null when no child control has the given name.
            return (Button)c;

        }

        public string ComponentName
        {
            get { return componentName; }
            set { componentName = value; }
        }

        protected virtual void btn_Click(object sender, EventArgs e)
        {
            // If Selectable was never set, this creates a handler that only forwards the click.
            if (handleButtonClickDelegate == null)
            {
                handleButtonClickDelegate = (s, b) =>
                    {
                        if (ButtonClick!=null)
                        {
                            ButtonClick(s, b);
                        }
                    };
            }

            handleButtonClickDelegate(sender, e);
        }
        
        public ControlContainer TopLevelContainer
        {
            get //Get the top level container
            {
                ControlContainer tc = this.hostButtonGroupContainer;
                // Walks up the HostContainer links to the outermost container. With this group
                // hosted in B and B hosted in A, where A has no host, the result is A. It is null
                // when HostContainer is unset.
                while (tc != null && tc.HostContainer != null)
                {
                    tc = tc.HostContainer;
                }

                return tc != null ? tc : null;
            }
        }

        public void SetButtonSize(Size buttonSize)
        {
            foreach (Control c in Controls)
            {
                // Sizes change but the 40 pixel positions do not, so buttons taller than 40 pixels
                // will overlap.
                c.Size = buttonSize;
            }
        }

        public void SetDockStyle(DockStyle style)
        {
            Dock = style;
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                // The new colour is applied to every child control present at the time of the
                // call.
                foreach (Control c in Controls)
                {
                    c.ForeColor = value;
                }
            }

        }


        private void SetButtonLocation(Button btn)
        {
            btn.Location = new Point(0, this.Controls.Count * 40);

        }


    }
}
