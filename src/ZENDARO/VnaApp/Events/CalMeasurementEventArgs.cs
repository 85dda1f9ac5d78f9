using System;
using static ZENDARO.Core.MTEnum;


namespace ZENDARO.VnaApp.Events
{
    /// <summary>
    /// Provides data for the calibration measurement event
    /// </summary>
    public class CalMeasurementEventArgs : EventArgs
    {
        /// <summary>
        /// All four fields are set by every constructor, and properties are only settable inside
        /// this assembly.
        /// </summary>
        private PortNumberEnum currentPort;
        private VnaEnum.CalMeasurementType currentMeasurementType;
        private bool isDone;
        private bool isSingleChanged;

        /// <summary>
        /// Create new instance of the calibration measurement event data
        /// </summary>
        /// <param name="type">
        /// Current Measurement Type
        /// </param>
        /// <param name="calPort">Current Port</param>
        /// <param name="done">Indicates if Done with the current calPoint</param>
        public CalMeasurementEventArgs(VnaEnum.CalMeasurementType type, PortNumberEnum calPort, bool done)
        {
            CurrentMeasurementType = type;
            CurrentPort = calPort;
            IsDone = done;
            // This overload always reports the Single parameter as changed.
            IsSingleChanged = true;
        }

        /// <summary>
        /// Create new instance of the calibration measurement event data
        /// </summary>
        /// <param name="type">
        /// Current Measurement Type
        /// </param>
        /// <param name="calPort">Current Port</param>
        /// <param name="done">Indicates if Done with the current calPoint</param>
        /// <param name="singleChanged">Indicates the Single parameter was changed</param>
        public CalMeasurementEventArgs(VnaEnum.CalMeasurementType type, PortNumberEnum calPort, bool done, bool singleChanged)
        {
            CurrentMeasurementType = type;
            CurrentPort = calPort;
            IsDone = done;
            IsSingleChanged = singleChanged;
        }

        /// <summary>
        /// Create new instance of the calibration measurement event data
        /// </summary>
        /// <param name="singleChanged">Indicates the Single parameter was changed</param>
        public CalMeasurementEventArgs(bool singleChanged)
        {
            // Fixed placeholder values, Open on Port1 and done, because this overload carries only
            // the Single flag.
            CurrentMeasurementType = VnaEnum.CalMeasurementType.Open;
            CurrentPort = PortNumberEnum.Port1;
            IsDone = true;
            IsSingleChanged = singleChanged;
        }

        /// <summary>
        /// Current Calibration Measurement type
        /// </summary>
        public VnaEnum.CalMeasurementType CurrentMeasurementType
        {
            get { return currentMeasurementType; }
            internal set { currentMeasurementType = value; }
        }


        /// <summary>
        /// Current Port Number
        /// </summary>
        public PortNumberEnum CurrentPort
        {
            get { return currentPort; }
            internal set { currentPort = value; }
        }

        /// <summary>
        /// Indicates if Done measuring the current calibration standard
        /// </summary>
        public bool IsDone
        {
            get { return isDone; }
            internal set { isDone = value; }
        }

        /// <summary>
        /// Indicates if the Single parameter has changed
        /// </summary>
        public bool IsSingleChanged
        {
            get { return isSingleChanged; }
            internal set { isSingleChanged = value; }
        }
    }
}
