/*
 * Builds a lookup table that picks, for each instrument type and each of three application menu
 * sets, the parameterless method that builds the menu behind each of eight soft-key positions,
 * numbered 0 to 7. PopulateMenuCreationMap replaces _menusCreationMap wholesale, so the table
 * holds only what the latest call wrote. The same partial class also exposes a few buttons read
 * from the calibration and sweep-setup menu objects, along with the active VNA view and its active
 * trace. Both of those are fetched anew on each read. Two checks classify the configured
 * instrument, and IsSonic counts Unknown as Sonic, matching the map, where the Unknown rows copy
 * the Sonic rows.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Configurable;
using ZENDARO.Builder;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;


namespace ZENDARO.Gui.VnaGui.Components
{
    /*Focused on the VNA's menus via an inheritance relationship.
    PopulateMenuCreationMap makes it easier and cleaner when maps are created for the different menus.
    The map is built as follows:
    1.) The first key is the platform type (SONIC, KittyHawk, Unknown) for the menus.
    2.) The second key is the menu map you are adding the methods to.
    3.) The third key is the Button Index (i.e. Button #1 up to Button #8).
    4.) The value is the method that creates the menu for that button.
    So, if you want to change a menu for Sonic all you have to do is:
    _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuVna][3] = OneMethodName;
    Here with button = 3, it is the 4th button. */

    public partial class MenuController : BaseMenuController
    {
        #region "SoftKeyMap"
        /// <summary>
        /// The map is filled in two passes. The collection initializer first creates empty per-menu
        /// dictionaries for the three instruments. The indexer assignments then add indexes 0
        /// through 7 to every one of those nine inner dictionaries, so any lookup with a listed
        /// instrument, menu and index from 0 to 7 finds an entry.
        /// </summary>
        private void PopulateMenuCreationMap()
        {
            // Creating a new outer dictionary discards any earlier map rather than merging into
            // it. Only Sonic, KittyHawk and Unknown exist as outer keys, and only the three listed
            // menus as inner keys, so reading with any other value through the indexer would throw
            // KeyNotFoundException.
            _menusCreationMap = new Dictionary
                                    <InstrumentEnum, 
                                    Dictionary<ApplicationMenus, Dictionary<int, Action>>>
            {
                {
                    InstrumentEnum.Sonic, new Dictionary
                                              <ApplicationMenus, Dictionary<int, Action>>
                    {
                        {ApplicationMenus.MenuCAAdvance, new Dictionary<int, Action>()},
                        {ApplicationMenus.MenuCAClassic, new Dictionary<int, Action>()},
                        {ApplicationMenus.MenuVna, new Dictionary<int, Action>()}
                    }
                },
                {
                    InstrumentEnum.KittyHawk, new Dictionary
                                                  <ApplicationMenus, Dictionary<int, Action>>
                    {
                        {ApplicationMenus.MenuCAAdvance, new Dictionary<int, Action>()},
                        {ApplicationMenus.MenuCAClassic, new Dictionary<int, Action>()},
                        {ApplicationMenus.MenuVna, new Dictionary<int, Action>()}
                    }
                },

                {
                    InstrumentEnum.Unknown, new Dictionary
                                                <ApplicationMenus, Dictionary<int, Action>>
                    {
                        {ApplicationMenus.MenuCAAdvance, new Dictionary<int, Action>()},
                        {ApplicationMenus.MenuCAClassic, new Dictionary<int, Action>()},
                        {ApplicationMenus.MenuVna, new Dictionary<int, Action>()}
                    }
                }
            };


            //Creates buttons for Sonic.
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAAdvance][0] = CreateSonicAdvanceMeasurementMenu;
            // Indexer assignment, unlike Add, silently overwrites an existing key, so a later line
            // for the same instrument, menu and index wins over an earlier one. Each right-hand
            // side is a method group converted to Action, so every creation method must take no
            // arguments and return void.
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuVna][0] = CreateVnaMeasurementMenus;
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAClassic][0] = CreateMeasurementMenu;

            // Index 1 shows the most common split: Vna and CAAdvance share a builder while
            // CAClassic takes a classic variant, here CreateClassicFreqDistanceMenus. The marker
            // (4) and limit (5) indexes follow the same split. Calibration (3), sweep (6) and
            // trace (7) use one builder for all three menus on Sonic.
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAAdvance][1] = CreateFreqDistanceMenus;
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuVna][1] = CreateFreqDistanceMenus;
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAClassic][1] = CreateClassicFreqDistanceMenus;

            // Amplitude breaks the usual split: CAAdvance and CAClassic share
            // CreateCAAAmplitudeMenus while Vna alone gets CreateVnaAmplitudeMenus.
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAAdvance][2] = CreateCAAAmplitudeMenus;
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuVna][2] = CreateVnaAmplitudeMenus;
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAClassic][2] = CreateCAAAmplitudeMenus;

            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAAdvance][3] = CreateCalibrationMenus;
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuVna][3] = CreateCalibrationMenus;
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAClassic][3] = CreateCalibrationMenus;

            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAAdvance][4] = CreateMarkerMenus;
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuVna][4] = CreateMarkerMenus;
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAClassic][4] = CreateClassicMarkerMenus;

            // For limits the classic menu falls back to the plain CreateLimitMenus, while both
            // other menus use the active-limit builder.
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAAdvance][5] = CreateAdvanceActiveLimitMenus;
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuVna][5] = CreateAdvanceActiveLimitMenus;
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAClassic][5] = CreateLimitMenus;

            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAAdvance][6] = CreateSweepMenus;
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuVna][6] = CreateSweepMenus;
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAClassic][6] = CreateSweepMenus;

            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAAdvance][7] = CreateTraceMenus;
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuVna][7] = CreateTraceMenus;
            _menusCreationMap[InstrumentEnum.Sonic][ApplicationMenus.MenuCAClassic][7] = CreateTraceMenus;


            //Creates buttons for KittyHawk.       
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAAdvance][0] = CreateKittyHawkAdvanceMeasurementMenu;
            // KittyHawk rows equal the Sonic rows except in two places: CAAdvance index 0 just
            // above, which uses the KittyHawk measurement builder, and Vna index 6 below.
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuVna][0] = CreateVnaMeasurementMenus;
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAClassic][0] = CreateMeasurementMenu;

            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAAdvance][1] = CreateFreqDistanceMenus;
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuVna][1] = CreateFreqDistanceMenus;
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAClassic][1] = CreateClassicFreqDistanceMenus;

            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAAdvance][2] = CreateCAAAmplitudeMenus;
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuVna][2] = CreateVnaAmplitudeMenus;
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAClassic][2] = CreateCAAAmplitudeMenus;

            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAAdvance][3] = CreateCalibrationMenus;
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuVna][3] = CreateCalibrationMenus;
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAClassic][3] = CreateCalibrationMenus;

            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAAdvance][4] = CreateMarkerMenus;
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuVna][4] = CreateMarkerMenus;
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAClassic][4] = CreateClassicMarkerMenus;

            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAAdvance][5] = CreateAdvanceActiveLimitMenus;
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuVna][5] = CreateAdvanceActiveLimitMenus;
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAClassic][5] = CreateLimitMenus;

            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAAdvance][6] = CreateSweepMenus;
            // This is the only Vna entry that differs between KittyHawk and Sonic. On KittyHawk,
            // soft-key index 6 of the Vna menu builds with CreateSweepAndConfigureMenus instead of
            // CreateSweepMenus.
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuVna][6] = CreateSweepAndConfigureMenus;
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAClassic][6] = CreateSweepMenus;

            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAAdvance][7] = CreateTraceMenus;
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuVna][7] = CreateTraceMenus;
            _menusCreationMap[InstrumentEnum.KittyHawk][ApplicationMenus.MenuCAClassic][7] = CreateTraceMenus;
                    
            //Unknown hardware uses the same menus as SONIC HW, (HW == Hardware).
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAAdvance][0] = CreateSonicAdvanceMeasurementMenu;
            // Each Unknown row is identical to the Sonic row with the same menu and index. A
            // change to a Sonic entry therefore needs the same change here to keep the two in
            // step, just as IsSonic below treats Unknown as Sonic.
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuVna][0] = CreateVnaMeasurementMenus;
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAClassic][0] = CreateMeasurementMenu;

            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAAdvance][1] = CreateFreqDistanceMenus;
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuVna][1] = CreateFreqDistanceMenus;
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAClassic][1] = CreateClassicFreqDistanceMenus;

            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAAdvance][2] = CreateCAAAmplitudeMenus;
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuVna][2] = CreateVnaAmplitudeMenus;
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAClassic][2] = CreateCAAAmplitudeMenus;

            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAAdvance][3] = CreateCalibrationMenus;
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuVna][3] = CreateCalibrationMenus;
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAClassic][3] = CreateCalibrationMenus;

            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAAdvance][4] = CreateMarkerMenus;
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuVna][4] = CreateMarkerMenus;
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAClassic][4] = CreateClassicMarkerMenus;

            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAAdvance][5] = CreateAdvanceActiveLimitMenus;
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuVna][5] = CreateAdvanceActiveLimitMenus;
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAClassic][5] = CreateLimitMenus;

            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAAdvance][6] = CreateSweepMenus;
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuVna][6] = CreateSweepMenus;
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAClassic][6] = CreateSweepMenus;

            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAAdvance][7] = CreateTraceMenus;
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuVna][7] = CreateTraceMenus;
            _menusCreationMap[InstrumentEnum.Unknown][ApplicationMenus.MenuCAClassic][7] = CreateTraceMenus;
        }

        /// <summary>
        /// Forwards to the calibration menu object on every read and caches nothing, so it returns
        /// whatever button _menuCalibration exposes at that moment.
        /// </summary>
        public IButton CalCorrectionButton
        {
            get
            {
                return _menuCalibration.CalCorrectionButton;
            }
        }

        /// <summary>
        /// The property name is singular, but it reads DataPointsSelectionButton, with the plural,
        /// from the sweep-setup menu object. Renaming either side needs the other kept in mind.
        /// </summary>
        public IButton DataPointSelectionButton
        {
            get
            {
                return _menuSweepSetup.DataPointsSelectionButton;
            }
        }

        /// <summary>
        /// Reads from the same sweep-setup menu object as the data-point and run/hold buttons, with
        /// no caching.
        /// </summary>
        public IButton RFImmunityButton
        {
            get
            {
                return _menuSweepSetup.RFImmunityButton;
            }
        }

        /// <summary>
        /// Like the other button properties, this is a pass-through, so its result depends on
        /// _menuSweepSetup at the time of the read.
        /// </summary>
        public IButton RunHoldButton
        {
            get
            {
                return _menuSweepSetup.RunHoldButton;
            }
        }
        #endregion


        /// <summary>
        /// Asks the VnaFactory singleton for the active channel's active application view on every
        /// access. Two reads can therefore yield different views if the active channel or
        /// application changes between them.
        /// </summary>
        public ZENDARO.VnaGui.View.IVnaView VnaView { get { return VnaFactory.GetInstance().GetActiveChannelActiveAppView(); } }
        /// <summary>
        /// A plain stored property with no logic here. Unlike VnaView, it is not refreshed from the
        /// factory, so it keeps whatever view was last assigned.
        /// </summary>
        public ZENDARO.VnaGui.View.IVnaView LastVnaView { get; set; }
        /// <summary>
        /// Chains through VnaView, so it follows the currently active view each time and then takes
        /// that view's live active trace.
        /// </summary>
        public ZENDARO.VnaGui.View.ITrace ActiveTraceView { get { return VnaView.LiveTraces.ActiveTrace; }}

     
        /// <summary>
        /// Public check against the configured instrument name. It returns true only for KittyHawk
        /// and false for Sonic and Unknown.
        /// </summary>
        public bool IsKittyHawk()
        {
            return SystemConfigurable.InstrumentName == InstrumentEnum.KittyHawk;
        }

        /// <summary>
        /// Private check that returns true for both Sonic and Unknown, matching the map where
        /// Unknown reuses the Sonic builders. For KittyHawk it returns false, the reverse of
        /// IsKittyHawk. If InstrumentName held any value other than these three, both checks would
        /// return false.
        /// </summary>
        private bool IsSonic()
        {
            return SystemConfigurable.InstrumentName == InstrumentEnum.Sonic || SystemConfigurable.InstrumentName == InstrumentEnum.Unknown;
        }
    }
}
