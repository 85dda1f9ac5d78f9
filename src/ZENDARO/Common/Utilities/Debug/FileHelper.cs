/*
 * Writes vectors and frequency lists to text files under Constants.DebugDirectory, with one
 * WriteStandard overload per data shape. Each overload creates the directory if it is missing and
 * writes a file named after param with a .txt extension. The overloads that take a frequency list
 * write a tab-separated table with a header, deriving magnitude, phase, dB and degrees for each
 * complex point. The other overloads write raw values, one per line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.Common.Utilities.Debug
{
    public class FileHelper
    {

        public static void WriteStandard(string param, DoubleComplexVector data, List<double> dfreq)
        {
            string dir = Constants.DebugDirectory;

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            // Constructing StreamWriter from a path replaces any existing file of that name.
            using (StreamWriter sw = new StreamWriter(dir + "\\" + param + ".txt"))
            {
                sw.WriteLine("Index\tFreq\tReal\tImag\tNorm\tPhase\tLogMag\tAngle");
                // The row count follows dfreq, so data must have at least dfreq.Count points.
                for (int i = 0; i < dfreq.Count; i++)
                {
                    double norm = DoubleComplex.Norm(data[i]);
                    double arg = DoubleComplex.Arg(data[i]);
                    // LogMag is 20·log10(norm) in dB and Angle converts the phase from radians to
                    // degrees. For example, norm 0.1 gives -20 and phase π/2 gives 90. A norm of 0
                    // gives negative infinity.
                    sw.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}", i, dfreq[i], data[i].Real, data[i].Imag,
                                            norm, arg, 20 * Math.Log10(norm), arg * 180.0 / Math.PI);
                }
            }
        }
        public static void WriteStandard(string param, FloatComplexVector data, List<double> dfreq)
        {
            string dir = Constants.DebugDirectory;

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }


            using (StreamWriter sw = new StreamWriter(dir + "\\" + param + ".txt"))
            {
                sw.WriteLine("Index\tFreq\tReal\tImag\tNorm\tPhase\tLogMag\tAngle");
                for (int i = 0; i < dfreq.Count; i++)
                {
                    float norm = FloatComplex.Norm(data[i]);
                    float arg = FloatComplex.Arg(data[i]);
                    // Norm and phase are computed in float. The float product arg * 180f becomes
                    // double when it is divided by Math.PI.
                    sw.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}", i, dfreq[i], data[i].Real, data[i].Imag,
                                            norm, arg, 20 * Math.Log10((double)norm), arg * 180f / Math.PI);
                }
            }
        }

        public static void WriteStandard(string param, List<FloatComplex> data, List<double> dfreq)
        {
            string dir = Constants.DebugDirectory;

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }


            using (StreamWriter sw = new StreamWriter(dir + "\\" + param + ".txt"))
            {
                sw.WriteLine("Index\tFreq\tReal\tImag\tNorm\tPhase\tLogMag\tAngle");
                for (int i = 0; i < dfreq.Count; i++)
                {
                    // Each point is cast to DoubleComplex so norm and phase are computed in
                    // double, while Real and Imag are written as the original floats.
                    double norm = DoubleComplex.Norm((DoubleComplex)data[i]);
                    double arg = DoubleComplex.Arg((DoubleComplex)data[i]);
                    sw.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}", i, dfreq[i], data[i].Real, data[i].Imag,
                                            norm, arg, 20 * Math.Log10(norm), arg * 180.0 / Math.PI);
                }
            }
        }
        public static void WriteStandard(string param, List<float> real, List<float> imag, List<double> dfreq)
        {
            string dir = Constants.DebugDirectory;

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }


            using (StreamWriter sw = new StreamWriter(dir + "\\" + param + ".txt"))
            {
                sw.WriteLine("Index\tFreq\tReal\tImag\tNorm\tPhase\tLogMag\tAngle");
                for (int i = 0; i < dfreq.Count; i++)
                {
                    // real and imag are paired by index, so both lists need at least dfreq.Count
                    // entries.
                    FloatComplex val = new FloatComplex(real[i], imag[i]);
                    float norm = FloatComplex.Norm(val);
                    float arg = FloatComplex.Arg(val);
                    sw.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}", i, dfreq[i], val.Real, val.Imag,
                                            norm, arg, 20 * Math.Log10((double)norm), arg * 180f / Math.PI);
                }
            }

        }
        public static void WriteStandard(string param, DoubleVector data)
        {
            string dir = Constants.DebugDirectory;

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            // Unlike the tabular overloads, no separator is inserted here, so param is appended
            // directly to the directory text.
            using (StreamWriter sw = new StreamWriter(dir + param + ".txt"))
            {
                for (int i = 0; i < data.Length; i++)
                {
                    // WriteLine adds its own line end after the \n, so each value is followed by
                    // an empty line.
                    sw.WriteLine("{0}\n", data[i]);
                }
            }
        }

        public static void WriteStandard(string param, FloatComplexVector data)
        {
            string dir = Constants.DebugDirectory;

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            using (StreamWriter sw = new StreamWriter(dir + param + ".txt"))
            {
                for (int i = 0; i < data.Length; i++)
                {
                    sw.WriteLine("{0}\t{1}\n", data[i].Real, data[i].Imag);
                }
            }
        }

        public static void WriteStandard(string param, List<FloatComplex> data)
        {
            string dir = Constants.DebugDirectory;

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }


            using (StreamWriter sw = new StreamWriter(dir + param + ".txt"))
            {
                for (int i = 0; i < data.Count; i++)
                {
                    sw.WriteLine("{0}\t{1}\n", data[i].Real, data[i].Imag);
                }
            }
        }

        /// <summary>
        /// Each line holds a position and its value from the list.
        /// </summary>
        public static void WriteStandard(string param, List<double> freqIndexes)
        {
            string dir = Constants.DebugDirectory;

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            using (StreamWriter sw = new StreamWriter(dir + param + ".txt"))
            {
                for (int i = 0; i < freqIndexes.Count; i++)
                {
                    sw.WriteLine("{0}\t{1}\n", i, freqIndexes[i]);
                }
            }
        }
    }
}
