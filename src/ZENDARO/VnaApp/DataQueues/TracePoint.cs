/*
 * Holds one trace sample: four complex values, a1, a2, b1 and b2, plus a float pm. A sample is
 * created empty or from DSP CMPLX structs, and each struct's real and imag parts are copied into a
 * new FloatComplex.
 */
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.VnaApp.DataQueues
{
    public class TracePoint : ITracePoint
    {
        private FloatComplex _a1;
        private FloatComplex _a2;
        private FloatComplex _b1;
        private FloatComplex _b2;

        public TracePoint()
        {
        }

        public TracePoint(DspConst.CMPLX a1, DspConst.CMPLX a2, DspConst.CMPLX b1, DspConst.CMPLX b2, float pm)
        {
            this.a1 = new FloatComplex(a1.real, a1.imag);
            this.a2 = new FloatComplex(a2.real, a2.imag);
            this.b1 = new FloatComplex(b1.real, b1.imag);
            this.b2 = new FloatComplex(b2.real, b2.imag);
            this.pm = pm;
        }

        public FloatComplex a1
        {
            get { return _a1;}
            set { _a1 = value; }
        }

        public FloatComplex a2
        {
            get { return _a2; }
            set { _a2 = value; }
        }

        public FloatComplex b1
        {
            get { return _b1; }
            set { _b1 = value; }
        }

        public FloatComplex b2
        {
            get { return _b2; }
            set { _b2 = value; }
        }

        public float pm { get; set; }

        /// <summary>
        /// Ignores the instance it is called on and returns a new TracePoint holding src's five
        /// values, so any TracePoint can serve as the caller. A null src throws
        /// NullReferenceException.
        /// </summary>
        public ITracePoint Clone(ITracePoint src)
        {
            return new TracePoint()
                       {
                           a1 = src.a1,
                           a2 = src.a2,
                           b1 = src.b1,
                           b2 = src.b2,
                           pm = src.pm
                       };
        }
    }
}
