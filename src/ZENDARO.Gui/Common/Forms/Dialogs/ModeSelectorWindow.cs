/*
 * Dialog without a menu that hosts a ModeSelectorControl and centers it in the dialog's content
 * panel at each activation. A mode picked in the inner control becomes an ApplicationMenus value.
 * The dialog then shows a "changing mode" notice, passes the value to ModeSelectedEvent
 * subscribers, and closes.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common.Forms.Dialogs.MenuPage;
using static ZENDARO.Gui.Common.Menus.Enumerations;


namespace ZENDARO.Gui.Common.Forms.Dialogs
{
    public partial class ModeSelectorWindow : DialogBaseControl
    {
        #region --- Attributes ---
        private readonly ModeSelectorControl _modeControl;

        #endregion

        #region --- Constructor ---

        /// <summary>
        /// The inner control is anchored to None, so layout does not stretch or pin it.
        /// OnActivation positions it explicitly.
        /// </summary>
        public ModeSelectorWindow()
        {
            InitializeComponent();
            _modeControl = new ModeSelectorControl { Anchor = System.Windows.Forms.AnchorStyles.None};

            Title = ResourceManager.Instance.GetString("ModeSelector");
            DefaultMessage = "DialogMsgModeSelector";

            MenuVisible = false;
            AddControl(_modeControl);
        }
        #endregion

        #region --- Events ---
        /// <summary>
        /// Fires with the chosen mode only while a subscriber is attached. The dialog still closes
        /// afterwards either way.
        /// </summary>
        public event EventHandler<OneParamEventArg<ApplicationMenus>> ModeSelectedEvent;

        #endregion


        #region --- Methods ---

        internal override void OnActivation()
        {
            base.OnActivation();
            // Title and message are read again on each activation, so they follow the resource
            // culture in effect at that time.
            Title = ResourceManager.Instance.GetString("ModeSelector");
            DefaultMessage = "DialogMsgModeSelector";

            _modeControl.OnActivation();
            _modeControl.ModeSelectedEvent += ModeControlModeSelectedEvent;

            // Offsets stay 0 on any axis where the child is not smaller. For example, an 800-wide
            // panel and a 600-wide child give offsetX = 100.
            int offsetX = 0;
            int offsetY = 0;

            int parentWidth = AppControlPanel.Width;
            int childWidth = _modeControl.Width;
            int parentHeight = AppControlPanel.Height;
            int childHeight = _modeControl.Height;

            if (parentWidth > childWidth)
            {
                offsetX = (parentWidth - childWidth) / 2;
            }

            if (parentHeight > childHeight)
            {
                offsetY = (parentHeight - childHeight) / 2;
            }

            var location = new System.Drawing.Point(offsetX, offsetY);

            _modeControl.Location = location;
        }

        /// <summary>
        /// Unsubscribing here, paired with the subscription in OnActivation, keeps one handler per
        /// activation.
        /// </summary>
        internal override void OnDeactivation()
        {
            base.OnDeactivation();
            _modeControl.ModeSelectedEvent -= ModeControlModeSelectedEvent;
            _modeControl.OnDeactivation();
        }

        void ModeControlModeSelectedEvent(object sender, OneParamEventArg<MenuModeImages> e)
        {
            if (ModeSelectedEvent != null)
            {
                // An image with no case keeps the current Main_Gui.AppMode and an empty mode text.
                ApplicationMenus menu = Main_Gui.AppMode;
                string modeText = "";
                switch (e.Arg1)
                {
                    case MenuModeImages.CableAntennaAnalyzer:
                        menu = ApplicationMenus.MenuCAAdvance;
                        modeText = "Cable-Antenna Analyzer (Advanced)";
                        break;
                    case MenuModeImages.PowerMeter:
                        menu = ApplicationMenus.MenuPm;
                        modeText = "Power Meter";
                        break;
                    case MenuModeImages.CableAntennaAnalyzerClassic:
                        menu = ApplicationMenus.MenuCAClassic;
                        modeText = "Cable-Antenna Analyzer (Classic)";
                        break;
                    case MenuModeImages.HighAccuracyPowerMeter:
                        menu = ApplicationMenus.MenuHiPm;
                        modeText = "High Accuracy Power Meter";
                        break;
                    case MenuModeImages.Vna:
                        menu = ApplicationMenus.MenuVna;
                        modeText = "Vector Network Analyzer";
                        break;
                    case MenuModeImages.VVM:
                        menu = ApplicationMenus.MenuVVM;
                        modeText = "Vector Volt Meter";
                        break;
                    case MenuModeImages.VIP:
                        menu = ApplicationMenus.MenuVIP;
                        modeText = "Video Inspection Probe";
                        break;
                }

                // Cannot just send a dialog because binding with other parts will be a mess.
                ShowMessage(ResourceManager.Instance.GetString("ChangingMode") + " " + modeText,
                            MessageTypeEnum.ProcessingNotice);
                // The subscribers run synchronously before this handler returns. Refresh paints
                // the notice before they start the mode change.
                Refresh();
                ModeSelectedEvent(this, new OneParamEventArg<ApplicationMenus>(menu));
            }

            // Closes the dialog even when no subscriber handled the selection.
            OnEscapeKeyPressed();
        }


        #endregion
    }
}
