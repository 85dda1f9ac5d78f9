/*
 * Declares debug access to an option board's EEPROM: its configuration, detector calibration
 * readings, and open/short/load calibration records with a header. Readers return lists of the
 * Sonic_RFVna structs, and writers take the same lists.
 */
using System.Collections.Generic;
using SonicHWLib.SonicVnaCommon;
using SonicHWLib.Sonic_RFVna;

namespace SonicHWLib
{
    public interface ISonicInstaCalModuleDebug
    {
        void EraseAllOptionBoardEEPROM();

        ConfigInfo GetConfigFromOptionEEPROM();

        void SaveConfigToOptionEEPROM(ConfigInfo Fields);

        /// <summary>
        /// Validity comes back through the out flag, so check isValid before using the returned
        /// list.
        /// </summary>
        List<OptionBoardDetectorCalStruct> GetDetectorCalValuesFromEeprom(out bool isValid);

        List<OptionBoardDetectorCalStruct> ReadDetectorCalFromOptionBoard(bool StartingCalFlag);

        void SaveDetectorCalToOptBoardEEPROM(List<OptionBoardDetectorCalStruct> ReadingsList);

        OSLCalHeader ReadOSLCalHeaderInfoFromEEPROM();
        
        List<OptionBoardOSLCalStruct> ReadOSlCalFromOptBoardEEPROM();

        void SaveOSLCalHeaderInfoToEEPROM(OSLCalHeader Header);

        void SaveOSLCalToOptBoardEEPROM(List<OptionBoardOSLCalStruct> ReadingsList);

        bool VerifyOSLCalState();
    }
}
