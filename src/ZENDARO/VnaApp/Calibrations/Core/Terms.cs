/*
 * Bundles, for one calibration standard, the measured S-parameter buffers and the keys of the
 * error terms a calibration step solves for. Each constructor uses the port or port pair to choose
 * which response to pull from the collection, as separate real and imaginary buffers. It records
 * the matching error-term keys in ErrorTerms in a fixed order. The coefficient getters look those
 * keys up in RFCoeffs on every read, so RFCoeffs must be assigned before EDx, EpxS, ETxx, EPyL,
 * ETyx or EXyx is used.
 */
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.RFCalibration;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    /// <summary>
    /// Reflection terms for one port, keyed ED1/EP1S/ET11 with S11 for port 1 or ED2/EP2S/ET22 with
    /// S22 for port 2.
    /// </summary>
    internal class PortTerms : IPortTerms, ICoeffTerms
    {
        /// <summary>
        /// Keys into RFCoeffs chosen by the constructor; the getters resolve them on each access,
        /// so assigning a different RFCoeffs changes what they return.
        /// </summary>
        private VnaEnum.ErrorTerms EDxTerm;
        private VnaEnum.ErrorTerms EPxSTerm;
        private VnaEnum.ErrorTerms ETxxTerm;

        internal PortTerms(PortNumberEnum calPort, ISParamDataCollection sParam)
        {
            // Capacity 3 matches the three keys added at the end. For a calPort other than Port1
            // or Port2 neither branch runs: the buffers stay null, PortNum stays 0 and the term
            // fields keep their enum default before being added.
            ErrorTerms = new List<VnaEnum.ErrorTerms>(3);
            if (calPort == PortNumberEnum.Port1)
            {
                PortNum = 1;
                // Real and imaginary parts come from separate buffer entries of the same response.
                Snnr = sParam[VnaEnum.ResponseEnum.S11][VnaEnum.SparamBufferEnum.Real].DataBuffer;
                Snnc = sParam[VnaEnum.ResponseEnum.S11][VnaEnum.SparamBufferEnum.Imaginary].DataBuffer;
                EDxTerm = VnaEnum.ErrorTerms.ED1;
                EPxSTerm = VnaEnum.ErrorTerms.EP1S;
                ETxxTerm = VnaEnum.ErrorTerms.ET11;
            }
            else if (calPort == PortNumberEnum.Port2)
            {
                PortNum = 2;
                Snnr = sParam[VnaEnum.ResponseEnum.S22][VnaEnum.SparamBufferEnum.Real].DataBuffer;
                Snnc = sParam[VnaEnum.ResponseEnum.S22][VnaEnum.SparamBufferEnum.Imaginary].DataBuffer;
                EDxTerm = VnaEnum.ErrorTerms.ED2;
                EPxSTerm = VnaEnum.ErrorTerms.EP2S;
                ETxxTerm = VnaEnum.ErrorTerms.ET22;
            }
            // Keys are added as ED, EP-S, ET for either port, so positions within ErrorTerms mean
            // the same thing for port 1 and port 2.
            ErrorTerms.Add(EDxTerm);
            ErrorTerms.Add(EPxSTerm);
            ErrorTerms.Add(ETxxTerm);
        }

        public int PortNum { get; private set; }
        /// <summary>
        /// Reading any of these getters while RFCoeffs is still null dereferences null.
        /// </summary>
        public List<FloatComplex> EDx 
        { 
            get { return RFCoeffs[EDxTerm].DataValue; } 
        }

        public List<FloatComplex> EpxS 
        {
            get { return RFCoeffs[EPxSTerm].DataValue; }
        }

        public List<FloatComplex> ETxx 
        {
            get { return RFCoeffs[ETxxTerm].DataValue; }
        }

        public List<FloatComplex> Snnr { get; private set; }
        public List<FloatComplex> Snnc { get; private set; }

        public IRFCalCoefficientCollection RFCoeffs { get; set; }
        public List<VnaEnum.ErrorTerms> ErrorTerms { get; set; }
    }

    /// <summary>
    /// Thru terms for a port pair: for Port1→Port2 the keys are EP2L and ET21 with S11 and S21
    /// buffers; for Port2→Port1 they are EP1L and ET12 with S22 and S12.
    /// </summary>
    internal class ThruTerms : IThruTermsBuffers, ICoeffTerms
    {
        private VnaEnum.ErrorTerms EPyLTerm;
        private VnaEnum.ErrorTerms ETyxTerm;

        internal ThruTerms(PortNumberEnum calPort, PortNumberEnum partnerPort, ISParamDataCollection sParam, bool isScalar)
        {
            ErrorTerms = new List<VnaEnum.ErrorTerms>(2);
            if (calPort == PortNumberEnum.Port1 && partnerPort == PortNumberEnum.Port2)
            {
                PortCurrentNum = 1;
                PartnerPortNum = 2;
                Sxxr = sParam[VnaEnum.ResponseEnum.S11][VnaEnum.SparamBufferEnum.Real].DataBuffer;
                Sxxc = sParam[VnaEnum.ResponseEnum.S11][VnaEnum.SparamBufferEnum.Imaginary].DataBuffer; 
                // With isScalar set, the transmission buffers come from the ScalarS21 response
                // instead of S21.
                if (isScalar)
                {
                    Syxr = sParam[VnaEnum.ResponseEnum.ScalarS21][VnaEnum.SparamBufferEnum.Real].DataBuffer;
                    Syxc = sParam[VnaEnum.ResponseEnum.ScalarS21][VnaEnum.SparamBufferEnum.Imaginary].DataBuffer;
                }
                else
                {
                    Syxr = sParam[VnaEnum.ResponseEnum.S21][VnaEnum.SparamBufferEnum.Real].DataBuffer;
                    Syxc = sParam[VnaEnum.ResponseEnum.S21][VnaEnum.SparamBufferEnum.Imaginary].DataBuffer;
                }
                EPyLTerm = VnaEnum.ErrorTerms.EP2L;
                ETyxTerm = VnaEnum.ErrorTerms.ET21;
            }
            else if (calPort == PortNumberEnum.Port2 && partnerPort == PortNumberEnum.Port1)
            {
                PortCurrentNum = 2;
                PartnerPortNum = 1;
                Sxxr = sParam[VnaEnum.ResponseEnum.S22][VnaEnum.SparamBufferEnum.Real].DataBuffer;
                Sxxc = sParam[VnaEnum.ResponseEnum.S22][VnaEnum.SparamBufferEnum.Imaginary].DataBuffer; 
                Syxr = sParam[VnaEnum.ResponseEnum.S12][VnaEnum.SparamBufferEnum.Real].DataBuffer;
                Syxc = sParam[VnaEnum.ResponseEnum.S12][VnaEnum.SparamBufferEnum.Imaginary].DataBuffer;
                EPyLTerm = VnaEnum.ErrorTerms.EP1L;
                ETyxTerm = VnaEnum.ErrorTerms.ET12;
            }
            // Order is EPyL then ETyx; a pair matching neither branch leaves all four buffers null
            // and adds the enum default twice.
            ErrorTerms.Add(EPyLTerm);
            ErrorTerms.Add(ETyxTerm);
        }

        public int PortCurrentNum { get; set; }
        public int PartnerPortNum { get; set; }
        public List<FloatComplex> EPyL 
        {
            get { return RFCoeffs[EPyLTerm].DataValue; }
        }

        public List<FloatComplex> ETyx 
        {
            get { return RFCoeffs[ETyxTerm].DataValue; }
        }

        public List<FloatComplex> Sxxr { get; private set; }
        public List<FloatComplex> Sxxc { get; private set; }
        public List<FloatComplex> Syxr { get; private set; }
        public List<FloatComplex> Syxc { get; private set; }
        public IRFCalCoefficientCollection RFCoeffs { get; set; }
        public List<VnaEnum.ErrorTerms> ErrorTerms { get; set; }
    }

    /// <summary>
    /// Isolation term for a port pair: EX21 from S21 for Port1→Port2, EX12 from S12 for
    /// Port2→Port1, with no reflection buffers.
    /// </summary>
    internal class IsolationTerms : IIsolationTermsBuffers, ICoeffTerms
    {
        private VnaEnum.ErrorTerms EXyxTerm;
        internal IsolationTerms(PortNumberEnum calPort, PortNumberEnum partnerPort, ISParamDataCollection sParam)
        {
            ErrorTerms = new List<VnaEnum.ErrorTerms>(1);
            if (calPort == PortNumberEnum.Port1 && partnerPort == PortNumberEnum.Port2)
            {
                Syxr = sParam[VnaEnum.ResponseEnum.S21][VnaEnum.SparamBufferEnum.Real].DataBuffer;
                Syxc = sParam[VnaEnum.ResponseEnum.S21][VnaEnum.SparamBufferEnum.Imaginary].DataBuffer;
                EXyxTerm = VnaEnum.ErrorTerms.EX21;
            }
            else if (calPort == PortNumberEnum.Port2 && partnerPort == PortNumberEnum.Port1)
            {
                Syxr = sParam[VnaEnum.ResponseEnum.S12][VnaEnum.SparamBufferEnum.Real].DataBuffer;
                Syxc = sParam[VnaEnum.ResponseEnum.S12][VnaEnum.SparamBufferEnum.Imaginary].DataBuffer;
                EXyxTerm = VnaEnum.ErrorTerms.EX12;
            }
            // Exactly one key is added; an unmatched pair adds the enum default and leaves Syxr
            // and Syxc null.
            ErrorTerms.Add(EXyxTerm);
        }

        public int PortCurrentNum { get; set; }
        public int PartnerPortNum { get; set; }
        public List<FloatComplex> EXyx 
        {
            get { return RFCoeffs[EXyxTerm].DataValue; }
        }

        public List<FloatComplex> Syxr { get; private set; }
        public List<FloatComplex> Syxc { get; private set; }
        public IRFCalCoefficientCollection RFCoeffs { get; set; }
        public List<VnaEnum.ErrorTerms> ErrorTerms { get; set; }
    }
}
