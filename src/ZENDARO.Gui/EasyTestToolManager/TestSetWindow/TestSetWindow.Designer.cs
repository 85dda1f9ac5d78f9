using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvreRex;
using ZENDARO.Common.Events;
using ZENDARO.Core.Interfaces.Common;
using ZENDARO.Core.Interfaces.Utilities;
using ZENDARO.Common.Twiddler;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Component.Menus;

namespace ZENDARO.Gui.EasyTestToolManager.TestSetWindow
{
    /*************************************************************
     * designer class for TestSetWindow
     ************************************************************/

    public partial class TestSetWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // Calling SuspendLayout
            SuspendLayout();

            // Initializing the components container
            components = new Container();

            // Initializing scaling
            AutoScaleMode = AutoScaleMode.Dpi;

            // Setting control size
            Size = new Size(Screen.PrimaryScreen.Bounds.Width - 40,
                            Screen.PrimaryScreen.Bounds.Height - 40);
            // Calling ResumeLayout
            ResumeLayout(false);
        }
        #endregion
    }
}
