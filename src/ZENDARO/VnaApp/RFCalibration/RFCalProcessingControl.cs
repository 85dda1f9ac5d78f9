/*
 * A single-stage post-processing step that applies the current user calibration over the
 * processing index range. PerformProcessing runs the cal core's correction on that range. It then
 * calls CopyBuffer from Response to ColdSource for each term the user cal reports as calibrated,
 * and finally has the input assign the responses to its in/out buffers. UserCalStatus alone drives
 * the base IsOn flag. FactoryCalStatus and FactoryCal are stored but play no part here.
 */
using System.Collections.Generic;
using ZENDARO.Common.Generic;
using ZENDARO.Common.Utilities.Debug;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Vna.Extensions;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Diagnostics;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    using Calibrations.Core;

    #region Used Namespace

    #endregion

    internal class RFCalProcessingControl : PostProcessingControl, IRFCalProcessingControl
    {
        #region Constructor

        private readonly IRFCalContext _calContext;
        private bool _userCalStatus;

        internal RFCalProcessingControl(IRFCalInput rfCalInput, ICalAccess calAccess, IRFCalContext calContext)
            : base(rfCalInput.PostProcessingParam, true)
        {
            RFCalInput = rfCalInput;
            Traces = rfCalInput.Traces;
            CalAccess = calAccess;
            _calContext = calContext;
            // Starts as null, and nothing in this class applies it.
            FactoryCal = default(IFactoryCal);
        }

        #endregion

        #region Instance Variables

        internal ICalAccess CalAccess { get; private set; }

        /// <summary>
        /// Fetched from CalAccess on every read, so a newly selected calibration takes effect on
        /// the next pass without rebuilding this object.
        /// </summary>
        internal IRfCalCore BaseCal { get { return CalAccess.GetCurrentCal(); } }

        internal IFactoryCal FactoryCal { get; set; }

        public bool UserCalStatus
        {
            get { return _userCalStatus; }
            set
            {
                _userCalStatus = value;
                // Mirrors the status into IsOn; FactoryCalStatus does not affect IsOn in this
                // class.
                IsOn = _userCalStatus;
            }
        }

        public bool FactoryCalStatus { get; set; }

        #endregion

        #region Class Functions

        /// <summary>
        /// Clear the calibration
        /// </summary>
        public void ClearCal()
        {
        }

        #endregion

        #region IRFCalProcessingControl Members

        private IRFCalInput RFCalInput { get; set; }

        private IObjectCollection<IRFCalTraceInput> Traces { get; set; }

        #endregion
	   public override void PerformProcessing()
	   {
		  // Correction runs first, on the same start/stop range that the buffer copies and the
		  // final assignment use.
		  BaseCal.PerformCorrection(StartProcessIndex,StopProcessIndex);

		   IExistingRFCalInfo currentCalInfo  = _calContext.UserCalInfo;
		   // UserCalInfo is used without a null check, so a user calibration must be present
		   // whenever processing runs.
		   AssignPostProcessBuffSparam(currentCalInfo, currentCalInfo.CalibratedTerms);

		   RFCalInput.AssignResponseToInOutBuffer(StartProcessIndex, StopProcessIndex);
	   }

	   private void AssignPostProcessBuffSparam(IExistingRFCalInfo calInfo, List<SparamSXPEnum> calTerms)
	   {
		  int start = StartProcessIndex;
		  int stop = StopProcessIndex;

		  // IsScalar controls which response type each SXP term maps to. Only indices from start
		  // to stop are copied.
		  calTerms.ForEach(p => RFCalInput.SParamData[p.ToResponseType(calInfo.IsScalar)].CopyBuffer(SparamBufferEnum.Response, SparamBufferEnum.ColdSource, start, stop));
	   }

		public void SaveCorrectedSParamData()
		{
			// Writes the whole Response buffer of each of the four S-parameters, not just the
			// processing range, against the sweep frequency list.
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
