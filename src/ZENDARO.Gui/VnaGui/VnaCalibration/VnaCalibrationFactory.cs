/*
 * A lazily created single instance that hands out one shared calibration info window, one
 * calibration handler and one calibration menu, each built with SystemConfigurable.InstrumentName
 * on first request and cached afterwards. The menu is constructed through GetCalibrationHandler,
 * so it holds the same handler that callers receive.
 */
using ZENDARO.Configurable;
using ZENDARO.VnaGui.Components.Menus;

namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    public class VnaCalibrationFactory
    {
        private static VnaCalibrationFactory _instance = null;

        private VnaCalInfoWindow _calInfoWindow;
        private CalibrationMenu _calibrationMenu;
        private VnaCalibrationHandler _calibrationHandler;
        public static VnaCalibrationFactory Instance
        {
            get { return _instance ?? (_instance = new VnaCalibrationFactory()); }
        }
        private VnaCalibrationFactory()
        {
        }

        public VnaCalInfoWindow GetCalibrationInfoWindow()
        {
            return _calInfoWindow ?? (_calInfoWindow = new VnaCalInfoWindow(SystemConfigurable.InstrumentName));
        }

        public VnaCalibrationHandler GetCalibrationHandler()
        {
            return _calibrationHandler ?? (_calibrationHandler = new VnaCalibrationHandler(SystemConfigurable.InstrumentName));
        }

        public CalibrationMenu GetCalibrationMenu()
        {
            // Building the menu first also creates the handler if no one asked for it yet.
            return _calibrationMenu ??
                   (_calibrationMenu = new CalibrationMenu(GetCalibrationHandler(), SystemConfigurable.InstrumentName));
        }
    }
}
