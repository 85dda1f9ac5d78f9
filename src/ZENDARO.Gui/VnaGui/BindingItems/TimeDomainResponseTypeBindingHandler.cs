/*
 * Keeps a two-entry time-domain response menu and its main button in step with the ResponseType of
 * a trace setup, in both directions. A user pick goes through SelectionButtonValueChangedEvent and
 * ValueToResponseType into the setup. A change on the setup, or on the view's processing type,
 * comes back through HandleGuiUpdate. The _processingUpdate flag is shared by these paths so that
 * writing the button index during a refresh is not sent back to the setup. TimeDomainTraceSetup
 * and TimeDomainView must be set before OnActivation subscribes to both, and OnDeactivation
 * removes those subscriptions.
 */
using System.Linq;
using ZENDARO.Common.Events;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Components.Menus;
using ZENDARO.Vna.View;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VnaGui.BindingItems
{
    public class TimeDomainResponseTypeBindingHandler
    {
        /// <summary>
        /// True only while HandleGuiUpdate writes to the buttons; the value-changed handler returns
        /// early while it is set.
        /// </summary>
        private bool _processingUpdate;

        public TimeDomainResponseTypeBindingHandler(Gui.Common.Menus.MenuItems.IButton mainButton, SelectionMenuWithNotification selectionButton)
        {
            MainButton = mainButton;
            SelectionButton = selectionButton;
        }

        public IButton MainButton { get; set; }
        public SelectionMenuWithNotification SelectionButton { get; set; }

        public ITimeDomainTraceSetup TimeDomainTraceSetup { get; set; }
        public ITimeDomain TimeDomainView { get; set; }

        public void BindingButton()
        {
            // Removing the handler first keeps repeated calls from subscribing it twice, and any
            // change event raised by the index write below is not handled.
            SelectionButton.ValueChangedEvent -= SelectionButtonValueChangedEvent;
            if (TimeDomainTraceSetup != null)
            {
                SelectionButton.Button.IValue = ResponseTypeToValue(TimeDomainTraceSetup.ResponseType);
            }

            SelectionButton.ValueChangedEvent += SelectionButtonValueChangedEvent;
        }

        private void SelectionButtonValueChangedEvent(object sender, OneParamEventArg<string> e)
        {
            if (_processingUpdate)
                return;
            // Reads the button's current index rather than the event's string argument; the view's
            // processing type then decides which pair of response types that index stands for.
            TimeDomainTraceSetup.ResponseType = ValueToResponseType(SelectionButton.Button.IValue);
        }

        public void UnBindingButton()
        {
            SelectionButton.ValueChangedEvent -= SelectionButtonValueChangedEvent;
        }

        public void OnActivation()
        {
            // Cleared on every activation, so a flag still set from an earlier refresh cannot
            // block user picks.
            _processingUpdate = false;
            // Without both objects nothing is subscribed and the buttons keep whatever they showed
            // before.
            if (TimeDomainTraceSetup == null || TimeDomainView == null) return;

            TimeDomainView.ProcessingTypeChangedEvent += TimeDomainViewProcessingTypeChangedEvent;
            ((System.ComponentModel.INotifyPropertyChanged)TimeDomainTraceSetup).PropertyChanged += TimeDomainResponseTypeBindingHandler_PropertyChanged;

            // The menu entries are refreshed before the index and title are written, so the index
            // is set against the list for the current processing type.
            UpdateResponseSelectionMenu();

            HandleGuiUpdate();
        }

        public void OnDeactivation()
        {
            if (TimeDomainView != null)
            {
                TimeDomainView.ProcessingTypeChangedEvent -= TimeDomainViewProcessingTypeChangedEvent;    
            }

            if (TimeDomainTraceSetup != null)
            {
                ((System.ComponentModel.INotifyPropertyChanged)TimeDomainTraceSetup).PropertyChanged -= TimeDomainResponseTypeBindingHandler_PropertyChanged;
            }
        }

        private void TimeDomainResponseTypeBindingHandler_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only ResponseType changes trigger a refresh. PropertyName must not be null, since
            // Equals is called on it.
            if (e.PropertyName.Equals("ResponseType"))
                HandleGuiUpdate();
        }

        private void TimeDomainViewProcessingTypeChangedEvent(object sender, System.EventArgs e)
        {
            // A processing-type change can change both the offered response types and the menu
            // title, so both are redone.
            UpdateResponseSelectionMenu();
            HandleGuiUpdate();
        }

        [CrossThreadMethod]
        private void UpdateResponseSelectionMenu()
        {
            var availableTypes = TimeDomainView.AvailableResponseType;
            var strValues = availableTypes.Select(responseType => GuiEnum.TimeDomainResponseTypeToString[responseType]).ToList();
            // An empty list leaves the previous menu entries in place.
            if (strValues.Count > 0)
                SelectionButton.KeyNames = strValues.ToArray();
        }

        [CrossThreadMethod]
        private void HandleGuiUpdate()
        {
            // Set for the whole refresh so the IValue write below is not taken as a user pick.
            _processingUpdate = true;
            var iValue = ResponseTypeToValue(TimeDomainTraceSetup.ResponseType);
            MainButton.StringValue = GuiEnum.TimeDomainResponseTypeToString[TimeDomainTraceSetup.ResponseType];
            SelectionButton.Button.IValue = iValue;
            // Lowpass processing gives "LP Response". Every other processing type gives "BP
            // Response".
            SelectionButton.MenuTitle = TimeDomainView.ProcessingType == TDResponseType.Lowpass ? "LP Response" : "BP Response";
            _processingUpdate = false;
        }

        /// <summary>
        /// Index 0 is impulse (lowpass) or standard (bandpass), and index 1 is step (lowpass) or
        /// phasor (bandpass). Unlisted values fall back to 0.
        /// </summary>
        private int ResponseTypeToValue(TDResponseType responseType)
        {
            var iValue = 0;
            // The index alone does not say which family is meant; ValueToResponseType uses the
            // view's ProcessingType to tell them apart.
            switch (responseType)
            {
                case TDResponseType.BPPhasor:
                    iValue = 1;
                    break;
                case TDResponseType.Bandpass:
                    iValue = 0;
                    break;
                case TDResponseType.LPStep:
                    iValue = 1;
                    break;
                case TDResponseType.Lowpass:
                    iValue = 0;
                    break;
            }
            return iValue;
        }

        private TDResponseType ValueToResponseType(int iValue)
        {
            TDResponseType responseType;
            // Example: with Lowpass processing, index 1 gives LPStep. Otherwise index
            // 1 gives BPPhasor.
            if (TimeDomainView.ProcessingType == TDResponseType.Lowpass)
            {
                // Any index other than 0 gives the second type, not only 1.
                responseType = iValue == 0 ? TDResponseType.Lowpass : TDResponseType.LPStep;
            }
            else
            {
                responseType = iValue == 0 ? TDResponseType.Bandpass : TDResponseType.BPPhasor;
            }
            return responseType;
        }
    }
}
