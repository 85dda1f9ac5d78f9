/*
 * A panel that holds child panels filled to its bounds and shows one of them at a time. It records
 * which container hosts it, so containers and button groups can nest. AddItem docks an item and
 * points the item's host link at this container. TopLevelContainer follows host links upward.
 * ReportClick uses these links on a SonicButton's next group: it first shows the group's host
 * inside the top container, then shows the group inside its host.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GuiFramework.Interfaces;

namespace GuiFramework.Interfaces
{
    public class ControlContainer : Panel, IGuiComponent
    {
        private System.ComponentModel.IContainer components;
        private ControlContainer hostButtonGroupContainer;
        #region IGuiComponent Members
        private string componentName;


        #endregion

        #region IGuiComponent Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ControlContainer
            // 
            this.ResumeLayout(false);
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

        /// <summary>
        /// The walk starts at the host, not at this container. A container with no host gets null,
        /// and one whose host has no host gets that host. With A hosting B hosting C, C climbs from
        /// B to A and returns A.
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

        #region Constructors
        public ControlContainer()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Every child is hidden, including item if it is one, and then item alone is shown. If
        /// item is not a child, all children end up hidden.
        /// </summary>
        public void SetActiveControl(Panel item)
        {
            foreach (Control c in Controls)
            {
                c.Hide();
            }
            item.Show();
        }
        /// <summary>
        /// Returns the child at that position in Controls order, which is the order AddItem was
        /// called in; an index out of range throws.
        /// </summary>
        public object this[int key]
        {
            get
            {
                return Controls[key];
            }
        }

        /// <summary>
        /// item must implement IGuiComponent or the cast throws; it is docked to fill this
        /// container.
        /// </summary>
        public void AddItem(Panel item)
        {
            Control c = (Control)item;

            Controls.Add(c);

            c.Dock = DockStyle.Fill;

            // now change the host container
            IGuiComponent control = (IGuiComponent)item;
            // This host link is what TopLevelContainer and ReportClick later climb.
            control.HostContainer = this;
        }

        /// <summary>
        /// sender must be a SonicButton or the cast throws. The result is true only when the button
        /// has a next group; otherwise nothing changes and false is returned.
        /// </summary>
        public bool ReportClick(object sender, EventArgs e)
        {
            bool doResult = false;

            SonicButton button = (SonicButton)sender;

            if (button.NextButtonGroup != null)
            {
                ControlContainer topContainer = button.NextButtonGroup.TopLevelContainer;
                ControlContainer hostLevelContainer = button.NextButtonGroup.HostContainer; ;

                // The outer level is switched before the inner one. If the group's host has no
                // host, topContainer is that same host, and the second call still leaves only the
                // group shown. A group with no host gives a null topContainer, and this call then
                // throws NullReferenceException.
                topContainer.SetActiveControl(hostLevelContainer); // set foreground level windows,  control group

                hostLevelContainer.SetActiveControl(button.NextButtonGroup);
                doResult = true;
            }
            return doResult;
            
        }
    }
}
