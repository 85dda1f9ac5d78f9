using System;
using SonicControlPanelCE;

namespace TracePoint
{
    /// <summary>
    /// The normalized receiver waves of one measured point (incident a1/a2, reflected or
    /// transmitted b1/b2) and the power meter reading. The vector voltmeter reads the ratio of the
    /// two b receivers from it, as magnitude in dB and phase in degrees.
    /// </summary>
    public class TracePoint
    {
        /// <summary>
        /// Which receiver is divided by which: b2BYb1 is b2 / b1, b1BYb2 is b1 / b2.
        /// </summary>
        public enum RatioEnums
        {
            b2BYb1,
            b1BYb2
        }

        public TracePoint(CMPLX a1, CMPLX a2, CMPLX b1, CMPLX b2, float pm)
        {
            this.a1 = a1;
            this.a2 = a2;
            this.b1 = b1;
            this.b2 = b2;
            this.pm = pm;
        }

        public CMPLX a1 { get; set; }
        public CMPLX a2 { get; set; }
        public CMPLX b1 { get; set; }
        public CMPLX b2 { get; set; }
        public float pm { get; set; }

        /// <summary>
        /// 20 * log10 of the ratio's magnitude. A zero divisor gives infinity, a zero dividend
        /// negative infinity.
        /// </summary>
        public double RatioToDbm(RatioEnums ratio)
        {
            double real, imag;
            Ratio(ratio, out real, out imag);
            return 20.0 * Math.Log10(Math.Sqrt(real * real + imag * imag));
        }

        /// <summary>
        /// The ratio's phase in degrees, -180 to 180.
        /// </summary>
        public double RatioToPhase(RatioEnums ratio)
        {
            double real, imag;
            Ratio(ratio, out real, out imag);
            return Math.Atan2(imag, real) * 180.0 / Math.PI;
        }

        private void Ratio(RatioEnums ratio, out double real, out double imag)
        {
            CMPLX num = ratio == RatioEnums.b2BYb1 ? b2 : b1;
            CMPLX den = ratio == RatioEnums.b2BYb1 ? b1 : b2;
            double d = (double)den.real * den.real + (double)den.imag * den.imag;
            real = ((double)num.real * den.real + (double)num.imag * den.imag) / d;
            imag = ((double)num.imag * den.real - (double)num.real * den.imag) / d;
        }
    }
}
