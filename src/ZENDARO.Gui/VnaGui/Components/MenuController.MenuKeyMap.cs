/*
 * Builds a dispatch table for MenuController that gives each of three application menus a handler
 * for every hard key, numeric key, navigation key and F3. Most handlers change what is shown in
 * one of three ways: they assign ActiveMenuKeyName, select an item on primaryMenu by its position,
 * or open a dialog through DialogHandler. Those handlers return true, while a few return false and
 * change nothing. The IsKittyHawk and IsSonic checks run only once, while the table is built, and
 * decide which handler gets stored for a key. The stored lambdas read trace, graph and sweep state
 * only at the moment a key is pressed. The finished table is kept in the _menusKeyMapping field of
 * the partial class.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using static ZENDARO.VnaApp.VnaEnum;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.Gui.VnaGui.Components
{
    public partial class MenuController : BaseMenuController
    {
        /// <summary>
        /// This method is used to populate _menusKeyMapping Dictionary with <see cref="ApplicationMenus"/> as key.
        /// Each application Menu is associated with a dictionary that maps its hard keys and numeric keys
        /// (<see cref="MenuKeysCode"/>) to their handlers.
        /// </summary>
        private void PopulateMenuKeyMap()
        {
            // Assigning a fresh outer dictionary here discards any handlers from an earlier call,
            // so running this method again does not hit Dictionary.Add's duplicate-key exception.
            // Only these three menus get an inner dictionary. Every Add below indexes one of them,
            // so a handler for a fourth ApplicationMenus value would need its own entry here
            // first, or the indexer throws KeyNotFoundException.
            _menusKeyMapping = new Dictionary<ApplicationMenus, Dictionary<MenuKeysCode, Func<bool>>>{
				{
                    ApplicationMenus.MenuCAAdvance, 
                    new Dictionary<MenuKeysCode, Func<bool>>()
                },
               {
                    ApplicationMenus.MenuCAClassic, 
                    new Dictionary<MenuKeysCode, Func<bool>>()
                },
                {
                    ApplicationMenus.MenuVna, 
                    new Dictionary<MenuKeysCode, Func<bool>>()
                }
            };
            // Each key below is added exactly once to each of the three inner dictionaries, so
            // every menu ends up with the same 27 keys. They are six hard keys, ten digits, dot,
            // sign, Enter, Escape, four arrows, two twiddle directions and F3. Where menus differ,
            // only the target differs, not the key set. For HARDKEY_1 the advanced menu goes to
            // CM_Measurement.
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.HARDKEY_1, () => {
                ActiveMenuKeyName = VnaMenusPanel.CM_Measurement.ToString();
                return true;
            });
            // The VNA menu's HARDKEY_1 selects its own measurement panel, VnaMeasurement, rather
            // than CM_Measurement.
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.HARDKEY_1, () => {
                ActiveMenuKeyName = VnaMenusPanel.VnaMeasurement.ToString();
                return true;
            });
            // The classic menu's HARDKEY_1 sets no menu name here and delegates to
            // ActivateClassicModeSelector, so what this key shows depends on that method.
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.HARDKEY_1, () => {
                ActivateClassicModeSelector();
                return true;
            });
            // For the advanced menu, HARDKEY_2 assigns CM_FreqDist on every press. It expands a
            // submenu only when the active trace's sweep domain differs from the one cached in
            // _menuActiveDomain. Example: the cache holds Frequency and the trace is now in
            // Distance, so the cache becomes Distance and _menuDistance is expanded. A second
            // press with the domain unchanged skips the block and leaves both submenu states as
            // they are.
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.HARDKEY_2, () => {
                ActiveMenuKeyName = VnaMenusPanel.CM_FreqDist.ToString();
                var activeTraceDomain = GetActiveTraceSweepDomain();
                if (_menuActiveDomain != activeTraceDomain)
                {
                    // Updating the cache before expanding is what makes later presses in the same
                    // domain skip this block.
                    _menuActiveDomain = activeTraceDomain;
                    // The domain is fetched again here instead of reusing activeTraceDomain. Any
                    // domain other than Distance falls through to the frequency branch.
                    if (GetActiveTraceSweepDomain() == SweepDomainEnum.Distance)
                    {
                        _menuDistance.MenuState = MenuState.Expanded;
                    }
                    else
                    {
                        _menuFrequency.MenuState = MenuState.Expanded;
                    }
                }
                return true;
            });
            // The VNA menu reaches the same CM_FreqDist panel but leaves the domain check to
            // UpdateVnaMenuOnActiveTraceDomainChanged rather than comparing against the cache
            // inline.
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.HARDKEY_2, () => {
                ActiveMenuKeyName = VnaMenusPanel.CM_FreqDist.ToString();
                UpdateVnaMenuOnActiveTraceDomainChanged();
                return true;
            });
            // The classic menu chooses between two separate panels by reading the active trace's
            // SweepDomain directly. Distance gives CM_Classic_Dist and any other domain gives
            // CM_Classic_Freq. No cache is consulted, so the choice follows the trace on every
            // press.
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.HARDKEY_2, () => {
                ActiveMenuKeyName = VnaView.LiveTraces.ActiveTrace.SweepDomain == SweepDomainEnum.Distance ?
                                        VnaMenusPanel.CM_Classic_Dist.ToString() :
                                        VnaMenusPanel.CM_Classic_Freq.ToString();
                return true;
            });
            // IsCircularGraph is evaluated at key press, not at build time. The same key therefore
            // lands on SmithChartAmplitude while a circular graph is shown and on the menu's
            // ordinary amplitude panel otherwise.
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.HARDKEY_3, () => {
                ActiveMenuKeyName = IsCircularGraph() ? VnaMenusPanel.SmithChartAmplitude.ToString() :
                                    VnaMenusPanel.CM_Amplitude.ToString();
                return true;
            });
            // The Smith chart target is shared by all three menus; only the VNA menu's fallback
            // differs, using VnaAmplitude instead of CM_Amplitude.
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.HARDKEY_3, () => {
                ActiveMenuKeyName = IsCircularGraph() ? VnaMenusPanel.SmithChartAmplitude.ToString() :
                                    VnaMenusPanel.VnaAmplitude.ToString();
                return true;
            });
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.HARDKEY_3, () => {
                ActiveMenuKeyName = IsCircularGraph() ? VnaMenusPanel.SmithChartAmplitude.ToString() :
                                    VnaMenusPanel.CM_Amplitude.ToString();
                return true;
            });
            // HARDKEY_4 opens CM_Calibration in all three menus, with no condition attached.
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.HARDKEY_4, () => {
                ActiveMenuKeyName = VnaMenusPanel.CM_Calibration.ToString();
                return true;
            });
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.HARDKEY_4, () => {
                ActiveMenuKeyName = VnaMenusPanel.CM_Calibration.ToString();
                return true;
            });
			_menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.HARDKEY_4, () => {
                ActiveMenuKeyName = VnaMenusPanel.CM_Calibration.ToString();
                return true;
            });
            // ActivateMarkerOnMenuActivation runs before ActiveMenuKeyName changes, so its effect
            // is in place by the time the marker panel is selected. The classic menu differs only
            // in its target, ClassicModeMarkerSelection.
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.HARDKEY_5, () => {
                ActivateMarkerOnMenuActivation();
                ActiveMenuKeyName = VnaMenusPanel.CM_Marker.ToString();
                return true;
            });
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.HARDKEY_5, () => {
                ActivateMarkerOnMenuActivation();
                ActiveMenuKeyName = VnaMenusPanel.CM_Marker.ToString();
                return true;
            });
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.HARDKEY_5, () => {
                ActivateMarkerOnMenuActivation();
                ActiveMenuKeyName = VnaMenusPanel.ClassicModeMarkerSelection.ToString();
                return true;
            });
            // HARDKEY_6 goes to CM_Limit in the advanced and VNA menus. The classic menu maps it
            // to CM_SweepSetup instead and reaches CM_Limit through digit 6.
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.HARDKEY_6, () => {
                ActiveMenuKeyName = VnaMenusPanel.CM_Limit.ToString();
                return true;
            });
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.HARDKEY_6, () => {
                ActiveMenuKeyName = VnaMenusPanel.CM_Limit.ToString();
                return true;
            });
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.HARDKEY_6, () => {
                ActiveMenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString();
                return true;
            });

            // IsKittyHawk is called while the table is built, so only one of the two handler sets
            // is stored. If its answer can change at run time, this method must be run again for
            // the keys to follow. In this branch digit 0 opens the touch screen dialog, which the
            // other branch puts on digit 2.
            if (IsKittyHawk())
            {
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_0, () => { 
                    DialogHandler.ActiveType = DialogType.TouchScreen; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_0, () => { 
                    DialogHandler.ActiveType = DialogType.TouchScreen; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_0, () => { 
                    DialogHandler.ActiveType = DialogType.TouchScreen; 
                    return true; 
                });
            }
            else
            {
                // Outside the IsKittyHawk branch, digit 0 loads the help page through
                // DialogHandler instead.
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_0, () => { 
                    DialogHandler.LoadHelpPage(); 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_0, () => { 
                    DialogHandler.LoadHelpPage(); 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_0, () => { 
                    DialogHandler.LoadHelpPage(); 
                    return true; 
                });
            }
            // Numeric handlers that switch panels by name call primaryMenu.AllMenuInactive before
            // assigning ActiveMenuKeyName. The two branches put SharedMenusString entries on
            // different digits. In this branch digit 1 uses entry 15 and digit 7 uses entry 17.
            // The other branch puts entry 17 on digit 1 and entry 15 on digit 9.
            if (IsKittyHawk())
            {
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_1, () => { 
                    primaryMenu.AllMenuInactive();
                    ActiveMenuKeyName = SharedMenusString[15]; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_1, () => { 
                    primaryMenu.AllMenuInactive();
                    ActiveMenuKeyName = SharedMenusString[15]; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_1, () => { 
                    primaryMenu.AllMenuInactive();
                    ActiveMenuKeyName = SharedMenusString[15]; 
                    return true; 
                });
            }
            else
            {
                // Without IsKittyHawk, digit 1 selects SharedMenusString[17]. Because the key
                // points into the shared list by position, reordering that list changes what this
                // key opens.
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_1, () => { 
                    primaryMenu.AllMenuInactive();
                    ActiveMenuKeyName = SharedMenusString[17]; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_1, () => { 
                    primaryMenu.AllMenuInactive();
                    ActiveMenuKeyName = SharedMenusString[17]; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_1, () => {
                    primaryMenu.AllMenuInactive();
                    ActiveMenuKeyName = SharedMenusString[17];
                    return true;
                });
            }
            // In this branch digit 2 selects a primary menu item by position rather than by name.
            // Index 3 therefore depends on the item order inside primaryMenu and must be kept in
            // step with it.
            if (IsKittyHawk())
            {
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_2, () => { 
                    primaryMenu.SelectedItem = 3; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_2, () => { 
                    primaryMenu.SelectedItem = 3; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_2, () => {
                    primaryMenu.SelectedItem = 3;
                    return true;
                });
            }
            else
            {
                // Without IsKittyHawk, digit 2 opens the touch screen dialog, the action the other
                // branch maps to digit 0.
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_2, () => { 
                    DialogHandler.ActiveType = DialogType.TouchScreen; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_2, () => {
                    DialogHandler.ActiveType = DialogType.TouchScreen; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_2, () => {
                    DialogHandler.ActiveType = DialogType.TouchScreen;
                    return true;
                });
            }
            // Digit 3 is not guarded by IsKittyHawk. The advanced and VNA menus clear the primary
            // menu and open CM_SweepSetup by name. The classic menu selects primaryMenu item 5 by
            // position instead.
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_3, () => { 
                primaryMenu.AllMenuInactive();
                ActiveMenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString(); 
                return true; 
            });
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_3, () => { 
                primaryMenu.AllMenuInactive();
                ActiveMenuKeyName = VnaMenusPanel.CM_SweepSetup.ToString(); 
                return true; 
            });
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_3, () => {
                primaryMenu.SelectedItem = 5;
                return true;
            });
            // Under IsKittyHawk, digit 4 selects primaryMenu item 0 in every menu.
            if (IsKittyHawk())
            {
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_4, () => { 
                    primaryMenu.SelectedItem = 0; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_4, () => { 
                    primaryMenu.SelectedItem = 0; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_4, () => {
                    primaryMenu.SelectedItem = 0;
                    return true;
                });
            }
            else
            {
                // Otherwise digit 4 takes a quick snapshot, the same call KEY_F3 makes at the end
                // of the table in both branches.
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_4, () => {
                    DialogHandler.QuickSnapshot();     
                    return true;
                });
                _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_4, () => {
                    DialogHandler.QuickSnapshot();
                    return true;
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_4, () => {
                    DialogHandler.QuickSnapshot();
                    return true;
                });
            }
            // Digit 5 opens CM_Trace the same way in all three menus, whatever the hardware checks
            // return.
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_5, () => { 
                primaryMenu.AllMenuInactive();
                ActiveMenuKeyName = VnaMenusPanel.CM_Trace.ToString(); 
                return true; 
            });
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_5, () => { 
                primaryMenu.AllMenuInactive();
                ActiveMenuKeyName = VnaMenusPanel.CM_Trace.ToString(); 
                return true; 
            });
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_5, () => {
                primaryMenu.AllMenuInactive();
                ActiveMenuKeyName = VnaMenusPanel.CM_Trace.ToString();
                return true;
            });
            // Digit 6 reverses the pattern of digit 3. The advanced and VNA menus select
            // primaryMenu item 5 by position. The classic menu clears the primary menu and opens
            // CM_Limit by name.
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_6, () => {
                primaryMenu.SelectedItem = 5;
                return true;
            });
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_6, () => {
                primaryMenu.SelectedItem = 5;
                return true;
            });
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_6, () => {
                primaryMenu.AllMenuInactive();
                ActiveMenuKeyName = VnaMenusPanel.CM_Limit.ToString();
                return true;
            });
            // Under IsKittyHawk, digit 7 selects SharedMenusString[17], the entry the other branch
            // places on digit 1.
            if (IsKittyHawk())
            {
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_7, () => { 
                    primaryMenu.AllMenuInactive(); 
                    ActiveMenuKeyName = SharedMenusString[17]; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_7, () => {
                    primaryMenu.AllMenuInactive(); 
                    ActiveMenuKeyName = SharedMenusString[17]; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_7, () => {
                    primaryMenu.AllMenuInactive(); 
                    ActiveMenuKeyName = SharedMenusString[17]; 
                    return true; 
                });
            }
            else
            {
                // Otherwise digit 7 opens the SaveFile dialog by setting DialogHandler.ActiveType.
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_7, () => { 
                    DialogHandler.ActiveType = DialogType.SaveFile; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_7, () => { 
                    DialogHandler.ActiveType = DialogType.SaveFile; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_7, () => {
                    DialogHandler.ActiveType = DialogType.SaveFile; 
                    return true;
                });
            }
            // Digit 8 uses SharedMenusString[16] in every menu and for both variants, so it is the
            // one shared-list key that does not move between branches.
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_8, () => {
                primaryMenu.AllMenuInactive();
                ActiveMenuKeyName = SharedMenusString[16];
                return true;
            });
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_8, () => {
                primaryMenu.AllMenuInactive();
                ActiveMenuKeyName = SharedMenusString[16];
                return true;
            });
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_8, () => {
                primaryMenu.AllMenuInactive();
                ActiveMenuKeyName = SharedMenusString[16];
                return true;
            });

            // Under IsKittyHawk, digit 9 opens the ModeSelector dialog. Otherwise it selects
            // SharedMenusString[15], the entry this branch places on digit 1.
            if (IsKittyHawk())
            {
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_9, () => { 
                    DialogHandler.ActiveType = DialogType.ModeSelector; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_9, () => { 
                    DialogHandler.ActiveType = DialogType.ModeSelector; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_9, () => { 
                    DialogHandler.ActiveType = DialogType.ModeSelector; 
                    return true; 
                });
            }
            else
            {
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_9, () => {
                    primaryMenu.AllMenuInactive(); 
                    ActiveMenuKeyName=SharedMenusString[15]; 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_9, () => {
                    primaryMenu.AllMenuInactive();
                    ActiveMenuKeyName=SharedMenusString[15];
                    return true;
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_9, () => {
                    primaryMenu.AllMenuInactive();
                    ActiveMenuKeyName=SharedMenusString[15];
                    return true;
                });
            }
            // Enter has an entry in every menu, but its handler only returns false and changes
            // nothing.
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.KEY_ENTER, () =>
            {
                return false;
            });
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.KEY_ENTER, () =>
            {
                return false;
            });
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.KEY_ENTER, () =>
            {
                return false;
            });
            // Escape steps back only when the menu named by activeMenuName reports HasPrevMenu;
            // then LoadPrevActiveMenu runs and true is returned. With no previous menu it returns
            // false, and the current menu stays as it is.
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.KEY_ESCAPE, () =>
            {
                if (this[activeMenuName].HasPrevMenu)
                {
                    LoadPrevActiveMenu();
                    return true;
                }
                return false;
            });
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.KEY_ESCAPE, () =>
            {
                if (this[activeMenuName].HasPrevMenu)
                {
                    LoadPrevActiveMenu();
                    return true;
                }
                return false;
            });
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.KEY_ESCAPE, () =>
            {
                if (this[activeMenuName].HasPrevMenu)
                {
                    LoadPrevActiveMenu();
                    return true;
                }
                return false;
            });

            // IsSonic is also checked only while the table is built. When it holds, the dot key
            // auto-scales the active amplitude of the active trace. The object chain is walked at
            // press time, so it follows whichever trace and amplitude are active then.
            if (IsSonic())
            {
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_DOT, () => { 
                    VnaView.LiveTraces.ActiveTrace.AmplitudeCollection.ActiveAmplitude.AutoScale(); 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_DOT, () => { 
                    VnaView.LiveTraces.ActiveTrace.AmplitudeCollection.ActiveAmplitude.AutoScale(); 
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_DOT, () => { 
                    VnaView.LiveTraces.ActiveTrace.AmplitudeCollection.ActiveAmplitude.AutoScale(); 
                    return true; 
                });
            }
            else
            {
                // Without IsSonic the dot key keeps its table entry but returns false, with no
                // side effect.
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_DOT, () => {
                    return false; 
                });
                _menusKeyMapping[ApplicationMenus.MenuVna ].Add(MenuKeysCode.NUMERIC_KEY_DOT, () => {
                    return false; 
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_DOT, () => {
                    return false;
                });
            }

            if (IsSonic())
            {
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_SIGN, () => {
                    // This toggle only tells Hold apart from everything else. Hold becomes
                    // Run, and any other state, Run included, becomes Hold.
                    VnaView.Sweep.SweepState = (VnaView.Sweep.SweepState == SweepState.Hold) ? SweepState.Run : SweepState.Hold;
                    return true; 
                });
                // The VNA and classic menus repeat the same Hold/Run toggle, so the sign key
                // behaves the same in all three menus.
                _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_SIGN, () => { 
                    VnaView.Sweep.SweepState = (VnaView.Sweep.SweepState == SweepState.Hold) ? SweepState.Run : SweepState.Hold;
                    return true; 
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_SIGN, () => { 
                    VnaView.Sweep.SweepState = (VnaView.Sweep.SweepState == SweepState.Hold) ? SweepState.Run : SweepState.Hold;
                    return true; 
                });
            }
            else
            {
                // Without IsSonic the sign key returns false and leaves the sweep state untouched.
                _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.NUMERIC_KEY_SIGN, () => { 
                    return false; 
                });
                _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.NUMERIC_KEY_SIGN, () => {
                    return false;
                });
                _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.NUMERIC_KEY_SIGN, () => {
                    return false;
                });
            }
            // The arrow and twiddle keys are bound as method groups, so all three menus share one
            // handler per direction. Any difference between menus for these keys can only come
            // from state that HandleKeyUp, HandleKeyDown and the others read.
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.KEY_UP, HandleKeyUp);
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.KEY_UP, HandleKeyUp);
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.KEY_UP, HandleKeyUp);
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.KEY_DOWN, HandleKeyDown);
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.KEY_DOWN, HandleKeyDown);
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.KEY_DOWN, HandleKeyDown);
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.KEY_LEFT, HandleKeyLeft);
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.KEY_LEFT, HandleKeyLeft);
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.KEY_LEFT, HandleKeyLeft);
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.KEY_RIGHT, HandleKeyRight);
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.KEY_RIGHT, HandleKeyRight);
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.KEY_RIGHT, HandleKeyRight);
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.KEY_TWIDDLE_UP, HandleKeyTwiddleUp);
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.KEY_TWIDDLE_UP, HandleKeyTwiddleUp);
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.KEY_TWIDDLE_UP, HandleKeyTwiddleUp);
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.KEY_TWIDDLE_DOWN, HandleKeyTwiddleDown);
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.KEY_TWIDDLE_DOWN, HandleKeyTwiddleDown);
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.KEY_TWIDDLE_DOWN, HandleKeyTwiddleDown);
            // F3 takes a quick snapshot in every menu. Unlike digit 4, it does not depend on the
            // IsKittyHawk check.
            _menusKeyMapping[ApplicationMenus.MenuCAAdvance].Add(MenuKeysCode.KEY_F3, () => {
                DialogHandler.QuickSnapshot();
                return true;
            });
            _menusKeyMapping[ApplicationMenus.MenuVna].Add(MenuKeysCode.KEY_F3, () => {
                DialogHandler.QuickSnapshot();
                return true;
            });
            _menusKeyMapping[ApplicationMenus.MenuCAClassic].Add(MenuKeysCode.KEY_F3, () => {
                DialogHandler.QuickSnapshot();
                return true;
            });
        }       
    }
}
