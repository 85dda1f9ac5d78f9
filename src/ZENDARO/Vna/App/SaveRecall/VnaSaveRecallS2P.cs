/*
 * Writes the active VNA application's S-parameters as a two-port Touchstone text file. Save finds
 * the VNA view through the current system view's active channel and active application, then
 * writes the shared text header. Only if that succeeds does it write the option line, the column
 * header and one row per swept frequency. Each row takes S11, S21, S12 and S22 at the same index
 * from buffers chosen per term: the calibrated buffer for terms the active user calibration
 * covers, and the measured buffer otherwise. BuildSParamData and Padsize turn each complex value
 * into fixed-width columns in real/imaginary, linear magnitude/angle or dB/angle form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.Interfaces.SysServices.SaveRecall;
using ZENDARO.Core.View;
using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.VnaApp.CMath;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using NMath = ZENDARO.VnaApp.CMath.NMathFunctions;

namespace ZENDARO.Vna.App.SaveRecall
{
    internal class VnaSaveRecallS2P : IAppS2PSaveRecall
    {
        readonly IViewController _viewController;
        
        internal VnaSaveRecallS2P(IViewController viewController)
        {
            _viewController = viewController;
            FileType = FileType.S2P;
        }

        #region ISaveRecallS2P 

        public FileType FileType { get; private set; }

        public bool Save(string filename, TextWriter file, S2PType fileType)
        {
            var info = new TextHeaderInfo
            {
                Format = "{0,-25} {1,-30}, {2,-30}",
                TabChar = "",
                ApplicationType = ApplicationView.ApplicationType
            };

            // If the current application is not a VNA view, VnaView is null, so nothing is written
            // and Save reports failure.
            if (VnaView == null)
                return false;
            bool success = VnaSaveRecallTextHeader.WriteHeader(file, filename, SystemControl.SystemLog, VnaView.RFCal, VnaView.Sweep, VnaView.Frequency, info);
            if (success)
                success = WriteData(file, VnaView, fileType);
            return success;
        }

        #endregion  // ISaveRecallS2P
        #region Private implementation methods

        internal IVnaView VnaView
        {
            get
            {
                return ApplicationView as IVnaView;
            }
        }

        internal IView ViewObject
        {
            get
            {
                return _viewController.CurrentView;
            }
        }

        internal IApplicationView ApplicationView
        {
            get
            {
                // This is a cast rather than an as, so a current view that is not an ISystemView
                // throws InvalidCastException instead of yielding null.
                var systemView = (ISystemView)ViewObject;
                var chanCollection = systemView.ChannelCollection;
                var activeChannel = chanCollection.ActiveChannel;
                return activeChannel.ApplicationCollection.ActiveApplication;
            }
        }

        internal VnaGui.View.ISystemControl SystemControl
        {
            get
            {
                var systemView = (ISystemView)ViewObject;
                return systemView.SystemControl as VnaGui.View.ISystemControl;
            }
        }

        bool WriteData(TextWriter file, IVnaView vnaView, S2PType fileType)
        {
            if (file == null || vnaView == null)
                return false;

            //======================================
            // Step one: Build and write the header
            var refImp = vnaView.RefImpedance;
            // For an S2PType outside the three cases, both lines stay empty and are still written
            // as blank lines, and BuildSParamData returns empty columns.
            var format = "";
            var header = "";
            switch (fileType)
            {
                case S2PType.RealImaginary:
                    format = "# GHZ S RI R " + refImp;
                    header = "! FREQ.GHZ         S11RE        S11IM         S21RE        S21IM         S12RE        S12IM         S22RE        S22IM";
                    break;
                case S2PType.LinMagPhase:
                    format = "# GHZ S MA R " + refImp;
                    header = "! FREQ.GHZ     S11M            S11A       S21M            S21A       S12M            S12A       S22M            S22A";
                    break;
                case S2PType.LogMagPhase:
                    format = "# GHZ S DB R " + refImp;
                    header = "! FREQ.GHZ         S11DB        S11A          S21DB        S21A          S12DB        S12A          S22DB        S22A";
                    break;
            }
            file.WriteLine(format);
            file.WriteLine(header);


            //============================================
            // Step two: writing the frequency list and S2P data
            var freqList = vnaView.Diagnostics.FrequencySweepList;
            var sparams = new Dictionary<ResponseEnum, List<FloatComplex>>();
            var rfcal = vnaView.RFCal;
            // Calibrated data is used only while a user calibration exists and is switched on. A
            // term missing from CalibratedTerms still falls back to its measured buffer: if
            // CalibratedTerms holds only S11, S11 comes from the Cal buffer and the other three
            // terms come from Meas.
            if (rfcal.UserCalExist && rfcal.UserCalStatus == CoreGuiEnum.OnOffStatus.On)
            {
                var buffer = rfcal.ExistingCal.CalibratedTerms.Contains(SparamSXPEnum.S11) ?
                                                    SparamBufferEnum.Cal :
                                                    SparamBufferEnum.Meas;
                var compList = vnaView.SparamBuffer[ResponseEnum.S11][buffer].DataBuffer;
                sparams.Add(ResponseEnum.S11, compList);
                buffer = rfcal.ExistingCal.CalibratedTerms.Contains(SparamSXPEnum.S12) ?
                                                    SparamBufferEnum.Cal :
                                                    SparamBufferEnum.Meas;
                compList = vnaView.SparamBuffer[ResponseEnum.S12][buffer].DataBuffer;
                sparams.Add(ResponseEnum.S12, compList);
                buffer = rfcal.ExistingCal.CalibratedTerms.Contains(SparamSXPEnum.S22) ?
                                                    SparamBufferEnum.Cal :
                                                    SparamBufferEnum.Meas;
                compList = vnaView.SparamBuffer[ResponseEnum.S22][buffer].DataBuffer;
                sparams.Add(ResponseEnum.S22, compList);
                buffer = rfcal.ExistingCal.CalibratedTerms.Contains(SparamSXPEnum.S21) ?
                                                    SparamBufferEnum.Cal :
                                                    SparamBufferEnum.Meas;
                compList = vnaView.SparamBuffer[ResponseEnum.S21][buffer].DataBuffer;
                sparams.Add(ResponseEnum.S21, compList);
 

            }
            else
            {
                var buffer = SparamBufferEnum.Meas;
                sparams.Add(ResponseEnum.S11, vnaView.SparamBuffer[ResponseEnum.S11][buffer].DataBuffer);
                sparams.Add(ResponseEnum.S12, vnaView.SparamBuffer[ResponseEnum.S12][buffer].DataBuffer);
                sparams.Add(ResponseEnum.S22, vnaView.SparamBuffer[ResponseEnum.S22][buffer].DataBuffer);
                sparams.Add(ResponseEnum.S21, vnaView.SparamBuffer[ResponseEnum.S21][buffer].DataBuffer);
            }

            // i walks every S-parameter list in step with the frequency list. Each buffer
            // therefore needs at least as many entries as there are sweep frequencies, or the list
            // indexer throws ArgumentOutOfRangeException.
            int i = 0;
            foreach (double f in freqList)
            {
                var freq = (double)f;

                // Frequencies are in Hz and are written in GHz with nine decimals, right-aligned
                // to 13 characters. For example, 1.5e9 becomes "1.500000000", which is 11
                // characters, so two spaces go in front.
                var freqStr = Padsize(13, $"{freq / 1.0e9:F9}");
                var s11 = BuildSParamData(sparams.ContainsKey(ResponseEnum.S11) ? sparams[ResponseEnum.S11][i] : new FloatComplex(1, 0), fileType);
                var s22 = BuildSParamData(sparams.ContainsKey(ResponseEnum.S22) ? sparams[ResponseEnum.S22][i] : new FloatComplex(1, 0), fileType);
                var s12 = BuildSParamData(sparams.ContainsKey(ResponseEnum.S12) ? sparams[ResponseEnum.S12][i] : new FloatComplex(1, 0), fileType);
                var s21 = BuildSParamData(sparams.ContainsKey(ResponseEnum.S21) ? sparams[ResponseEnum.S21][i]:  new FloatComplex(1, 0), fileType);

                // Columns follow the Touchstone two-port order S11, S21, S12, S22, not the order
                // in which the values were built above.
                var line = $"{freqStr,-10} {s11,-10} {s21,-10} {s12,-10} {s22,-10}";
                file.WriteLine(line);
                ++i;
            }
            return true;
        }

        string BuildSParamData(FloatComplex sData, S2PType fileType)
        {
            var real = sData.Real;
            var imag = sData.Imag;
            var sstring = "";
            switch (fileType)
            {
                case S2PType.LinMagPhase:
                    // 57.295776 is 180 divided by pi, which turns the radian angle from Atan2 into
                    // degrees. The magnitude here is in exponent form and is not padded, unlike
                    // the angle.
                    var mag = string.Format("{0,0:E6}", NMath.Sqrt(real * real + imag * imag));
                    var ascii = string.Format("{0,0:F7}", 57.295776f * NMath.Atan2(imag, real));
                    sstring = mag + Padsize(13, ascii);
                    break;
                case S2PType.LogMagPhase:
                    // Ten times log10 of the squared magnitude equals 20 log10 of the magnitude.
                    // For (0.1, 0) that gives 10 * log10(0.01) = -20 dB with angle 0, and for (0,
                    // 1) it gives 0 dB at 90 degrees.
                    var dB = string.Format("{0,0:F7}", 10f * NMath.Log10(real * real + imag * imag));
                    var dBang = string.Format("{0,0:F7}", 57.295776f * NMath.Atan2(imag, real));
                    sstring = Padsize(13, dB) + Padsize(13, dBang);
                    break;
                case S2PType.RealImaginary:
                    var re = string.Format("{0,0:F7}", real);
                    var im = string.Format("{0,0:F7}", imag);
                    sstring = Padsize(13, re) + Padsize(13, im);
                    break;
            }
            return sstring;
        }

        string Padsize(int pad, String unpad)
        {
            String padstr = unpad;
            int padsize = padstr.Length;
            // Prepends spaces until the length reaches pad and leaves longer strings unchanged. A
            // length-11 string with pad 13 passes the test at 11 and at 12, then stops at 13,
            // gaining two spaces.
            while (padsize++ < pad)
            {
                padstr = ' ' + padstr;
            }
            return padstr;
        }
        #endregion  // Private implementation methods
    }
}
