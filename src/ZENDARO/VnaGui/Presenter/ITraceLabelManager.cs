using System.Collections.Generic;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.Presenter
{
    /// <summary>
    /// Holds the calibration and temperature state that the trace labels show.
    /// </summary>
    public interface ITraceLabelManager
    {
        /// <summary>
        /// The flags and lists are refreshed together by UpdateTraceLabels.
        /// </summary>
        bool UserCalOn { get; set; }
        bool UserCalForcedOff { get; set; }
        bool ReadyCalOn { get; set; }
        bool ReadyCalExists { get; set; }
        string TempOutOfRangeStr { get; set; }
        List<ResponseEnum> UserCalibratedResponses { get; set; }
        List<ResponseEnum> DefaultCalibratedResponses { get; set; }
       
        /// <summary>
        /// This causes the label to query VnaApplication Properties to get the updated
        /// velue for UserCalRequested, temperature out of cal, and traces that have
        /// user cals.
        /// </summary>
        void UpdateTraceLabels();        
    }
}
