/*
 * Keeps the per-point isolation term for one ordered port pair. The constructor picks the partner
 * transmission measurement: S21 for port 1 to 2, S12 for port 2 to 1. Size sets the length of the
 * stored list, and CalDataIn copies the measurement into it only for an Isol step. The kit-data
 * members do nothing, and the model and length members throw, because isolation comes straight
 * from measurement rather than from a standard model.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Extensions;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    internal class IsolationBuffers : ITransComponentBuffers
    {
        private List<FloatComplex> _isolData;
        /// <summary>
        /// Measurement buffer picked in the constructor. For any pairing other than 1→2 or 2→1 it
        /// stays null and both port numbers stay 0.
        /// </summary>
        private List<FloatComplex> Syxr;
        private int _size;

        internal IsolationBuffers(PortNumberEnum calPort, PortNumberEnum partnerPort, ISParamDataCollection sParam)
        {
            _isolData = new List<FloatComplex>();

            if (calPort == PortNumberEnum.Port1 && partnerPort == PortNumberEnum.Port2)
            {
                PortCurrentNum = 1;
                PartnerPortNum = 2;
                Syxr = sParam[ResponseEnum.S21][SparamBufferEnum.Measurement].DataBuffer;
            }
            else if (calPort == PortNumberEnum.Port2 && partnerPort == PortNumberEnum.Port1)
            {
                PortCurrentNum = 2;
                PartnerPortNum = 1;
                Syxr = sParam[ResponseEnum.S12][SparamBufferEnum.Measurement].DataBuffer;
            }
        }

        public int PortCurrentNum { get; set; }

        public int PartnerPortNum { get; set; }

        public List<FloatComplex> Tyx { get { return _isolData; } }

        public int Size
        {
            get { return _size; }
            set
            {
                _size = value;
                // Resizes the backing list together with the field, passing default(FloatComplex)
                // (zero) as the fill value, so Tyx tracks Size.
                _isolData.Resize(_size, default(FloatComplex));
            }
        }

        public void ClearDataIn(CalMeasurementType calStandard)
        {
            // Clear calls made for other standards are ignored. The loop zeroes the existing
            // entries but keeps the list length.
            if (calStandard != CalMeasurementType.Isol) return;
            for (int i = 0; i < _isolData.Count; i++)
            {
                _isolData[i] = default(FloatComplex);
            }
        }

        public void CalDataIn(CalMeasurementType calStandard)
        {
            // Only an Isol step refreshes the stored term; every other step leaves Tyx as it was.
            if (calStandard != CalMeasurementType.Isol) return;

            Syxr.CopyTo(_isolData);

        }

        /// <summary>
        /// Kit data is not used for isolation, so both overloads are intentionally empty.
        /// </summary>
        public void CalKitDataIn(CalMeasurementType calStandard, StdParam calParam, double val)
        {
        }

        public void CalKitDataIn(CalMeasurementType calStandard, List<DoubleComplex> val)
        {
        }

        public FloatComplex[] ModelOut(CalMeasurementType calStandard, List<double> freqs)
        {
            // Isolation has no standard model, so every model query throws ArgumentException
            // carrying the requested standard.
            throw new ArgumentException("Cal Model Not Valid for Isol -" + calStandard);
        }

        public FloatComplex[] ModelS11Out(List<double> freqs)
        {
            throw new NotSupportedException();
        }

        public double DataOut(CalMeasurementType calStandard, StdParam calParam)
        {
            throw new ArgumentException("Cal Model Not Valid for Isol -" + calStandard);
        }

        public bool IsModelCharaterized(CalMeasurementType calStandard)
        {
            throw new ArgumentException("Cal Model Not Valid for Isol -" + calStandard);
        }

        public bool IsComplexModel(CalMeasurementType calStandard)
        {
            throw new ArgumentException("Cal Model Not Valid for Isol -" + calStandard);
        }

        public double Length { get { throw new NotSupportedException(); } }
    }
}
