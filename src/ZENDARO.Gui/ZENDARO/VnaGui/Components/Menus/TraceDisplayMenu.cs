using System;
using System.Text;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui;

namespace ZENDARO.VnaGui.Components.Menus
{
    /// <summary>
    /// Trace Display menu
    /// </summary>
    public class TraceDisplayMenu : CollapsibleMenu
    {
        /// <summary>
        /// menu display selection via numeric selector button
        /// </summary>
        private NSelectionButton _menuDisplaySelection;

        /// <summary>
        /// menu change event
        /// </summary>
        public event EventHandler<OneParamEventArg<String>> ValueChangedEvent;

        /// <summary>
        /// trace display button
        /// </summary>
        public IButton TraceDisplayButton
        {
            get
            {
                return _menuDisplaySelection;
            }
        }

        /// <summary>
        /// initialize the menus
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "TraceDisplayMenu";

            // init the menu dislay selection button via the numeric selector
            _menuDisplaySelection = new NSelectionButton
            {
                ImageResx = NSelectionButtonImageResx,
                NItemsName = GetMenuItems(),
                MenuKeyName = "TraceDisplay",
                MenuNames = VnaGui.MenuEnum.TraceDisplayModeString
            };
            // Update the GUI EventArg (just the int) to core string 
            AddControl(_menuDisplaySelection);
            // These handlers are attached once at initialisation rather than on activation, so
            // they stay attached for the menu's whole life.
            _menuDisplaySelection.ValueChangedEvent += MenuDisplaySelectionValueChangedEvent;
            _menuDisplaySelection.ButtonClickedEvent += MenuDisplaySelectionButtonClickedEvent;
        }

        /// <summary>
        /// update the content languages
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("TraceDisplay");
            // Rebuilding the item list after the header changes keeps the choices in the newly
            // selected language.
            _menuDisplaySelection.UpdateItems = GetMenuItems();
        }

        public String[] GetMenuItems()
        {
            // Items follow TraceDisplayMode order (TraceOnly, MemoryOnly, TraceAndMemory), so a picked position
            // maps straight back to its mode string. For example, position 1 gives the MemoryOnly
            // string.
            return new String[] {
                ResourceManager.Instance.GetString(VnaGui.MenuEnum.TraceDisplayModeString[(Int32) VnaGui.MenuEnum.TraceDisplayMode.TraceOnly]),
                ResourceManager.Instance.GetString(VnaGui.MenuEnum.TraceDisplayModeString[(Int32) VnaGui.MenuEnum.TraceDisplayMode.MemoryOnly]),
                ResourceManager.Instance.GetString(VnaGui.MenuEnum.TraceDisplayModeString[(Int32) VnaGui.MenuEnum.TraceDisplayMode.TraceAndMemory])
                };
        }

        /// <summary>
        /// menu change event
        /// </summary>
        void MenuDisplaySelectionValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // throw event
            if(ValueChangedEvent != null)
            {
                // The selector reports only an index. It is mapped back to the untranslated mode
                // string, so listeners get the core name whatever the display language is. An
                // index outside TraceDisplayModeString throws here.
                ValueChangedEvent(this,
                    new OneParamEventArg<String>(VnaGui.MenuEnum.TraceDisplayModeString[e.Arg1]));
            }
        }

        /// <summary>
        /// menu button via GUi event
        /// </summary>
        void MenuDisplaySelectionButtonClickedEvent(object sender, ButtonEventArg e)
        {
            // on button click load the trace menu (the active menu)
            MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.CM_Trace.ToString();
        }
    }
}
