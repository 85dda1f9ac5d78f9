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
    /// Trace Math menu
    /// </summary>
    public class TraceMathMenu : CollapsibleMenu
    {
        /// <summary>
        /// menu display selection via numeric selector button
        /// </summary>
        private NSelectionButton _menuTraceMathSelection;

        /// <summary>
        /// menu change event
        /// </summary>
        public event EventHandler<OneParamEventArg<String>> ValueChangedEvent;

        /// <summary>
        /// trace math button
        /// </summary>
        public IButton TraceMathButton
        {
            get
            {
                return _menuTraceMathSelection;
            }
        }

        /// <summary>
        /// initialize the menus
        /// </summary>
        protected override void InitializeMenus()
        {
            KeyName = "TraceMathMenu";

            // init the menu dislay selection button via the numeric selector
            _menuTraceMathSelection = new NSelectionButton
            {
                ImageResx = NSelectionButtonImageResx,
                NItemsName = GetMenuItems(),
                MenuKeyName = "TraceMath",
                MenuNames = VnaGui.MenuEnum.TraceMathOperationString
            };
            // Update the GUI EventArg (just the int) to core string 
            AddControl(_menuTraceMathSelection);
            // These are attached once here rather than on activation, so both handlers stay
            // attached for the menu's whole life.
            _menuTraceMathSelection.ValueChangedEvent += MenuTraceMathSelectionValueChangedEvent;
            _menuTraceMathSelection.ButtonClickedEvent += MenuTraceMathSelectionButtonClickedEvent;
        }

        /// <summary>
        /// update the content languages
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("TraceMath");
            // Refreshing the items along with the header keeps all four choices in the current
            // language after a switch.
            _menuTraceMathSelection.UpdateItems = GetMenuItems();
        }

        public String[] GetMenuItems()
        {
            // Order must follow TraceMathOperation (None, Subtraction, Addition, Average). For example,
            // position 3 must yield the Average string when the change handler maps it back.
            return new String[] {
                ResourceManager.Instance.GetString(VnaGui.MenuEnum.TraceMathOperationString[(Int32) VnaGui.MenuEnum.TraceMathOperation.None]),
                ResourceManager.Instance.GetString(VnaGui.MenuEnum.TraceMathOperationString[(Int32) VnaGui.MenuEnum.TraceMathOperation.Subtraction]),
                ResourceManager.Instance.GetString(VnaGui.MenuEnum.TraceMathOperationString[(Int32) VnaGui.MenuEnum.TraceMathOperation.Addition]),
                ResourceManager.Instance.GetString(VnaGui.MenuEnum.TraceMathOperationString[(Int32) VnaGui.MenuEnum.TraceMathOperation.Average])
                };
        }

        /// <summary>
        /// menu change event
        /// </summary>
        void MenuTraceMathSelectionValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // throw event
            if (ValueChangedEvent != null)
            {
                // The selector reports only an index. It is mapped back to the untranslated
                // operation string, so listeners get the core name regardless of language. An
                // index outside TraceMathOperationString throws here.
                ValueChangedEvent(this,
                    new OneParamEventArg<String>(VnaGui.MenuEnum.TraceMathOperationString[e.Arg1]));
            }
        }

        /// <summary>
        /// menu button via GUi event
        /// </summary>
        void MenuTraceMathSelectionButtonClickedEvent(object sender, ButtonEventArg e)
        {
            // on button click load the trace menu (the active menu)
            MenuCtrl.ActiveMenuKeyName = VnaMenusPanel.CM_Trace.ToString();
        }
    }
}
