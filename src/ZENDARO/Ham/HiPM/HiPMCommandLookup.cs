/*
 * Maps HiPMCommand values to the ASCII command strings the HiPM sensors accept, and builds the two
 * wire forms from them as extension methods, used as in HiPMCommand.Status.QueryForm(). QueryForm
 * first checks the key against a fixed list of queriable commands, then appends a question mark, a
 * space and the line-feed/null terminator. InstructionForm accepts any mapped key and appends
 * optional parameters and the same terminator. Both go through LookupCommand, which throws for a
 * key it has no string for. The static list is filled once in the static constructor and only read
 * afterwards.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Ham.HiPM
{
    /// <summary>
    /// Command lookup class.  Keeps all the commands in a 
    /// single class
    /// </summary>
    internal static class HiPMCommandLookup 
    {
        /// <summary>
        /// Keys allowed to take the query form; a key missing here makes QueryForm return an empty
        /// string even when LookupCommand knows its text.
        /// </summary>
        private static readonly List<HiPMCommand> QueriableCommands;
        /// <summary>
        /// Terminator appended to every built command: a line feed followed by a null character,
        /// matching the HamComm parameter docs that require commands to end with a null character.
        /// </summary>
        private const string LineFeed = "\n\0";

        /// <summary>
        /// Runs once before the first use of the class; every key listed here has a case in
        /// LookupCommand, so QueryForm never throws for a listed key.
        /// </summary>
        static HiPMCommandLookup()
        {
            var queriable = new List<HiPMCommand>();
            queriable.Add(HiPMCommand.Identity);
            queriable.Add(HiPMCommand.Power);
            queriable.Add(HiPMCommand.PowerPSN50);
            queriable.Add(HiPMCommand.Frequency);
            queriable.Add(HiPMCommand.FrequencyPSN50);
            queriable.Add(HiPMCommand.Temperature);
            queriable.Add(HiPMCommand.Status);
            queriable.Add(HiPMCommand.ForwardMode);
            queriable.Add(HiPMCommand.ReverseMode);
            queriable.Add(HiPMCommand.DutyCycle);
            queriable.Add(HiPMCommand.VideoBandwidth);
            queriable.Add(HiPMCommand.CCDFThreshold);
            queriable.Add(HiPMCommand.ModulationType);
            queriable.Add(HiPMCommand.ChannelAperture);
            queriable.Add(HiPMCommand.AverageCount);
            queriable.Add(HiPMCommand.AverageResolution);
            queriable.Add(HiPMCommand.DetectorRange);
            queriable.Add(HiPMCommand.AutoAverage);
            queriable.Add(HiPMCommand.NewPower);

            QueriableCommands = queriable;
        }

        /// <summary>
        /// Generates a query command string represented by the HiPMCommand enum.
        /// All queries should end with a question mark "?" line separator and null char "\0"
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string QueryForm(this HiPMCommand key)
        {
            string value;
            // Membership is checked before lookup, so HiPMCommand.Zero.QueryForm() returns an
            // empty string instead of text built from ZERO; passing that empty string to
            // HamComm.WriteQueryReadData makes WriteAndRead throw ArgumentNullException.
            if (!QueriableCommands.Contains(key))
            {
                return string.Empty;
            }
            value = LookupCommand(key);
            if (!string.IsNullOrEmpty(value))
            {
                // Example: HiPMCommand.Power gives PWR?, then a space, then the terminator, so
                // every query carries a space between the question mark and the line feed.
                value = string.Format("{0}? {1}", value, LineFeed);
            }
            return value;
        }

        /// <summary>
        /// Builds a set or action command for any key LookupCommand maps, without the queriable
        /// check; a key with no mapping throws ArgumentOutOfRangeException from LookupCommand.
        /// </summary>
        public static string InstructionForm(this HiPMCommand key, string parameters)
        {
            string value;
            value = LookupCommand(key);
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Null or empty parameters give the bare command plus terminator, e.g. Start gives
            // START followed by line feed and null; otherwise one space separates command and
            // parameters, e.g. Frequency with 2.4 gives FREQ 2.4 plus terminator.
            value = string.IsNullOrEmpty(parameters)
                ? string.Format("{0}{1}", value, LineFeed)
                : string.Format("{0} {1}{2}", value, parameters, LineFeed);
            return value;
        }


        /// <summary>
        /// LookupCommand is a way to map a enumeration to the actual command string value used by PSN/ANP/ANPA sensor
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static string LookupCommand(HiPMCommand key)
        {
            // Each mapped key returns a non-empty string; any key without a case falls to the
            // default and throws, so a new HiPMCommand value needs a case here before either form
            // can use it.
            switch (key)
            {
                case HiPMCommand.TriggerImmediate:
                    return "TRGIMM";
                case HiPMCommand.Power: //ANP
                    return "PWR";
                case HiPMCommand.Frequency://ANP
                    return "FREQ";
                case HiPMCommand.ChannelAperture://ANP
                    return "CHAPERT";
                case HiPMCommand.DetectorRange://ANP
                    return "SETRNG";
                case HiPMCommand.Identity://PSN
                    return "IDN";
                case HiPMCommand.Reset://PSN
                    return "RST";
                case HiPMCommand.CalDate://PSN
                    return "CALDATE";
                case HiPMCommand.PowerPSN50:
                    return "POW";
                case HiPMCommand.NewPower:
                    return "NPWR";
                case HiPMCommand.AllMeasurements:
                    return "PWRALL";
                case HiPMCommand.FrequencyPSN50:
                    return "CFFREQ";
                case HiPMCommand.Temperature:
                    return "TMP";
                case HiPMCommand.Status:
                    return "STATUS";
                case HiPMCommand.ForwardMode:
                    return "FORWARD";
                case HiPMCommand.ReverseMode:
                    return "REVERSE";
                case HiPMCommand.DutyCycle:
                    return "CWDUTY";
                case HiPMCommand.VideoBandwidth:
                    return "VIDEOBW";
                case HiPMCommand.CCDFThreshold:
                    return "CCDFTHRESH";
                case HiPMCommand.ModulationType:
                    return "MODTYPE";
                case HiPMCommand.Zero:
                    return "ZERO";
                case HiPMCommand.Start:
                    return "START";
                case HiPMCommand.Stop:
                    return "STOP";
                case HiPMCommand.HighApertureTime:
                    return "HAT";
                case HiPMCommand.LowApertureTime:
                    return "LAT";
                case HiPMCommand.AverageCount:
                    return "AVGCNT";
                case HiPMCommand.AverageReset :
                    return "AVGRST";
                case HiPMCommand.AverageResolution :
                    return "AUTOAVGRES";
                case HiPMCommand.AutoAverage :
                    return "AUTOAVG";
                default:
                    throw new ArgumentOutOfRangeException("key", "Unrecognized command");
            }
        }
    }
}
