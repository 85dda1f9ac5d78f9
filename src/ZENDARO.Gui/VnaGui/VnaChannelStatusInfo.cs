/*
 * Stacks a top and a bottom channel status strip in one control and keeps their colors in line
 * with the color scheme of the view from ServiceFactory. OnActivation applies the current scheme,
 * activates both strips and subscribes to the view's PropertyChanged. After that, a ColorScheme
 * change recolors this control and both strips and asks each strip to update its content.
 * OnDeactivation undoes activation; calls should alternate, because a second OnActivation adds the
 * handler again.
 */
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Builder;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.VnaGui.View;
using System.ComponentModel;
using ZENDARO.Gui.Common.Utilities;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.Gui.VnaGui
{
    public class VnaChannelStatusInfo : UserControl
    {
        private readonly VnaChannelStatusInfoTop _topStatusInfo;
        private readonly VnaChannelStatusInfoBottom _bottomStatusInfo;
        
        public VnaChannelStatusInfo(BaseMenuController menuController, MenuKeyControl menuKeyController)
        {
            MenuController = menuController;
            MenuKey = menuKeyController;
            // Both strips share the menu controller and key control given here; each is 20 pixels
            // tall and docked to the top or bottom edge.
            _topStatusInfo = new VnaChannelStatusInfoTop(menuController, menuKeyController);
            _topStatusInfo.Size = new Size(150, 20);
            _topStatusInfo.Dock = DockStyle.Top;
            _bottomStatusInfo = new VnaChannelStatusInfoBottom(menuController, menuKeyController);
            _bottomStatusInfo.Size = new Size(150, 20);
            _bottomStatusInfo.Dock = DockStyle.Bottom;
            Controls.Add(_topStatusInfo);
            Controls.Add(_bottomStatusInfo);

        }
        
        public BaseMenuController MenuController { get; set; }

        public MenuKeyControl MenuKey { get; set; }

        /// <summary>
        /// Vna Model
        /// </summary>
        private ISystemControl SystemControlView
        {
            get
            {
                // Resolved anew on each access, so the handler removed in OnDeactivation matches
                // the one added in OnActivation only when GetView returns the same object.
                return ServiceFactory.GetInstance().GetView();
            }
        }

        public Color BackgroundColor { get; set; }

        public Color FontColor { get; set; }

        public Color BorderColor { get; set; }


        /// <summary>
        /// To update color scheme
        /// </summary>
        private void UpdateColorScheme()
        {
            // Indices 0, 1 and 2 of each table are background, text and border. A scheme outside
            // these three cases leaves the colors already held, which start as Color.Empty.
            switch (SystemControlView.ColorScheme)
            {
                case ColorScheme.Daytime:
                    BackgroundColor = ColorSchemeAttributes.DayTimeColor[0];
                    FontColor = ColorSchemeAttributes.DayTimeColor[1];
                    BorderColor = ColorSchemeAttributes.DayTimeColor[2];
                    break;
                case ColorScheme.Nighttime:
                    BackgroundColor = ColorSchemeAttributes.NightTimeColor[0];
                    FontColor = ColorSchemeAttributes.NightTimeColor[1];
                    BorderColor = ColorSchemeAttributes.NightTimeColor[2];
                    break;
                case ColorScheme.Standard:
                    BackgroundColor = ColorSchemeAttributes.DefaultColor[0];
                    FontColor = ColorSchemeAttributes.DefaultColor[1];
                    BorderColor = ColorSchemeAttributes.DefaultColor[2];
                    break;
            }
            // This control and both strips receive the same three colors.
            BackColor = BackgroundColor;
            _bottomStatusInfo.BackgroundColor = BackgroundColor;
            _bottomStatusInfo.FontColor = FontColor;
            _bottomStatusInfo.BorderColor = BorderColor;

            _topStatusInfo.BackgroundColor = BackgroundColor;
            _topStatusInfo.FontColor = FontColor;
            _topStatusInfo.BorderColor = BorderColor;
        }

        private void SystemViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a ColorScheme change is handled; the colors are assigned before each strip's
            // UpdateContent call.
            switch (e.PropertyName)
            {
                case "ColorScheme":
                    UpdateColorScheme();
                    _bottomStatusInfo.UpdateContent();
                    _topStatusInfo.UpdateContent();
                    break;
            }
        }
        /// <summary>
        /// Performs the same steps as the ColorScheme case of SystemViewPropertyChanged.
        /// </summary>
        [CrossThreadMethod(true)]
        private void ColorSchemeUpdate()
        {
            UpdateColorScheme();
            _bottomStatusInfo.UpdateContent();
            _topStatusInfo.UpdateContent();
        }
        
        public void OnActivation()
        {
            // Colors are applied before the strips are activated, so they start with the current
            // scheme even if no change event follows.
            UpdateColorScheme();
            _topStatusInfo.OnActivation();
            _bottomStatusInfo.OnActivation();
            ((INotifyPropertyChanged)SystemControlView).PropertyChanged += SystemViewPropertyChanged;
        }

        /// <summary>
        /// The view must implement INotifyPropertyChanged, here and in OnActivation, or the cast
        /// throws InvalidCastException.
        /// </summary>
        public void OnDeactivation()
        {
            _topStatusInfo.OnDeactivation();
            _bottomStatusInfo.OnDeactivation();
            ((INotifyPropertyChanged)SystemControlView).PropertyChanged -= SystemViewPropertyChanged;
        }
    }
}
