/*
 * Translates power-meter view state and presenter enums into the labels and GUI enums used by the
 * power-meter menus and status bar, and translates GUI choices back. RelativeStatus decides
 * between the in-line sensor's forward and reverse flags and the view's single RelativeMode flag,
 * and InLineRelativeStatus formats the forward and reverse flags. The modulation and
 * video-bandwidth regions each hold three mappings: presenter value to display text by array
 * index, presenter value to GUI enum, and GUI enum back to presenter value. Every method is static
 * and keeps no state between calls.
 */
using ZENDARO.Core.Interfaces.Common.Constants;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.PowerMeter.View;

namespace ZENDARO.Gui.PowerMeter
{
    internal class PowerMeterUtilities
    {
        /// <summary>
        /// The result starts as "Off" and is overwritten at most once. The combined check comes
        /// first because otherwise a sensor with both flags set would stop at the "Fwd" branch.
        /// </summary>
        public static string InLineRelativeStatus(IInLineSensorView view)
        {
            string result = "Off";
            // With both directions on, the result is "Fwd/Rev". With neither on, it is "Off".
            if (view.FowardRelativeMode && view.ReverseRelativeMode)
            {
                result = "Fwd/Rev";
            }
            else if (view.FowardRelativeMode)
            {
                result = "Fwd";
            }
            else if (view.ReverseRelativeMode)
            {
                result = "Rev";
            }
            return result;
        }

        /// <summary>
        /// The status bar calls this with the current view and Main_Gui.AppMode, so the same view
        /// can give different text in different modes. For example, with an in-line sensor and
        /// RelativeMode true, MenuPm gives "On", while MenuHiPm with only the reverse flag set
        /// gives "Rev".
        /// </summary>
        public static string RelativeStatus(IPowerMeterView view, ApplicationMenus appMode)
        {
            string result = "Off";

            // Only in MenuHiPm with an in-line sensor are the forward and reverse flags used. In
            // that case RelativeMode is ignored.
            if (appMode == ApplicationMenus.MenuHiPm &&
                view.CurrentSensorType == SensorType.InLineSensor)
            {
                // InLineSensor is read only on this branch, so it matters only when the sensor
                // type is InLineSensor.
                result = InLineRelativeStatus(view.InLineSensor);
            }
            else if (view.RelativeMode)
            {
                result = "On";
            }

            return result;
        }

        #region modulationType
        /// <summary>
        /// Example: Isdb_t sets id to 4, so the method returns ModulationTypeString[4].
        /// ModulationEnum.None and any unlisted value both return entry 0.
        /// </summary>
        public static string PresenterModulationTypeToGuiString(ModulationEnum type)
        {
            // This id indexes ModulationTypeString: None 0, Gsm 1, WcdmaSc 2, WcdmaMc 3, IsdbT 4,
            // Cdma 5. The array needs at least six entries in that order. Unlisted values fall
            // back to index 0.
            int id = 0;
            switch (type)
            {
                case ModulationEnum.WcdmaHspa_sc:
                    id = 2;
                    break;
                case ModulationEnum.None:
                    id = 0;
                    break;
                case ModulationEnum.GsmGprsEdge:
                    id = 1;
                    break;
                case ModulationEnum.Isdb_t:
                    id = 4;
                    break;
                case ModulationEnum.WcdmaHspa_mc:
                    id = 3;
                    break;
                case ModulationEnum.Cdma:
                    id = 5;
                    break;
            }
            
            return PowerMeterMenuEnum.ModulationTypeString[id];
        }

