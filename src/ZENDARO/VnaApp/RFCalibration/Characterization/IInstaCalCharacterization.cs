/*
 * Adds control and input/output to the characterization record. A characterization can be begun or
 * aborted, loaded from a file, read as data, as a default or as header info, queried from EEPROM
 * and checked against another record. Most read and query methods report their outcome as a bool.
 */
using ZENDARO.VnaApp.CMath;
using System;
namespace ZENDARO.VnaApp.RFCalibration.Characterization
{
    public interface IInstaCalCharacterization : ICharacterization
    {
        void AbortCharacterization();
        void BeginCharacterization();        
        string CurrentACD { get; }
        void LoadCharacterization(string filename);
        bool ReadCharacterizationData();
        bool ReadDefaultCharacterization();
        bool ReadHeaderInfo();
        /// <summary>
        /// Two separate booleans come back here: the method's return value and the out isValid
        /// flag.
        /// </summary>
        bool QueryOSLCharacStatus(out bool isValid);
        bool QueryEEPROMCharacTimeStamp(out DateTime dateTime);
        void InitializeFromEEPROM();
        bool VerifyCharacData(ICharacterization charac);
        /// <summary>
        /// Returns the record itself and reports validity through the out flag, the same pattern as
        /// QueryOSLCharacStatus.
        /// </summary>
        ICharacterization QueryCharacFromEEPROM(out bool isValid);
    }
}
