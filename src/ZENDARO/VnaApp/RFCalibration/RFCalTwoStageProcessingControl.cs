/*
 * Two-stage post-processing: a factory calibration first corrects the terms the user calibration
 * does not cover, then the user calibration runs. _modifiedCalTerms holds those uncovered factory
 * terms. It is rebuilt whenever either status flag is set or ClearCal is called, so it goes stale
 * if the cal infos change without one of those calls. IsOn is true when either status is on.
 * PerformProcessing always ends by assigning responses to the in/out buffers.
 */
using System.Linq;
using System.Collections.Generic;
using ZENDARO.Common.Generic;
using ZENDARO.Common.Utilities.Debug;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Vna.Extensions;
using ZENDARO.VnaApp.CMath;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    using Calibrations.Core;

    #region Used Namespace

    #endregion

    /// <summary>
    /// </summary>
    internal class RFCalTwoStageProcessingControl : PostProcessingControl, IRFCalProcessingControl
    {
        #region Constructor

        private readonly IRFCalContext _calContext;
        /// <summary>
        /// Factory terms still to be applied; empty when the factory cal is off or FactoryCalInfo
        /// is null.
        /// </summary>
        private List<SparamSXPEnum> _modifiedCalTerms;
        private bool _userCalStatus;
        private bool _factoryCalStatus;

        internal RFCalTwoStageProcessingControl(IRFCalInput rfCalInput, ICalAccess calAccess, IRFCalContext calContext)
            : base(rfCalInput.PostProcessingParam, true)
        {
            RFCalInput = rfCalInput;
            Traces = rfCalInput.Traces;
            CalAccess = calAccess;
            _calContext = calContext;
            _modifiedCalTerms = new List<SparamSXPEnum>(4);
        }

        #endregion

        #region Instance Variables

        internal ICalAccess CalAccess { get; private set; }

        internal IRfCalCore BaseCal { get { return CalAccess.GetCurrentCal(); } }

        /// <summary>
        /// Never assigned in this class, so it must be set before FactoryCalStatus is turned on,
        /// because the factory stage calls it.
        /// </summary>
        internal IFactoryCal FactoryCal { get; set; }

        public bool UserCalStatus
        {
            get { return _userCalStatus; }
            set
            {
                _userCalStatus = value;
                IsOn = _userCalStatus || _factoryCalStatus;
                // The factory subset depends on whether the user cal is on, so it is recomputed
                // here as well as in the FactoryCalStatus setter.
                UpdateFactoryCalTerms(_factoryCalStatus);
            }
        }

        public bool FactoryCalStatus
        {
            get { return _factoryCalStatus; }
            set
            {
                _factoryCalStatus = value;
                IsOn = _userCalStatus || _factoryCalStatus;
                UpdateFactoryCalTerms(_factoryCalStatus);
            }
        }

        #endregion

        #region Class Functions

        /// <summary>
        /// Clear the calibration
        /// </summary>
        public void ClearCal()
        {
            // Rebuilds the factory term list from the current cal infos, so it reflects a user cal
            // that has been added or removed.
            UpdateFactoryCalTerms(_factoryCalStatus);
        }

        private void UpdateFactoryCalTerms(bool factoryCalStatus)
        {
            _modifiedCalTerms.Clear();
            // An early return leaves the list empty, and PerformProcessing then skips the factory
            // stage.
            if (!factoryCalStatus || _calContext.FactoryCalInfo == null) return;

            if (_calContext.UserCalInfo == null || !_userCalStatus)
            {
                // With no active user cal, every factory term applies. The new list is a copy, so
                // later changes to FactoryCalInfo's list do not reach it.
                _modifiedCalTerms = new List<SparamSXPEnum>(_calContext.FactoryCalInfo.CalibratedTerms);
            }
            else
            {
                // Example: factory {S11,S21,S12,S22} and user {S11,S22} give {S21,S12}. If the
                // user cal covers every factory term, the list is empty.
                foreach (SparamSXPEnum calTerm in _calContext.FactoryCalInfo.CalibratedTerms)
                {
                    if (!_calContext.UserCalInfo.CalibratedTerms.Contains(calTerm))
                    {
                        _modifiedCalTerms.Add(calTerm);
                    }
                }
            }
        }

        #endregion

        #region IRFCalProcessingControl Members

        private IRFCalInput RFCalInput { get; set; }

        private IObjectCollection<IRFCalTraceInput> Traces { get; set; }

        #endregion

	   public override void PerformProcessing()
	   {
		  #region 1stPath calibration
		  // The factory stage runs only when it has terms left to correct.
		  if (FactoryCalStatus && _modifiedCalTerms.Count != 0)
		  {
			 FactoryCal.PerformCorrection(StartProcessIndex, StopProcessIndex);
			 AssignPostProcessBuffSparam(_calContext.FactoryCalInfo, _modifiedCalTerms);
		  }
		  #endregion

		  #region 2ndPath calibration
		  if (UserCalStatus)
		  {
			 // The user stage runs second, on the same index range, after the factory stage's
			 // copies.
			 BaseCal.PerformCorrection(StartProcessIndex, StopProcessIndex);
			 IExistingRFCalInfo currentCalInfo = _calContext.UserCalInfo;
			 AssignPostProcessBuffSparam(currentCalInfo, currentCalInfo.CalibratedTerms);
		  }
		  #endregion

		  // Runs even when both stages were skipped within this method.
		  RFCalInput.AssignResponseToInOutBuffer(StartProcessIndex, StopProcessIndex);
	   }

	   private void AssignPostProcessBuffSparam(IExistingRFCalInfo calInfo, List<SparamSXPEnum> calTerms)
	   {
		  int start = StartProcessIndex;
		  int stop =  StopProcessIndex;

		  // Same per-term copy as the single-stage control, over the start/stop indices.
		  calTerms.ForEach(p => RFCalInput.SParamData[p.ToResponseType(calInfo.IsScalar)].CopyBuffer(SparamBufferEnum.Response, SparamBufferEnum.ColdSource, start, stop));
	   }

		public void SaveCorrectedSParamData()
		{
			// Dumps all four full Response buffers, whichever stages ran.
			List<FloatComplex> sParam = RFCalInput.SParamData[ResponseEnum.S11][SparamBufferEnum.Response].DataBuffer;
			FileHelper.WriteStandard("S11_Corrected", sParam, RFCalInput.SweepContext.FreqList);

			sParam = RFCalInput.SParamData[ResponseEnum.S21][SparamBufferEnum.Response].DataBuffer;
			FileHelper.WriteStandard("S21_Corrected", sParam, RFCalInput.SweepContext.FreqList);

			sParam = RFCalInput.SParamData[ResponseEnum.S12][SparamBufferEnum.Response].DataBuffer;
			FileHelper.WriteStandard("S12_Corrected", sParam, RFCalInput.SweepContext.FreqList);

			sParam = RFCalInput.SParamData[ResponseEnum.S22][SparamBufferEnum.Response].DataBuffer;
			FileHelper.WriteStandard("S22_Corrected", sParam, RFCalInput.SweepContext.FreqList);
		}


	}
}
