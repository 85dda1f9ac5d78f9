/*
 * Derives a measurement's calibration label text, label colour and on/off status from its response
 * type and the user calibration state, then pushes all three to the measurement view.
 * UpdateTraceLabels reads the response type from MeasurementPresenter and does nothing while that
 * presenter is unset.
 */
namespace ZENDARO.VnaGui.Presenter
{
    using System.Drawing;
    using System.Collections.Generic;
    using static ZENDARO.VnaApp.VnaEnum;
    using static ZENDARO.Core.View.CoreGuiEnum;
    using static ZENDARO.VnaGui.View.Enums;
    using ZENDARO.Gui.Presenter.VVM;
    using ZENDARO.Vna.View.VVM;

    public class VVMTraceLabelManager : ITraceLabelManager
    {
        public bool UserCalOn { get; set; }
        public bool UserCalForcedOff { get; set; }
        public bool ReadyCalOn { get; set; }
        public bool ReadyCalExists { get; set; }
        public string TempOutOfRangeStr { get; set; }

        public List<ResponseEnum> UserCalibratedResponses { get; set; }
        public List<ResponseEnum> DefaultCalibratedResponses { get; set; }

        internal ZENDARO.Gui.Presenter.VVM.Measurement MeasurementPresenter { get; set; }

        public  void UpdateTraceLabels()
        {
            if (MeasurementPresenter == null)
                return;

            ResponseEnum responseType = MeasurementPresenter.GetResponseType();
            // Status is computed first because the label colour depends on it.
            OnOffStatus measurementCalStatus = GetMeasurementCalStatus(responseType);
            ((ZENDARO.Vna.View.VVM.IMeasurementPresenter)MeasurementPresenter.GetView()).SetMeasurementCalStatus(measurementCalStatus);
            ((ZENDARO.Vna.View.VVM.IMeasurementPresenter)MeasurementPresenter.GetView()).SetMeasurementLabel(GetLabelString(responseType), GetLabelColor(measurementCalStatus));
        }

        private string GetLabelString(ResponseEnum responseType)
        {
            // Max and Min responses get an empty label, although their status is still computed
            // the usual way and can be On.
            if (responseType == ResponseEnum.ResponseMax || responseType == ResponseEnum.ResponseMin)
                return string.Empty;

            if (UserCalibratedResponses != null)
            {
                if (UserCalOn)
                {
                    return UserCalibratedResponses.Contains(responseType) ? "CALIBRATION ON" : "CALIBRATION OFF";
                }   
                else
                {
                    // With user calibration off, a response covered by the user calibration has
                    // TempOutOfRangeStr appended to its label.
                    return UserCalibratedResponses.Contains(responseType) ? "CALIBRATION OFF" + TempOutOfRangeStr : "CALIBRATION OFF";
                }
            }
            else
            {
                return "CALIBRATION OFF";
            }
            
        }
        private OnOffStatus GetMeasurementCalStatus(ResponseEnum responseType)
        {
            if (UserCalibratedResponses != null)
            {
                // On requires both that user calibration is on and that UserCalibratedResponses
                // contains the response; a null list always gives Off.
                if (UserCalOn && UserCalibratedResponses.Contains(responseType))
                    return OnOffStatus.On;
                else
                    return OnOffStatus.Off;
            }
            return OnOffStatus.Off;
        }

        private Color GetLabelColor(OnOffStatus calStatus)
        {
            // On gives green; Off, and any other status, gives red.
            return calStatus == OnOffStatus.On ? Color.Green : Color.Red;
        }
    }
}
