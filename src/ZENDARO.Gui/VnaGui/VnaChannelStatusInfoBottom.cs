/*
 * Shows a bottom status strip for a VNA channel with three items: the RF immunity state, whether
 * the frequency reference is internal or external, and the reference plane length and loss of
 * ports 1 and 2. OnActivation takes the sweep, external reference, reference plane and distance
 * views from the menu controller's VnaView. It then subscribes to their property changes and to
 * culture changes, and fills every item once. Each event is routed to one update method, which
 * rewrites that item's text and colours and invalidates it. RemovedEvents removes the same
 * handlers, so it relies on OnActivation having set the view fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components.StatusInfoBar;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.VnaGui.Components;
using ZENDARO.SysServices;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VnaGui
{
    public class VnaChannelStatusInfoBottom : StatusInfoControl
    {


        #region fields
        /// <summary>
        /// The three items are created in InitializedItem, and each holds a single content entry at
        /// index 0 that the update methods overwrite.
        /// </summary>
        private StatusItem _rfImmunityItem;
        private StatusItem _extReferenceItem;
        private StatusItem _refPlaneLengthItem;
        /// <summary>
        /// These view references are set only in OnActivation, and every update method reads them,
        /// so updates depend on activation having run first.
        /// </summary>
        private ISweep _sweepView;
        private IDistance _distanceView;
        private IExternalReference _externalReferenceView;
        private IReferencePlane _refPlaneView;
        #endregion
        //*************************************************************************************************************************
        #region CONSTRUCTORS
        

        public VnaChannelStatusInfoBottom(BaseMenuController menuController, MenuKeyControl menuKeyController) : 
                                                                                base(menuController, menuKeyController)
        {

            // Docking is set first, and the status items are built and added afterwards.
            InitializeComponent();
            InitializedItem();
        }
        #endregion
        //*************************************************************************************************************************

        //*************************************************************************************************************************
        #region PROPERTIES

        public Color BackgroundColor
        {
            // The colour is stored as the control's own BackColor, and each update copies it onto
            // the item it refreshes.
            get { return BackColor; }
            set { BackColor = value; }
        }
        /// <summary>
        /// Holds Color.Empty until set, and is applied to an item's text through UpdateColor each
        /// time that item is refreshed.
        /// </summary>
        public Color FontColor
        {
            get; set;
        }
        public Color BorderColor
        {
            get;
            set;
        }
       
        #endregion
        //*************************************************************************************************************************

        //*************************************************************************************************************************
        #region METHODS


        internal override void OnActivation()
        {
            // The base activation runs before the views are read and the handlers are attached.
            base.OnActivation();
            // The controller passed to the constructor must be a MenuController, or this cast
            // throws InvalidCastException.
            _refPlaneView = ((MenuController)MenuController).VnaView.ReferencePlane;
            _sweepView = ((MenuController) MenuController).VnaView.Sweep;
            _externalReferenceView = ((MenuController) MenuController).VnaView.ExternalReference;
            _distanceView = ((MenuController)MenuController).VnaView.Distance;
            

            // Both reference ports share one handler, so ReferencePorts must hold at least two
            // entries here and in RemovedEvents.
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
            ((INotifyPropertyChanged)_sweepView).PropertyChanged += SweepViewPropertyChanged;
            ((INotifyPropertyChanged)_externalReferenceView).PropertyChanged += ExternalReferencePropertyChanged;
            ((INotifyPropertyChanged)_refPlaneView).PropertyChanged += ReferencePlaneViewPropertyChanged;
            ((INotifyPropertyChanged)_refPlaneView.ReferencePorts[0]).PropertyChanged += ReferencePortPropertyChanged;
            ((INotifyPropertyChanged)_refPlaneView.ReferencePorts[1]).PropertyChanged += ReferencePortPropertyChanged;
        

            // The items are filled once after subscribing, so they show current values and not
            // their placeholders.
            UpdateCultureChanged();
        }

        protected override void RemovedEvents()
        {
            base.RemovedEvents();

            // Each handler attached in OnActivation is detached here, so that the views no longer
            // hold references to this control.
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;

            ((INotifyPropertyChanged)_externalReferenceView).PropertyChanged -= ExternalReferencePropertyChanged;
            ((INotifyPropertyChanged)_sweepView).PropertyChanged -= SweepViewPropertyChanged;
            ((INotifyPropertyChanged)_refPlaneView).PropertyChanged -= ReferencePlaneViewPropertyChanged;

            ((INotifyPropertyChanged)_refPlaneView.ReferencePorts[0]).PropertyChanged -= ReferencePortPropertyChanged;
            ((INotifyPropertyChanged)_refPlaneView.ReferencePorts[1]).PropertyChanged -= ReferencePortPropertyChanged;
        }

        private void ExternalReferencePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of ExtFreqReferencePresent refreshes the item, and other property
            // names are ignored.
            if (e.PropertyName == "ExtFreqReferencePresent")
            {
                UpdateExtRefContent();
            }
        }
        private void SweepViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // RF immunity is the only sweep property shown, so the other sweep changes cause
                // no redraw.
                case "RFImmunityState":
                    UpdateRFImmunity();
                    break;
            }
        }
        private void ReferencePlaneViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Switching between time and distance mode changes both ports' length text, so the
                // whole item is rebuilt.
                case "IsRefExtensionInTime":
                    UpdateRefPlaneLengthContent(_refPlaneLengthItem);
                    break;
            }
        }
        private void ReferencePortPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // The sender is not inspected, so a change on either port rebuilds the text of
                // both ports.
                case "Distance":
                case "Loss":
                case "Time":
                    UpdateRefPlaneLengthContent(_refPlaneLengthItem);
                    break;
            }
        }
        /// <summary>
        /// Refreshes all three items from the current view state, and is also called on every
        /// culture change.
        /// </summary>
        internal void UpdateContent()
        {
            UpdateExtRefContent();
            UpdateRFImmunity();
            UpdateRefPlaneLengthContent(_refPlaneLengthItem);
        }

        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            UpdateCultureChanged();
        }

        private void UpdateCultureChanged()
        {
            // The text is rebuilt before the font is reapplied, so a culture change updates both
            // together.
            UpdateContent();
            UpdateFont();
        }
        private void UpdateFont()
        {
            // Only the RF immunity and external reference items receive this font, and the
            // reference plane item keeps its own.
            Font font = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular9);

            if (_rfImmunityItem != null)
            {
                _rfImmunityItem.UpdateFont(0, font);
                _rfImmunityItem.Invalidate();
            }
            if (_extReferenceItem != null)
            {
                _extReferenceItem.UpdateFont(0, font);
                _extReferenceItem.Invalidate();
            }
        }
        private void InitializedItem()
        {
            // Each item starts with a "--" placeholder until the first update replaces it. The
            // three widths, 90, 80 and 350, add up to 520.
            _rfImmunityItem = new StatusItem(0)
            {
                Dock = DockStyle.Left,
                MenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString(),
                Size = new Size(90, 100),
                ItemName = "RFImmunity"
            };
            // The content key matches ItemName, and later updates address this entry by index 0.
            _rfImmunityItem.AddItem(new StatusItemProperties("RFImmunity") { Content = "RF Immunity: --" });

            _extReferenceItem = new StatusItem(1)
            {
                Dock = DockStyle.Left,
                MenuKeyName = " ",
                Size = new Size(80, 100),
                ItemName = "ExtRef"
            };
            _extReferenceItem.AddItem(new StatusItemProperties("ExtRef") { Content = "Ext Ref: --" });

            _refPlaneLengthItem = new StatusItem(2)
            {
                Dock = DockStyle.Left,
                MenuKeyName = " ",
                Size = new Size(350, 100),
                ItemName = "RefPlaneLength"
            };
            _refPlaneLengthItem.AddItem(new StatusItemProperties("RefPlaneLength") { Content = "Ref Plane P1: --" });

            // All three items dock to the left, and the reference plane item is added first.
            ControlAdd(_refPlaneLengthItem);
            ControlAdd(_extReferenceItem);
            ControlAdd(_rfImmunityItem);
        }
        [CrossThreadMethod(true)]
        private void UpdateRFImmunity()
        {
            // For example, a state that prints as "On" gives "RF Imm.: On".
            string msg = "RF Imm.: " + _sweepView.RFImmunityState;
            _rfImmunityItem.UpdateContent(0, msg);
            _rfImmunityItem.UpdateColor(FontColor);
            _rfImmunityItem.BackColor = BackgroundColor;
            _rfImmunityItem.Invalidate();
        }
        [CrossThreadMethod(true)]
        private void UpdateExtRefContent()
        {
            // The boolean maps to a fixed label: true gives "Freq Ref: EXT" and false gives "Freq
            // Ref: INT".
            string msg = _externalReferenceView.ExtFreqReferencePresent ? "Freq Ref: EXT" : "Freq Ref: INT";
            _extReferenceItem.UpdateContent(0, msg);
            _extReferenceItem.UpdateColor(FontColor);
            _extReferenceItem.BackColor = BackgroundColor;
            _extReferenceItem.Invalidate();
        }
        [CrossThreadMethod(true)]
        private void UpdateRefPlaneLengthContent(StatusItem item)
        {
            // Metres are the default. Time mode replaces them with time, and the feet unit replaces
            // them with feet.
            var terminatorType = TerminatorType.DistanceMeterUnit;

            string port1Length;
            string port2Length;

            // Only a value equal to true selects time mode, and any other value takes the distance
            // branch.
            if (_refPlaneView.IsRefExtensionInTime == true)
            {
                terminatorType = TerminatorType.TimeUnit;

                // Commas in the formatted value are turned into spaces, so that the only commas
                // left in the final text are the separators added between length and loss.
                port1Length = _refPlaneView.ReferencePorts[0].Time.ToPresentationString(terminatorType).Replace(",", " ");
                port2Length = _refPlaneView.ReferencePorts[1].Time.ToPresentationString(terminatorType).Replace(",", " ");
            }
            else
            {
                // Feet are used only when the distance unit is Ft, and every other unit falls back
                // to metres.
                if (_distanceView.DistanceUnit == SSEnum.DistanceUnit.Ft)
                {
                    terminatorType = TerminatorType.DistanceFtUnit;
                }

                port1Length = _refPlaneView.ReferencePorts[0].Distance.ToPresentationString(terminatorType).Replace(",", " ");
                port2Length = _refPlaneView.ReferencePorts[1].Distance.ToPresentationString(terminatorType).Replace(",", " ");
            }

            // The loss formatting is the same for time and distance mode. Only the first part, the
            // port length, depends on the mode.
            string port1Text = port1Length + ", " + _refPlaneView.ReferencePorts[0].Loss.ToPresentationString(TerminatorType.PowerUnit).Replace(",", " ");
            // Loss is always formatted with the power unit, whatever mode the length uses.
            string port2Text = port2Length + ", " + _refPlaneView.ReferencePorts[1].Loss.ToPresentationString(TerminatorType.PowerUnit).Replace(",", " ");

            // The result has the form "Ref Plane P1: <length>, <loss> P2: <length>, <loss>", with
            // each part as formatted above.
            string msg = "Ref Plane P1: " + port1Text + " P2: " + port2Text;
            // The whole line is written to content index 0 of whichever item is passed in, which
            // is the reference plane item at every call in this class.
            item.UpdateContent(0, msg);
            item.UpdateColor(FontColor);
            item.BackColor = BackgroundColor;
            item.Invalidate();
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Dock = DockStyle.Right;
        }
        #endregion
        #endregion
    }
}
