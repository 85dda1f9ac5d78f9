/*
 * Controls InstaCal. It can begin, abort or terminate a calibration, switch between open, short
 * and load states (each switch returns a bool), load or clear data, and toggle whether the
 * characterization is applied. An event fires for that toggle.
 */
using ZENDARO.VnaApp.RFCalibration.Characterization;
using System;
namespace ZENDARO.VnaApp.RFCalibration
{
    public interface IRFInstaCal
    {
        bool ApplyCharacterization { get; set; }        
        void AbortCal();
        void BeginCal();
        void TerminateCal();
        bool SwitchToOpen();
        bool SwitchToShort();
        bool SwitchToLoad();
        void LoadCharacterization(string filename);
        void ClearCal();
        IInstaCalCharacterization Characterization { get; }

        event EventHandler ApplyCharacterizationEvent;
    }
}
