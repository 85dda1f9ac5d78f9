/*
 * Provides a collapsible system menu with one action button that runs the view's Preset and times
 * how long it takes. If the call runs longer than 8000 ms, it asks the application manager to send
 * a hibernate message. The View property must be assigned before the first click. It also disposes
 * its component container when that container exists.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using ZENDARO.Common.Events;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common.Menus.MenuItems;

namespace ZENDARO.Gui.Common.Menus
{
    public class PresetMenu : CollapsibleMenu
    {
        /// <summary>
        /// A single stopwatch is reused for every click, so each measurement must start from a
        /// reset.
        /// </summary>
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private MenuButton _menuPreset;

        private IApplicationView _view;

        private IContainer components;
          
        /// <summary>
        /// This property is write-only; the click path calls _view.Preset() with no null check, so
        /// the view must be set before then.
        /// </summary>
        public IApplicationView View
        {
            set { _view = value; }
        }

        protected override void InitializeMenus()
        {
            SystemMenu = true;
            KeyName = "PresetMenu";
            _menuPreset = new MenuButton(Enumerations.ButtonType.Action)
                              {
                                  ImageResx = Enumerations.ActionButtonImageResx,
                                  MenuKeyName = "Preset"
                              };
            AddControl(_menuPreset);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("Preset");
            _menuPreset.Header = ResourceManager.Instance.GetString("Preset");
        }

        private void MenuPresetStateChangedEvent(TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            if (e.Arg2 == Enumerations.ButtonState.Clicked)
            {
                // Without Reset, Start would add to the earlier total; two 5000 ms presets would
                // then read 10000 ms and trigger hibernate.
                _stopwatch.Reset();
                _stopwatch.Start();
                // The stopwatch covers the time until Preset returns.
                _view.Preset();
                _stopwatch.Stop();

                // The comparison is strict, so exactly 8000 ms does not trigger hibernation.
                if (_stopwatch.ElapsedMilliseconds > 8000)
                {
                    // If the preset takes too long (client default is 8 seconds), presume a dead serial driver connection
                    // and ask the application manager to switch the unit to hibernate mode.
                    MenuCtrl.AppManager.SendHibernateMessage();
                }
            }
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            // Only the preset button reaches the timing handler; other senders get only the base
            // handling.
            if (sender == _menuPreset)
            {
                MenuPresetStateChangedEvent(e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only during explicit disposal, and only if it was created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
