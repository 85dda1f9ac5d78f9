/*
 * Holds one trace's display settings as plain settable properties, with no validation or change
 * notification, so any assigned values are kept as given.
 */
using System;
using ZENDARO.VnaApp.Responses;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal class TraceDisplaySetup : ITraceDisplaySetup
    {
        /// <summary>
        /// Only the trace number is set here. Response stays null, the flags false, the numeric
        /// settings zero and each enum at its zero value until assigned.
        /// </summary>
        public TraceDisplaySetup(TraceEnum traceNumber)
        {
            this.TraceNum = traceNumber;
        }

        #region ITraceDisplaySetup members

        public TraceEnum TraceNum
        {
            get;
            set;
        }

        /// <summary>
        /// Response and ResponseType are independent properties, so nothing keeps the two in
        /// agreement.
        /// </summary>
        public IResponseSetting Response
        {
            get;
            set;
        }

        public ResponseEnum ResponseType
        {
            get;
            set;
        }

        public Boolean IsActive
        {
            get;
            set;
        }

        public Boolean IsDisplay
        {
            get;
            set;
        }

        public GraphTypeEnum GraphType
        {
            get;
            set;        
        }

        public ScaleTypeEnum ScaleType
        {
            get;
            set;
        }

        public TraceMathEnum TraceMath
        {
            get;
            set;
        }

        public ViewTraceEnum ViewTraceMode
        {
            get;
            set;
        }

        public SweepDomainEnum SweepDomain
        {
            get;
            set;
        }

        public float GraphTop
        {
            get;
            set;
        }

        public float GraphBottom
        {
            get;
            set;
        }

        /// <summary>
        /// GraphRefLine is the only integer among the graph values; top, bottom, reference value
        /// and resolution are floats.
        /// </summary>
        public int GraphRefLine
        {
            get;
            set;
        }

        public float GraphRefValue
        {
            get;
            set;
        }

        public float GraphResolution
        {
            get;
            set;
        }

        #endregion ITraceDisplaySetup members
    }
}
