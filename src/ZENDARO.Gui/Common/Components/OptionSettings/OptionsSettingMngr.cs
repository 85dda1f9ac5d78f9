/*
 * Connects the option factory's available options to a check list. DisplayOptions activates the
 * manager and rebuilds one checkable row per option, in factory order. Toggling a row runs
 * Validate, which writes the row's checked state into the matching option's IsInstalled, calls
 * ValidateOptions and rebuilds the rows from the factory. UpdateOptions stops listening and writes
 * the options, packed into four UInt64 values, to the system configuration, or writes the snapshot
 * taken at activation when asked. DisplayOptions must run before any check event, and
 * SystemControlView must be set before UpdateOptions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Configurable;
using ZENDARO.Core.Interfaces;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.Gui.SharedComponents;
using ZENDARO.PublicInterfaces;
using ZENDARO.Sys;
using ZENDARO.VnaGui.View;
using OptionManager;
using Debug = System.Diagnostics.Debug;

namespace ZENDARO.Gui.Common.Components.OptionSettings
{
    public class OptionsSettingMngr
    {
        private List<CheckListItem> _optionList;       
        /// <summary>
        /// Holds the available options as four UInt64 values captured at activation, so
        /// UpdateOptions(true) can write back the state from before the user's edits.
        /// </summary>
        private readonly UInt64[] _lastAvailableOptionsByte;

       public OptionsSettingMngr()
        {
            OptionSettingCtrl = new CheckListControl
                                     {
                                         Dock = DockStyle.Fill,
                                         Header = "Option Selector",
                                         SelectAllEnabled = false,
                                         Notes = "Select/Unselected the desired Options and hit the Enter key or 'Set Options' button to set options. Press the Esc Key to abort changes."
                                     };

            _lastAvailableOptionsByte = new UInt64[4];
        }


        public CheckListControl OptionSettingCtrl
        {
            get;
            private set;
        }

        public ISystemControl SystemControlView { get; set; }

        private bool IsActivated { get; set; }
        #region Internal Interface

        /// <summary>
        /// The IsActivated guard keeps the handler from being subscribed twice and keeps repeated
        /// DisplayOptions calls from retaking the snapshot. Only a Deactivate lets the next
        /// activation capture a new snapshot.
        /// </summary>
        internal void Activate()
        {
            if(!IsActivated)
            {
                IsActivated = true;
                OptionSettingCtrl.ItemCheckChangedEvent += OptionSettingCtrlItemCheckChangedEvent;

                IAvailableOptions currentSetFromDevice = OptionFactory.Instance().AvailableOptions;
                _lastAvailableOptionsByte.ClearAll();
                currentSetFromDevice.ToUInt64Array(_lastAvailableOptionsByte);
            }
        }

       

        private void OptionSettingCtrlItemCheckChangedEvent(object sender, TwoParamEventArgs<int, bool> e)
        {
            Validate(e.Arg1);
        }

        /// <summary>
        /// The event index addresses _optionList, which lines up with the check list rows because
        /// DisplayOptions assigns that same list. The loop does not stop at a match, so every
        /// option whose number equals the row's Id gets the checked state, and the last one is
        /// validated. The rebuild afterwards shows whatever states the factory holds after
        /// validation.
        /// </summary>
        private void Validate(int index)
        {
            IOption optionToValidate = null;

            foreach(Option option in OptionFactory.Instance().AvailableOptions)
            {
                if (_optionList[index].Id == option.OptionNumber)
                {
                    optionToValidate = option;
                    option.IsInstalled = _optionList[index].IsChecked;
                }
            }

            if(optionToValidate != null)
            {
                OptionFactory.Instance().ValidateOptions(optionToValidate);
            }

            DisplayOptions();
        }

        

        internal void DisplayOptions()
        {
            Activate();

            IAvailableOptions availableOptions = OptionFactory.Instance().AvailableOptions;
            
            if(_optionList == null)
            {
                _optionList = new List<CheckListItem>();
            }
            else
            {
                _optionList.Clear();
            }

            string optionDescription;
            CheckListItem item;
            foreach(IOption option in availableOptions )
            {
                // Row text is the option number followed by its description in parentheses. Id
                // keeps the number so Validate can match it.
                optionDescription = option.OptionNumber + " (" + option.Description + ")";

                item = new CheckListItem(optionDescription)
                           {
                               RowType = CheckListRowTypes.Standard,
                               SelectedRowType = CheckListRowTypes.Standard,
                               IsSelectable = true,
                               Id = option.OptionNumber
                           };

                if (option.IsInstalled)
                {
                    item.IsChecked = true;
                }
                
                _optionList.Add(item);
            }

            OptionSettingCtrl.ItemList = _optionList;
        }

        internal void Deactivate()
        {
            if (IsActivated)
            {
                OptionSettingCtrl.ItemCheckChangedEvent -= OptionSettingCtrlItemCheckChangedEvent;
                IsActivated = false;
            }
        }

        /// <summary>
        /// Deactivating first stops check events during the write. When useLastOptions is true, the
        /// current options are still assigned first and then replaced by the activation snapshot.
        /// </summary>
        internal void UpdateOptions(bool useLastOptions)
        {
            Deactivate();
            UInt64[] newOptions = new UInt64[4];
            IAvailableOptions newUserOptions = OptionFactory.Instance().AvailableOptions;
            newUserOptions.ToUInt64Array(newOptions);
                        
            SystemControlView.Debug.SystemConfig.Options = newOptions;

            if(useLastOptions)
            {
                SystemControlView.Debug.SystemConfig.Options = _lastAvailableOptionsByte;
            }

        }

        #endregion

    }
}
