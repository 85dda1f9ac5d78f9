/*
 * A single-measurement panel with one N-selection button that chooses among five graph types. Its
 * labels are the localized strings for the first five keys of MenuEnum.SingleGraphTypeString. The
 * labels are built when the menus are initialized and rebuilt on each language update.
 * GraphTypeButton exposes the button so that other code can work with it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui;

namespace ZENDARO.VnaGui.Components.Menus {

    /// <summary>
    /// This is the Single Measurement Menu.
    /// </summary>
    public class SingleMeasurementMenu : CollapsibleMenu {

        #region Fields

        private NSelectionButton _graphTypeMenu;
        private IContainer components;

        #endregion // Fields

        #region Helper Methods

        protected override void InitializeMenus() {
            KeyName = "SingleMeasurementMenu";

            // Track
            _graphTypeMenu = new NSelectionButton {
                ImageResx = Enumerations.NSelectionButtonImageResx,
                NItemsName = GetGraphTypes(),
                MenuKeyName = "SingleDisplay",
                MenuNames = VnaGui.MenuEnum.SingleGraphTypeString
            };
            AddControl(_graphTypeMenu);
        }

        protected override void UpdateLanguages() {
            base.UpdateLanguages();// Call the underlying implementation
            // HeaderKeyName is set before the header is resolved, so the header is the localized
            // "Standard" text.
            HeaderKeyName = "Standard";
            Header = ResourceManager.Instance.GetString(HeaderKeyName);
            // The item texts are replaced in place, so a language change does not rebuild the
            // button.
            _graphTypeMenu.UpdateItems = GetGraphTypes();
        }

        /// <summary>
        /// This reads indices 0 to 4, so SingleGraphTypeString must hold at least five keys; each
        /// call returns a new array.
        /// </summary>
        public string[] GetGraphTypes() {
            return new string[] {
                ResourceManager.Instance.GetString(VnaGui.MenuEnum.SingleGraphTypeString[0]),
                ResourceManager.Instance.GetString(VnaGui.MenuEnum.SingleGraphTypeString[1]),
                ResourceManager.Instance.GetString(VnaGui.MenuEnum.SingleGraphTypeString[2]),
                ResourceManager.Instance.GetString(VnaGui.MenuEnum.SingleGraphTypeString[3]),
                ResourceManager.Instance.GetString(VnaGui.MenuEnum.SingleGraphTypeString[4]),
            };
        }

        /// <summary>
        /// The button is exposed through IButton; it stays null until InitializeMenus has run.
        /// </summary>
        public IButton GraphTypeButton {
            get { return _graphTypeMenu; }
        }

        #endregion //Helper Methods

        #region IDisposable Implementation
        /// <summary>
        /// Disposes the designer container only when called from Dispose(), then defers to the
        /// base.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion //IDisposable Implementation

        #region Designer Generated Code
        /// <summary>
        /// Only sets a neutral grey background with equal red, green and blue values inside a
        /// suspended layout.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // SingleMeasurementMenu
            // 
            this.BackColor = Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.ResumeLayout(false);
        }
        #endregion // Designer Generated Code
    }
}
