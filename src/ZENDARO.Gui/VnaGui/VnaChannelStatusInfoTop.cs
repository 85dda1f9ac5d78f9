/*
 * Shows a top-docked strip of five status items (data points, sweep mode and state, IFBW,
 * averaging and source power) for a VNA channel and keeps their text and colors in step with the
 * sweep settings. The constructor builds the items with placeholder text. OnActivation takes both
 * sweep views from the menu controller's VnaView, subscribes to culture, property and
 * averaging-count events, and fills every item. RemovedEvents drops those same subscriptions. The
 * Update methods read the sweep views without null checks, except UpdateSweepAveraging, so they
 * depend on OnActivation having run first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.VnaGui.Components;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VnaGui
{
    /// <summary>
    /// Status bar control whose items all open the sweep setup menu key and take their colors from
    /// BackgroundColor and FontColor.
    /// </summary>
    public class VnaChannelStatusInfoTop : Common.Components.StatusInfoBar.StatusInfoControl
    {
        /// <summary>
        /// One StatusItem per shown value; each holds a single entry at index 0, which the Update
        /// methods rewrite.
        /// </summary>
        private Common.Components.StatusInfoBar.StatusItem _dataPointsItem;
        private Common.Components.StatusInfoBar.StatusItem _ifbwItem;
        private Common.Components.StatusInfoBar.StatusItem _averagingItem;
        private Common.Components.StatusInfoBar.StatusItem _sourcePowerItem;
        private Common.Components.StatusInfoBar.StatusItem _sweepStateItem;
        #region ..Private variables
        /// <summary>
        /// Both views are read from the same VnaView.Sweep object, seen through two interfaces:
        /// ISweepControl supplies IFBW change notifications and ISweep supplies the sweep values.
        /// </summary>
        private ISweepControl _swepControlView;
        private ISweep _sweepView;
        #endregion

        #region ..Public Properties

        /// <summary>
        /// Forwards to the control's own BackColor, so every item that copies this value matches
        /// the strip behind it.
        /// </summary>
        public Color BackgroundColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public Color FontColor { get; set; }

        public Color BorderColor { get; set; }

        #endregion

        #region ..Public methods

        /// <summary>
        /// Items are created here, before any sweep view is known, so they show placeholder text
        /// until OnActivation fills them.
        /// </summary>
        public VnaChannelStatusInfoTop(BaseMenuController menuController, MenuKeyControl menuKeyController)
            : base(menuController, menuKeyController)
        {
            InitializeComponent();
            InitializedItem();
        }

        /// <summary>
        /// Refreshes all five items from the current sweep values; it must run only after
        /// OnActivation has assigned the sweep views.
        /// </summary>
        internal void UpdateContent()
        {
            UpdateDataPoints();
            UpdateIFBW();
            UpdateSweepAveraging();
            UpdateSourcePower();
            UpdateSweepState();
        }
        #endregion
        #region ..Overrides

        /// <summary>
        /// Reads both views from the controller before subscribing, because the handlers and the
        /// final UpdateCultureChanged call dereference them.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();
            _swepControlView = (ISweepControl)((Components.MenuController)MenuController).VnaView.Sweep;
            _sweepView = ((Components.MenuController)MenuController).VnaView.Sweep;
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
            ((INotifyPropertyChanged)_swepControlView).PropertyChanged += SweepControlViewPropertyChanged;
            ((INotifyPropertyChanged)_sweepView).PropertyChanged += SweepViewPropertyChanged;
            _sweepView.AveragingCountUpdatedEvent += SweepAveragingCountUpdatedEvent;
            UpdateCultureChanged();
        }

        /// <summary>
        /// Mirrors every subscription made in OnActivation, so the control stops reacting to a
        /// sweep view it no longer shows.
        /// </summary>
        protected override void RemovedEvents()
        {
            base.RemovedEvents();
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
            ((INotifyPropertyChanged)_swepControlView).PropertyChanged -= SweepControlViewPropertyChanged;
            ((INotifyPropertyChanged)_sweepView).PropertyChanged -= SweepViewPropertyChanged;
            _sweepView.AveragingCountUpdatedEvent -= SweepAveragingCountUpdatedEvent;
        }
        #endregion
        #region ..Private methods

        /// <summary>
        /// Maps each sweep property name to the one item that shows it, and ignores any other name.
        /// </summary>
        private void SweepViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SweepAveraging":
                    UpdateSweepAveraging();
                    break;
                case "DataPoints":
                    UpdateDataPoints();
                    break;
                case "SourcePower":
                    UpdateSourcePower();
                    break;
                // SweepType and SweepState share one item whose text joins both values, so a
                // change to either rebuilds it.
                case "SweepType":
                case "SweepState":
                    UpdateSweepState();
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// The event argument is ignored; the current count is read again from the view.
        /// </summary>
        private void SweepAveragingCountUpdatedEvent(object sender, OneParamEventArg<int> e)
        {
            UpdateSweepAveraging();
        }

        [CrossThreadMethod(true)]
        private void UpdateSweepAveraging()
        {
            if (_sweepView == null)
                return;

            if (_averagingItem != null)
            {
                // For example, AveragingCount 3 with SweepAveraging 10 gives "AVG: 3/10".
                string averagingText = "AVG: " + _sweepView.AveragingCount + "/" + _sweepView.SweepAveraging;
                string currentAveragingText = _averagingItem.Item(0).Content;
                bool isShouldBeUpdated = true;

                // Skips the repaint when both the text and the back color already match. The
                // initial "1/1" content never equals an "AVG: " string, so the first call always
                // updates.
                if (_averagingItem.BackColor == BackgroundColor && 
                    currentAveragingText.Equals(averagingText))
                    isShouldBeUpdated = false;

                if (isShouldBeUpdated)
                {
                    _averagingItem.UpdateContent(0, averagingText);
                    _averagingItem.BackColor = BackgroundColor;
                    _averagingItem.UpdateColor(FontColor);
                    _averagingItem.Invalidate();
                }
            }
        }
        /// <summary>
        /// Only the IFBW item depends on this view; other property names are ignored.
        /// </summary>
        private void SweepControlViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IFBW" && _ifbwItem != null)
                UpdateIFBW();
        }


        /// <summary>
        /// Runs at activation and on every culture change. Content is rebuilt before fonts are
        /// applied, so the culture-specific Regular9 font is set on each item's entry last.
        /// </summary>
        private void UpdateCultureChanged()
        {
            UpdateContent();
            UpdateFont();
        }

        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            UpdateCultureChanged();
        }

        private void UpdateFont()
        {
            // All five items share the regular 9 font from the culture-aware factory, so a culture
            // switch can change glyphs across the whole strip.
            Font fontRegularSmall = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular9);

            if (_dataPointsItem != null)
            {
                _dataPointsItem.UpdateFont(0, fontRegularSmall);
                _dataPointsItem.Invalidate();
            }
            if (_ifbwItem != null)
            {
                _ifbwItem.UpdateFont(0, fontRegularSmall);
                _ifbwItem.Invalidate();
            }
            if (_averagingItem != null)
            {
                _averagingItem.UpdateFont(0, fontRegularSmall);
                _averagingItem.Invalidate();
            }
            if (_sourcePowerItem != null)
            {
                _sourcePowerItem.UpdateFont(0, fontRegularSmall);
                _sourcePowerItem.Invalidate();
            }
            if (_sweepStateItem != null)
            {
                _sweepStateItem.UpdateFont(0, fontRegularSmall);
                _sweepStateItem.Invalidate();
            }
        }


        /// <summary>
        /// Items are numbered 0 to 4 and given fixed widths of 80, 80, 120, 80 and 100 pixels, with
        /// 100 pixels of height.
        /// </summary>
        private void InitializedItem()
        {           
            _dataPointsItem = new Common.Components.StatusInfoBar.StatusItem(0)
            {
                Dock = DockStyle.Left,
                MenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString(),
                Size = new Size(80, 100),
                ItemName = "Pnts"                
            };
            // Placeholder text stays visible until UpdateDataPoints replaces it with "Points: "
            // and the value.
            _dataPointsItem.AddItem(new Common.Components.StatusInfoBar.StatusItemProperties("DataPoints")
            {
                Content = "DataPoints: --"                
            });

            _sweepStateItem = new Common.Components.StatusInfoBar.StatusItem(1)
            {
                Dock = DockStyle.Left,
                MenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString(),
                Size = new Size(80, 100),
                ItemName = "SweepState"
            };
            _sweepStateItem.AddItem(new Common.Components.StatusInfoBar.StatusItemProperties("SweepState")
            {
                Content = "--"
            });

            _ifbwItem = new Common.Components.StatusInfoBar.StatusItem(2)
            {
                Dock = DockStyle.Left,
                MenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString(),
                Size = new Size(120, 100),
                ItemName = "IFBW"
            };
            _ifbwItem.AddItem(new Common.Components.StatusInfoBar.StatusItemProperties("IFBW")
            {
                Content = "--"
            });

            _averagingItem = new Common.Components.StatusInfoBar.StatusItem(3)
            {
                Dock = DockStyle.Left,
                MenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString(),
                Size = new Size(80, 100),
                ItemName = "AVG"
            };
            _averagingItem.AddItem(new Common.Components.StatusInfoBar.StatusItemProperties("Averaging")
            {
                Content = "1/1"
            });

            _sourcePowerItem = new Common.Components.StatusInfoBar.StatusItem(4)
            {
                Dock = DockStyle.Left,
                MenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString(),
                Size = new Size(100, 100),
                ItemName = "Power"
            };
            _sourcePowerItem.AddItem(new Common.Components.StatusInfoBar.StatusItemProperties("Power")
            {
                Content = "--"
            });

            
            
            // Items are passed to ControlAdd in reverse of their index order, and all are docked
            // left, so reordering these calls changes where each item sits in the strip.
            ControlAdd(_sourcePowerItem);
            ControlAdd(_averagingItem);
            ControlAdd(_ifbwItem);
            ControlAdd(_sweepStateItem);
            ControlAdd(_dataPointsItem);
            
        }

        [CrossThreadMethod(true)]
        private void UpdateSourcePower()
        {
            // The value is joined with its default string form, so its format is whatever
            // SourcePower's ToString gives.
            string sourcePowerText = "Power: " + _sweepView.SourcePower;
            _sourcePowerItem.UpdateContent(0, sourcePowerText);
            _sourcePowerItem.BackColor = BackgroundColor;
            _sourcePowerItem.UpdateColor(FontColor);
            _sourcePowerItem.Invalidate();
        }

        [CrossThreadMethod(true)]
        private void UpdateSweepState()
        {
            // Any sweep type other than Single, Continuous or ExternalTrigger keeps "--" as its
            // label.
            string sweepText = "--";
            switch (_sweepView.SweepType)
            {
                case GuiEnum.SweepType.Single:
                    sweepText = "Single";
                    break;
                case GuiEnum.SweepType.Continuous:
                    sweepText = "Cont";
                    break;
                case GuiEnum.SweepType.ExternalTrigger:
                    sweepText = "Ext";
                    break;
            }

            Color fontColor;
            Font fontStyle;
            // A held sweep shows in red and bold so it stands out; any other state uses the bar's
            // FontColor and the regular font.
            if (_sweepView.SweepState == GuiEnum.SweepState.Hold)
            {
                fontColor = Color.Red;
                fontStyle = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold9);
            }
            else
            {
                fontColor = FontColor;
                fontStyle = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular9);
            }

            // For example, a Single sweep in Hold gives "Single/Hold", drawn in red and bold.
            string sweepStateText = sweepText + "/" + _sweepView.SweepState;
            _sweepStateItem.UpdateContent(0, sweepStateText);
            _sweepStateItem.BackColor = BackgroundColor;
            _sweepStateItem.UpdateColor(fontColor);
            _sweepStateItem.UpdateFont(fontStyle);
            _sweepStateItem.Invalidate();
        }

        [CrossThreadMethod(true)]
        private void UpdateDataPoints()
        {
            string dataPointText = "Points: " + _sweepView.DataPoints;
            _dataPointsItem.UpdateContent(0, dataPointText);
            _dataPointsItem.BackColor = BackgroundColor;
            _dataPointsItem.UpdateColor(FontColor);
            _dataPointsItem.Invalidate();
        }

        [CrossThreadMethod(true)]
        private void UpdateIFBW()
        {
            // The invariant culture keeps the decimal separator fixed, so the IFBW figure reads
            // the same whatever culture ResourceManager switches to.
            _ifbwItem.UpdateContent(0, "IFBW (Hz): " + ((Components.MenuController)MenuController).GetCurrentIFBW().ToString(System.Globalization.CultureInfo.InvariantCulture));
            _ifbwItem.BackColor = BackgroundColor;
            _ifbwItem.UpdateColor(FontColor);
            _ifbwItem.Invalidate();
        }

        #endregion
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // StatusInfoControl
            // 
            this.Dock = DockStyle.Top;
        }

        #endregion
    }
}