        /// <summary>
        /// This method and GuiModulationTypeToPresenter undo each other for the six listed values.
        /// For example, WcdmaHspa_mc becomes WcdmaMc, which maps back to WcdmaHspa_mc.
        /// </summary>
        public static PowerMeterMenuEnum.ModulationType PresenterModulationTypeToGui(ModulationEnum type)
        {
            // Any value not listed maps to None.
            var result = PowerMeterMenuEnum.ModulationType.None;
            switch (type)
            {
                case ModulationEnum.WcdmaHspa_sc:
                    result = PowerMeterMenuEnum.ModulationType.WcdmaSc;
                    break;
                case ModulationEnum.GsmGprsEdge:
                    result = PowerMeterMenuEnum.ModulationType.Gsm;
                    break;
                case ModulationEnum.Cdma:
                    result = PowerMeterMenuEnum.ModulationType.Cdma;
                    break;
                case ModulationEnum.Isdb_t:
                    result = PowerMeterMenuEnum.ModulationType.IsdbT;
                    break;
                case ModulationEnum.WcdmaHspa_mc:
                    result = PowerMeterMenuEnum.ModulationType.WcdmaMc;
                    break;
                case ModulationEnum.None:
                    result = PowerMeterMenuEnum.ModulationType.None;
                    break;            
            }

            return result;
        }

        public static ModulationEnum GuiModulationTypeToPresenter(PowerMeterMenuEnum.ModulationType type)
        {
            // None and any unlisted GUI value map to ModulationEnum.None.
            var result = ModulationEnum.None;
            switch (type)
            {
                case PowerMeterMenuEnum.ModulationType.Gsm:
                    result = ModulationEnum.GsmGprsEdge;
                    break;
                case PowerMeterMenuEnum.ModulationType.WcdmaSc:
                    result = ModulationEnum.WcdmaHspa_sc;
                    break;
                case PowerMeterMenuEnum.ModulationType.IsdbT:
                    result = ModulationEnum.Isdb_t;
                    break;
                case PowerMeterMenuEnum.ModulationType.WcdmaMc:
                    result = ModulationEnum.WcdmaHspa_mc;
                    break;
                case PowerMeterMenuEnum.ModulationType.Cdma:
                    result = ModulationEnum.Cdma;
                    break;
            }

            return result;
        }
        #endregion

        #region VBW
        /// <summary>
        /// Example: TwoHundredsKHz gives id 2, so the method returns VideoBWTypeString[2]. The
        /// array needs at least three entries.
        /// </summary>
        public static string PresenterVBWTypeToGuiString(VBWEnum type)
        {
            // Index into VideoBWTypeString: Full 0, FourKHz 1, TwoHundredsKHz 2. Unlisted values
            // use index 0.
            int id = 0;
            switch (type)
            {
                case VBWEnum.FourKHz:
                    id = 1;
                    break;
                case VBWEnum.Full:
                    id = 0;
                    break;
                case VBWEnum.TwoHundredsKHz:
                    id = 2;
                    break;
            }

            return PowerMeterMenuEnum.VideoBWTypeString[id];
        }

        /// <summary>
        /// Together with GuiVBWTypeToPresenter, the three listed values round-trip unchanged. A
        /// presenter value outside them becomes GUI Full and then maps back as Full, not as its
        /// original value.
        /// </summary>
        public static PowerMeterMenuEnum.VideoBWType PresenterVBWTypeToGui(VBWEnum type)
        {
            // Any value not listed maps to Full.
            var result = PowerMeterMenuEnum.VideoBWType.Full;
            switch (type)
            {
                case VBWEnum.FourKHz:
                    result = PowerMeterMenuEnum.VideoBWType.FourKHz;
                    break;
                case VBWEnum.TwoHundredsKHz:
                    result = PowerMeterMenuEnum.VideoBWType.TwoHundredsKHz;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Because the defaults differ, an unlisted GUI value becomes FourKHz here, and
        /// PresenterVBWTypeToGui then shows it as FourKHz rather than Full.
        /// </summary>
        public static VBWEnum GuiVBWTypeToPresenter(PowerMeterMenuEnum.VideoBWType type)
        {
            // Here the fallback is FourKHz, not Full. GUI FourKHz and any unlisted value both end
            // up as FourKHz.
            VBWEnum result = VBWEnum.FourKHz;
            switch (type)
            {
                case PowerMeterMenuEnum.VideoBWType.Full:
                    result = VBWEnum.Full;
                    break;
                case PowerMeterMenuEnum.VideoBWType.TwoHundredsKHz:
                    result = VBWEnum.TwoHundredsKHz;
                    break;
            }

            return result;        
        }
        #endregion
    }
}
