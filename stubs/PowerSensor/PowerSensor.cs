// Stand-in for a USB power sensor, the device the high-accuracy power meter reads through its
// virtual serial port. It reads the sensor's commands, one a line, on standard input and writes
// each reply line on standard output, so that socat can put it behind a pseudo-terminal:
//   socat pty,link=/tmp/psensor,raw,echo=0 EXEC:"mono PowerSensor.exe MA24106A -20"
// Arguments: the model it names in its identity (MA24106A unless given), the power applied to
// it in dBm (-20 unless given) and its serial number. It answers the commands the power meter
// sends: START, STOP, HAT/LAT (accurate/fast aperture), IDN?, FREQ <GHz>/FREQ?, PWR?/NPWR? (the
// applied power, in dBm), ZERO, AVGCNT, AVGRST, AUTOAVG, AUTOAVGRES, TMP?, CALDATE, STATUS? and
// RST; what is set reads back, and RST sets it to its defaults. A command ends with "OK", an
// unknown one with "BAD CMD".
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace PowerSensor
{
    internal static class Program
    {
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        private static string _model = "MA24106A";
        private static double _appliedDbm = -20;
        private static string _serial = "100001";

        private static double _frequencyGHz;
        private static int _averageCount;
        private static int _autoAverage;
        private static int _autoAverageResolution;

        private static void Reset()
        {
            _frequencyGHz = 0.05;
            _averageCount = 1;
            _autoAverage = 0;
            _autoAverageResolution = 2;
        }

        private static int Main(string[] args)
        {
            if (args.Length > 0) _model = args[0];
            if (args.Length > 1) _appliedDbm = double.Parse(args[1], Invariant);
            if (args.Length > 2) _serial = args[2];
            Reset();

            Stream input = Console.OpenStandardInput();
            Stream output = Console.OpenStandardOutput();
            var line = new StringBuilder();
            int b;
            while ((b = input.ReadByte()) >= 0)
            {
                if (b != '\n')
                {
                    line.Append((char)b);
                    continue;
                }
                string command = line.ToString().Trim('\0', '\r', ' ');
                line.Length = 0;
                if (command.Length == 0) continue;
                byte[] reply = Encoding.ASCII.GetBytes(Answer(command) + "\r\n");
                output.Write(reply, 0, reply.Length);
                output.Flush();
            }
            return 0;
        }

        private static string Answer(string command)
        {
            int space = command.IndexOf(' ');
            string name = (space < 0 ? command : command.Substring(0, space)).ToUpperInvariant();
            string value = space < 0 ? string.Empty : command.Substring(space + 1).Trim();
            try
            {
                switch (name)
                {
                    case "IDN?": return string.Join(",", "RENDALOR", _model, _serial, "1", "1.00");
                    case "PWR?":
                    case "NPWR?": return _appliedDbm.ToString("0.00", Invariant);
                    case "FREQ?": return _frequencyGHz.ToString("0.######", Invariant);
                    case "AVGCNT?": return _averageCount.ToString(Invariant);
                    case "AUTOAVG?": return _autoAverage.ToString(Invariant);
                    case "AUTOAVGRES?": return _autoAverageResolution.ToString(Invariant);
                    case "TMP?": return "25.0";
                    case "STATUS?": return "0";
                    case "CALDATE": return "2024-01-15";
                    case "FREQ": _frequencyGHz = double.Parse(value, Invariant); break;
                    case "AVGCNT": _averageCount = int.Parse(value, Invariant); break;
                    case "AUTOAVG": _autoAverage = int.Parse(value, Invariant); break;
                    case "AUTOAVGRES": _autoAverageResolution = int.Parse(value, Invariant); break;
                    case "RST": Reset(); break;
                    case "HAT":
                    case "LAT":
                    case "START":
                    case "STOP":
                    case "ZERO":
                    case "AVGRST": break;
                    default: return "BAD CMD";
                }
            }
            catch (FormatException)
            {
                return "ERR";
            }
            return "OK";
        }
    }
}
