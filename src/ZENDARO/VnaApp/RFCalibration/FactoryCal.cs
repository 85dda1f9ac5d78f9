/*
 * Holds a one-port factory calibration core and drives it. LoadFactoryCal fetches the core from
 * the cal access object, and PerformInterpolation sizes a coefficient table to the current sweep
 * frequency list, interpolates the context's factory coefficients into it and recalls the result
 * into the core. PerformCorrection then applies the core over an index range. A null core is the
 * single "no calibration" state, and PerformInterpolation, PerformCorrection and AppFreqChange do
 * nothing while it holds. Setting CalStatus true attempts a load, and every set raises two
 * action-needed notifications.
 */
using System;
using ZENDARO.Common.DebugTool;
using ZENDARO.Common.Extensions;
using ZENDARO.VnaApp.Actions;
using ZENDARO.VnaApp.Calibrations.Core;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.Sweeps;


namespace ZENDARO.VnaApp.RFCalibration
{
    /// <summary>
    /// This is an internal implementation class and should be configurated/created by the wrapper
    /// </summary>
    internal partial class FactoryCal :IFactoryCal, INotifyAction, IRFCalActionContext
    {
        private readonly ICalAccess _calAccess;
        private readonly IRFCalContext _calContext;
        private readonly ISweepContext _sweepContext;
        private readonly IRFCalCoefficientCollection _factoryInterpolatedCoefficients;

        public FactoryCal(
            ICalAccess calAccess,
            IRFCalContext calContext,
            ISweepContext sweepContext)
        {
            _calAccess = calAccess;
            _calContext = calContext;
            _sweepContext = sweepContext;

            _factoryInterpolatedCoefficients = new RFCalCoefficientCollection();
        }
        
      

        #region IFactoryCal Methods

        

        /// <summary>
        /// Null until LoadFactoryCal succeeds and again after ClearCal; IsCalExist reads exactly
        /// this.
        /// </summary>
        private IRfCalCore BaseCal { get; set; }
        
       
        public void PerformInterpolation()
        {
            if(!IsCalExist())
                return;

            // The table is rebuilt at the sweep's current point count on every call, so after a
            // frequency change the interpolated coefficients match the new list size.
            int size = _sweepContext.FreqList.Count;

            //create the factory interpolated coefficient
            ((RFCalCoefficientCollection)_factoryInterpolatedCoefficients).CreateCoefficientTable(BaseCal.GetErrorTerms(), size);
            ((RFCalCoefficientCollection)_factoryInterpolatedCoefficients).CreateFreqList(size, _sweepContext.FreqList);

            //perform interpolation on the current channel
            BaseCal.PerformFactoryInterpCal(_calContext.FactoryCalCoefficients, _factoryInterpolatedCoefficients);
            DebugOutput.WriteLine("--PerformFactoryInterpCal--", CategoryEnum.RFCal);
            // recall interpolated on the current channel //when load eg file
            ((IIRfCalCore)BaseCal).InitForRecall(_factoryInterpolatedCoefficients);
        }

        public void PerformCorrection(int startIndex, int stopIndex)
        {
            if (IsCalExist())
            {
                BaseCal.PerformCorrection(startIndex, stopIndex);
            }
        }

        public bool LoadFactoryCal()
        {
            // Loading continues when a core is already present or when the context manages to load
            // the factory cal; with a core present, the context load is skipped because &&
            // short-circuits, yet the core is still fetched again below.
            if (!IsCalExist() && !_calContext.LoadFactoryCal())
                return false;

            BaseCal = _calAccess.GetOnePortFactoryCal();

            // Listeners get PortExtChanged after every successful load, including a reload over an
            // existing core.
            ActionNeededEvent.Fire(this, ActionFlag.PortExtChanged);
            DebugOutput.WriteLine("LoadFactoryCal", CategoryEnum.RFCal);
            return true;
        }

        public void ClearCal()
        {
            // The core is dropped first, so later calls see no calibration; then the interpolated
            // table is emptied and the context's copy cleared.
            BaseCal = null;
            _factoryInterpolatedCoefficients.Resize(0);
            _calContext.ClearFactoryCal();
        }

        public bool CalStatus
        {
            get
            {
                return _calStatus;
            }
            set
            {
                // The status ends true only when a load succeeds; setting false leaves any loaded
                // core in place.
                if (value && LoadFactoryCal())
                {
                    _calStatus = true;
                }
                else
                {
                    _calStatus = false;
                }
                // Both notifications fire on every set, even when the stored value does not
                // change.
                ActionNeededEvent.Fire(this, ActionFlag.GroupDelayWGChanged);
                ActionNeededEvent.Fire(this, ActionFlag.CKModeChanged);
            }
        }

        #endregion
     

        #region INotifyAction Member

        public event EventHandler ActionNeededEvent;

        #endregion

        #region Private Helper Methods

        private bool IsCalExist()
        {
            return BaseCal != null;
        }

        private bool _calStatus;

        #endregion

        #region IRFCalActionContext Members


        public void AppFreqChange()
        {
            if(!IsCalExist())
                return;
            
            BaseCal.AppFreqChanged();
        }

        #endregion
    }
}
