/*
 * Hands out calibration cores resolved by name from a Funq container, and sets each core's port,
 * method and isolation flag before returning it. RecallCal and OrderCal both store the resolved
 * core in _cal, which GetCurrentCal returns. OrderCal with isThruUpdate set resolves nothing and
 * re-initialises whatever _cal already holds, so it relies on an earlier RecallCal or OrderCal.
 * GetOnePortFactoryCal leaves _cal untouched.
 */
using Funq;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    internal class CalAccess : ICalAccess
    {
        private IRfCalCore _cal;
        internal CalAccess(Container calContainer)
        {
            CalContainer = calContainer;
        }

        internal Funq.Container CalContainer { get; private set; }

        public void InitCalCoefBuffer(IRfCalCore calCore)
        {
            ((IIRfCalCore)calCore).InitForRecall();
        }

        public IRfCalCore RecallCal(VnaEnum.CalMethod calMethod, VnaEnum.CalType calType, PortNumberEnum calPort, bool isScalar, bool includeIsolation)
        {
            // The registration name is the method name, type name and port name joined, with
            // Scalar appended for scalar cals; for example SOLT, a type and Port1 give
            // SOLT<type>Port1 or SOLT<type>Port1Scalar.
            var key = calMethod + calType.ToString() + calPort;
            key = isScalar ? key + "Scalar" : key;
            _cal = CalContainer.ResolveNamed<IRfCalCore>(key);
            _cal.IncludeIsolation = includeIsolation;
            ((IIRfCalCore)_cal).CalPort = calPort;
            ((IIRfCalCore)_cal).CalMethod = calMethod;
            return _cal;
        }

        public IRfCalCore OrderCal(VnaEnum.CalMethod calMethod, VnaEnum.CalType calType, PortNumberEnum calPort, bool isScalar, bool isThruUpdate)
        {
            var key = calMethod + calType.ToString() + calPort;
            key = isScalar ? key + "Scalar" : key;
            // A thru update keeps the previous core with its port, method and isolation settings
            // and only calls Init on it.
            if (!isThruUpdate)
                _cal = CalContainer.ResolveNamed<IRfCalCore>(key);
            else
            {
                ((IIRfCalCore)_cal).Init();
                return _cal;
            }
            _cal.IncludeIsolation = false;
            ((IIRfCalCore)_cal).CalPort = calPort;
            ((IIRfCalCore)_cal).CalMethod = calMethod;
            ((IIRfCalCore)_cal).Init();
            return _cal;
        }

        public IRfCalCore GetOnePortFactoryCal()
        {
            var cal = CalContainer.ResolveNamed<IRfCalCore>("OnePortFactoryCal");
            cal.IncludeIsolation = false;
            ((IIRfCalCore)cal).CalPort = PortNumberEnum.Port1;
            ((IIRfCalCore)cal).CalMethod = VnaEnum.CalMethod.SOLT;
            return cal;
        }
        public IRfCalCore GetCurrentCal()
        {
            return _cal;
        }
    }
}
