/*
 * Hosts child panels that fill it and form a tree of containers, each child pointing back to its
 * host through HostContainer. SetActiveControl hides every child and shows the chosen one, so one
 * child is visible at a time. ReportClick uses a clicked button's NextButtonGroup to do two
 * things: it shows the group's host inside the top-level container, then shows the group inside
 * its host, so navigation can cross more than one level.
 */
namespace ZENDARO.CommonGui.SharedComponents
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using ZENDARO.VnaGui.View;

    public class ControlContainer : Panel, IGuiComponent
    {
        #region Instance Variables

        private string componentName;
        /// <summary>
        /// Parent container in the tree. It is null for a root, which is where TopLevelContainer
        /// stops walking.
        /// </summary>
        private ControlContainer hostButtonGroupContainer;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Constructors and Such

        public ControlContainer()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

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

        public Object this[int key]
        {
            get
            {
                return Controls[key];
            }
        }

        public ControlContainer TopLevelContainer
        {
            get
            {
                var hostContainer = hostButtonGroupContainer;
                // Walks up the host links until it reaches a container with no host. For A hosted
                // by B hosted by C, A.TopLevelContainer is C. A root returns null, not itself.
                while (hostContainer != null && hostContainer.HostContainer != null)
                {
                    hostContainer = hostContainer.HostContainer;
                }

                if (hostContainer == null)
                {
                    return null;
                }

                return hostContainer;
            }
        }

        #endregion

        #region Arguments and Edit

        public void AddItem(Panel item)
        {
            // The item must implement IGuiComponent, or setting its host below throws a
            // NullReferenceException. The back link set here is what TopLevelContainer and
            // ReportClick later follow.
            Controls.Add(item);
            item.Dock = DockStyle.Fill;
            (item as IGuiComponent).HostContainer = this;
        }

        public GuiButtonGroup GetButtonGroup(string name)
        {
            GuiButtonGroup ret = null;
            // Only direct children are searched. The first GuiButtonGroup whose ComponentName
            // equals name is returned, or null if none matches.
            foreach (var control in Controls)
            {
                var guiControl = control as GuiButtonGroup;
                if (guiControl != null && guiControl.ComponentName == name)
                {
                    ret = guiControl; break;
                }
            }

            return ret;
        }

        public bool ReportClick(object sender, EventArgs e)
        {
            bool success = false;
            // sender must be a SonicButton. With no next group, nothing changes and false is
            // returned. Otherwise the group's host and top-level container must both be set.
            var button = (SonicButton)sender;
            if (button.NextButtonGroup != null)
            {
                var topContainer = button.NextButtonGroup.TopLevelContainer;
                var hostContainer = button.NextButtonGroup.HostContainer;
                topContainer.SetActiveControl(hostContainer);
                hostContainer.SetActiveControl(button.NextButtonGroup);
                success = true;
            }

            return success;
        }

        public void SetActiveControl(Panel item)
        {
            // Every child is hidden first so that only item stays visible. Item is shown even if
            // it is not one of this container's children.
            foreach (Control control in Controls)
            {
                control.Hide();
            }

            item.Show();
        }

        #endregion

        #region Component Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
