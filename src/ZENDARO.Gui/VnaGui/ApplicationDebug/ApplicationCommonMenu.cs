/*
 * Builds a collapsible menu with a single on/off toggle for frequency sweep, and exposes the
 * toggle so other code can read or set it. InitializeMenus creates and adds the toggle.
 * UpdateLanguages must run after it, because it writes the toggle's header and both state labels
 * from resource strings. Button state changes go straight to the base handler, so this menu takes
 * no action of its own when the toggle changes.
 */
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Gui.VnaGui.ApplicationDebug
{
    public class ApplicationCommonMenu : CollapsibleMenu
    {
        #region Properties

        public ToggleButton FreqSweepButton { get; private set; }

        #endregion

        #region Methods

        protected override void InitializeMenus()
        {
            // The key name is set here, before the toggle is added.
            KeyName = "ApplicationCommonMenu";
            FreqSweepButton = new ToggleButton
                                  {
                                      ImageResx = ToggleButtonImageResx,
                                      MenuKeyName = "FreqSweep",
                                      ShortcutAllowed = false
                                  };
            AddControl(FreqSweepButton);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("ApplicationCommon");
            FreqSweepButton.Header = ResourceManager.Instance.GetString("FreqSweep");
            // Name1 and Name2 are the toggle's two state labels, filled with the localized On and
            // Off strings.
            FreqSweepButton.Name1 = ResourceManager.Instance.GetString("On");
            FreqSweepButton.Name2 = ResourceManager.Instance.GetString("Off");
        }

        /// <summary>
        /// Adds nothing to the base handler; the toggle's state is read through FreqSweepButton
        /// instead.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
        }

        #endregion Methods
    }
}
