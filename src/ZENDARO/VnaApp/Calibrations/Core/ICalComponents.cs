/*
 * Declares the calibration model and buffer contracts. ICalStandardModel holds one standard's kit
 * parameters or characterized data and returns complex arrays for a frequency list.
 * IComponentBuffers routes the same operations by measurement type, and its reflect and
 * transmission variants add raw per-port lists. ICoeffTerms and its port, thru and isolation
 * specializations expose error-term lists, and IIRfCalCore adds point count, port, method and
 * error-model state plus buffer sizing to IRfCalCore.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Calibrations.Core;
using FloatComplex = ZENDARO.VnaApp.CMath.FloatComplex;
using SimpleComplex = ZENDARO.VnaApp.CMath.DoubleComplex;
using ZENDARO.VnaApp.RFCalibration;
using MTE=ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.Calibrations.Core {
    #region CalModels

    public interface ICalStandardModel {

        /// <summary>
        /// Characterized data arrives as a whole complex list, while scalar kit parameters are set
        /// and read one StdParam key at a time through DataIn and DataOut.
        /// </summary>
        void CharIn(List<SimpleComplex> dataSet);
        void DataIn(VnaEnum.StdParam key, double realData);
        double DataOut(VnaEnum.StdParam key);
        FloatComplex[] ModelOut(List<double> freqAdjusted);
        FloatComplex[] PhaseOut(List<double> freqAdjusted);
        bool IsComplexModel();
        bool CharacterizedData { get; }
    }
    #endregion

    /// <summary>
    /// Keyed by measurement type, so one buffer object serves several standards; Size is the only
    /// settable member.
    /// </summary>
    internal interface IComponentBuffers {
        void ClearDataIn(VnaEnum.CalMeasurementType calStandard);
        void CalDataIn(VnaEnum.CalMeasurementType calStandard);
        void CalKitDataIn(VnaEnum.CalMeasurementType calStandard, VnaEnum.StdParam calParam, double val);
        void CalKitDataIn(VnaEnum.CalMeasurementType calStandard, List<SimpleComplex> val);
       
        FloatComplex[] ModelOut(VnaEnum.CalMeasurementType calStandard, List<double> freqs);
        FloatComplex[] ModelS11Out(List<double> freqs);
        double DataOut(VnaEnum.CalMeasurementType calStandard, VnaEnum.StdParam calParam);
        bool IsModelCharaterized(VnaEnum.CalMeasurementType calStandard);
        bool IsComplexModel(VnaEnum.CalMeasurementType calStandard);
        int Size { get; set; }
    }

    /// <summary>
    /// Base for the term collections below: RFCoeffs is the read-write coefficient store, and
    /// ErrorTerms is read-only.
    /// </summary>
    internal interface ICoeffTerms {

        #region IProperties

        IRFCalCoefficientCollection RFCoeffs { get; set; }

        List<VnaEnum.ErrorTerms> ErrorTerms { get; }

        #endregion IProperties

    }

    /// <summary>
    /// Groups port, thru and isolation terms, while IOnePort below carries only port terms.
    /// </summary>
    internal interface IOnePathTwoPorts {

        IPortTerms PortTerms { get; }

        ThruTerms ThruTerms { get; }

        IsolationTerms IsolTerms { get; }

    }

    internal interface IIsolationTermsBuffers : ICoeffTerms {

        int PortCurrentNum { get; }

        int PartnerPortNum { get; }


        List<FloatComplex> EXyx { get; }

    }

    internal interface IOnePort {

        IPortTerms PortTerms { get; }

    }
    /// <summary>
    /// Terms for one PortNum as five complex lists behind getters only, so callers can change list
    /// contents but cannot swap the lists.
    /// </summary>
    internal interface IPortTerms : ICoeffTerms {

        int PortNum { get; }

        List<FloatComplex> EDx { get; }

        List<FloatComplex> EpxS { get; }

        List<FloatComplex> ETxx { get; }

        List<FloatComplex> Snnr { get; }

        List<FloatComplex> Snnc { get; }

    }
    /// <summary>
    /// Reflect buffers add the Lx, Ox and Sx lists and separate load, open and short model outputs
    /// over a given frequency list.
    /// </summary>
    internal interface IReflectComponentBuffers : IComponentBuffers {
        int PortNum { get; }
        List<FloatComplex> Lx { get; }
        List<FloatComplex> Ox { get; }
        List<FloatComplex> Sx { get; }

        FloatComplex[] ModelLoadOut(List<double> freqs);
        FloatComplex[] ModelOpenOut(List<double> freqs);
        FloatComplex[] ModelShortOut(List<double> freqs);
    }

    internal interface ITransmission {

        ThruTerms ThruTerms {
            get;
        }

    }
    internal interface IThruTermsBuffers : ICoeffTerms {

        int PortCurrentNum { get; }

        int PartnerPortNum { get; }


        List<FloatComplex> ETyx { get; }

        List<FloatComplex> EPyL { get; }

        List<FloatComplex> Syxr { get; }

        List<FloatComplex> Syxc { get; }

        List<FloatComplex> Sxxr { get; }

        List<FloatComplex> Sxxc { get; }

    }

    internal interface ITransComponentBuffers : IComponentBuffers {
        int PortCurrentNum { get; }
        int PartnerPortNum { get; }
        List<FloatComplex> Tyx { get; }
        double Length { get; }
    }

    /// <summary>
    /// Extends the public IRfCalCore with setup members: NPoints, CalPort, CalMethod and ErrorModel
    /// are settable, while LineType is read-only.
    /// </summary>
    internal interface IIRfCalCore : ZENDARO.VnaApp.Calibrations.Core.IRfCalCore {

        int NPoints { get; set; }

        MTE.PortNumberEnum CalPort {
            get;
            set;
        }
        void Init();
        /// <summary>
        /// Recall setup can start from current state or from a supplied coefficient collection, and
        /// UpdateCoeffBuffers offers the same two forms.
        /// </summary>
        void InitForRecall();
        void InitForRecall(IRFCalCoefficientCollection coeff);

        void UpdatePortBuffers(MTE.PortNumberEnum calPort, VnaEnum.CalMethod calMethod);
        void UpdateBufferSize(int size);
        /// <summary>
        /// Update Npoints to allocate storage for Ports
        /// </summary>
        void UpdateNPoints(int numOfPoints);
        void UpdateCoeffBuffers();
        void UpdateCoeffBuffers(IRFCalCoefficientCollection coeff);
        VnaEnum.CalMethod CalMethod {
            get;
            set;
        }

        VnaEnum.LineType LineType
        {
            get;
        }

        VnaEnum.CalType ErrorModel {
            get;
            set;
        }
    }
}
