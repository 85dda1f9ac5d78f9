using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using TerminatorType = ZENDARO.Common.Terminator.TerminatorType;
using TerminatorPrefix = ZENDARO.Common.Terminator.TerminatorPrefix;

namespace ZENDARO.Common.Utilities
{
    /// <summary>
    /// The ZENDARO static class is for unit conversion. The class can convert from historical data to display value, from any value to the display value and from display value to any value
    /// </summary>
    public static class UnitConversion
    {
        /// <summary>
        /// Factor to convert feet to metres
        /// </summary>
        public static float FtToMeterConversionFactor = 0.3048f;
        /// <summary>
        /// Factor to convert dB loss to dB
        /// </summary>
        public static float DBLossTodBConversionFactor = -1f;
        /// <summary>
        /// Factor to convert dB gain to dB
        /// </summary>
        public static float DBGainTodBConversionFactor = 1f;

        private static double[] _terminatorResolution;

        #region Family method
        #region Property
        /// <summary>
        /// The array for the terminator resolution of the instrument
        /// </summary>
        public static double[] TerminatorResolution
        {
            get { return _terminatorResolution; }
            set { _terminatorResolution = value; }
        }

        #endregion
        #endregion

        #region Public method
        #region Method
        #region Instance
        /// <summary>
        /// Convert a value with MKS unit to the appropriate value in the given usable prefix set
        /// </summary>
        /// <param name="val">The value to convert</param>
        /// <param name="usablePrefixes">The prefix set the value to be converted to</param>
        /// <param name="prefix">The prefix used in the conversion</param>
        /// <returns>The equavalent value in the new unit</returns>
        public static double ConvertToCurrentUnit(double val, List<TerminatorPrefix> usablePrefixes, out TerminatorPrefix prefix)
        {
            double absVal = Math.Abs(val);
            // Starts from the last prefix in the list, which is kept when no prefix factor is at
            // or below the absolute value.
            prefix = usablePrefixes[usablePrefixes.Count - 1];
            double prefixFactor = Terminator.TerminatorPrefixValue[(int)prefix];

            // Takes the first prefix in list order whose factor does not exceed the absolute
            // value, so the lists are expected to run from the largest factor to the smallest.
            foreach (TerminatorPrefix p in from p in usablePrefixes
                                           where absVal >= Terminator.TerminatorPrefixValue[(int)p]
                                           select p)
            {
                prefix = p;
                prefixFactor = Terminator.TerminatorPrefixValue[(int)p];
                break;
            }
            
            // Zero matches no positive factor, so the prefix is forced to Base here; the division
            // below still uses the factor of the last prefix, which still yields zero.
            if (val == 0) prefix = TerminatorPrefix.Base;
            return val / prefixFactor;
        }
        /// <summary>
        /// Convert a given value of given terminator and terminator prefix to another appropriate display value and prefix
        /// </summary>
        /// <param name="value">The value to convert</param>
        /// <param name="type">The terminate type of the value to convert</param>
        /// <param name="prefix">The prefix of the value to convert</param>
        /// <returns>The value in the unit of the chosen prefix</returns>
        public static double ConvertToCurrentUnit(double value, TerminatorType type, out TerminatorPrefix prefix)
        {
            List<TerminatorPrefix> prefixes;

            // Each type has its own prefix list; types not named here can only use Base, so their
            // values are divided by the Base factor.
            switch (type)
            {
                case TerminatorType.Hertz:
                    prefixes = Terminator.HertzPrefix;
                    break;
                case TerminatorType.Metre:
                    prefixes = Terminator.MeterPrefix;
                    break;
                case TerminatorType.Degree:
                    prefixes = Terminator.DegreePrefix;
                    break;
                case TerminatorType.Ohm:
                    prefixes = Terminator.OhmPrefix;
                    break;
                case TerminatorType.Second:
                case TerminatorType.Watt:
                case TerminatorType.Volt:
                case TerminatorType.Sample:
                case TerminatorType.Percent:
                case TerminatorType.InverseMetre:
                    prefixes = Terminator.CommonPrefix;
                    break;
                default:
                    // Foot, dB and any other type not listed fall here and are never scaled to
                    // another prefix.
                    prefixes = new List<TerminatorPrefix>(1) { TerminatorPrefix.Base };
                    break;
            }

            return ConvertToCurrentUnit(value, prefixes, out prefix);  
        }
        /// <summary>
        /// Convert a value of the given terminator prefix to MKS value.
        /// </summary>
        /// <param name="value">The value for conversion</param>
        /// <param name="prefix">The prefix of the value given</param>
        /// <returns>equavalent value in MKS</returns>
        private static double ConvertToMKSUnit(double value, TerminatorPrefix prefix)
        {
            // The last entry of the prefix value table is not applied; a prefix at or past it
            // returns the value unchanged.
            if ((int)prefix < Terminator.TerminatorPrefixValue.Length - 1)
                return value * Terminator.TerminatorPrefixValue[(int)prefix];
            else
                return value;
        }
        /// <summary>
        /// Convert a value of given terminator and terminator prefix to MKS value.
        /// </summary>
        /// <param name="value">The value for conversion</param>
        /// <param name="type">The terminator type of the value given</param>
        /// <param name="prefix">The prefix of the value given</param>
        /// <returns>equavalent value in MKS</returns>
        public static double ConvertToMKSUnit(double value, TerminatorType type, TerminatorPrefix prefix)
        {
            // The type is not used; only the prefix decides the scale factor.
            return ConvertToMKSUnit(value, prefix);
        }
        /// <summary>
        /// Convert a given value of given terminator and terminator prefix to another appropriate display value and prefix
        /// </summary>
        /// <param name="value">The value to convert</param>
        /// <param name="type">The terminate type of the value to convert</param>
        /// <param name="prefix">The prefix of the value to convert</param>
        /// <returns>The value in the unit of the chosen prefix</returns>
        public static float ConvertToCurrentUnit(float value, TerminatorType type, out TerminatorPrefix prefix)
        {
            return (float)ConvertToCurrentUnit((double)value, type, out prefix); 
        }
        /// <summary>
        /// Convert a given value of given terminator and terminator prefix to another appropriate display value and prefix
        /// </summary>
        /// <param name="value">The value to convert</param>
        /// <param name="type">The terminate type of the value to convert</param>
        /// <param name="prefix">The prefix of the value to convert</param>
        /// <returns>The value in the unit of the chosen prefix</returns>
        public static decimal ConvertToCurrentUnit(decimal value, TerminatorType type, out TerminatorPrefix prefix)
        {
            // Decimal goes through double, so digits beyond double precision are lost.
            return (decimal)(double)ConvertToCurrentUnit((double)(double)value, type, out prefix);
        }
        /// <summary>
        /// Sets the terminator resolution (applicable for the given instrument).
        /// </summary>
        /// <param name="instrumentName">Name of the instrument.</param>
        public static void SetTerminatorResolution(string instrumentName)
        {
            // Any instrument name other than "KittyHawk" gets the Sonic resolution table. This
            // must run before any decimals lookup, or TerminatorResolution is null.
            TerminatorResolution = instrumentName == "KittyHawk" ? Terminator.KHTerminatorResolution : Terminator.SonicTerminatorResolution;
        }
        /// <summary>
        /// Get decimal length per Terminator and resolution
        /// </summary>
        /// <param name="tmType">the type of the value shown</param>
        /// <param name="prefix">the current prefix in use</param>
        /// <returns>the total digits number of the value after the point</returns>
        public static int GetDecimalsPerTerminatorType(TerminatorType tmType, TerminatorPrefix prefix)
        {
            double decimalsNum;
            // Metre, Foot and InverseMetre keep the same decimals whatever prefix is shown.
            if (tmType == TerminatorType.Metre || tmType == TerminatorType.Foot || tmType == TerminatorType.InverseMetre)
            {
                decimalsNum = GetFixedDecimalsPerTerminatorType(tmType);
            }
            else
            {
                // Decimals come from the prefix factor over the resolution; for example a factor
                // of 1000 with a resolution of 1 gives log10(1000) = 3 places.
                decimalsNum = Math.Log10(Terminator.TerminatorPrefixValue[(int)prefix] / TerminatorResolution[(int)tmType]);
            }
            // Results below 1, including negative ones, become 0, and fractions are truncated, so
            // 2.9 gives 2 places.
            return decimalsNum < 1 ? 0 : (int)decimalsNum;
        }
        /// <summary>
        /// Get decimals with fixed factor of Terminators, decimals not change if prefix change
        /// </summary>
        /// <param name="tmType">The type of the Terminator</param>
        /// <returns>decimals with fixed factor</returns>
        public static int GetFixedDecimalsPerTerminatorType(TerminatorType tmType)
        {
            // Same rule with a fixed factor of 1: a resolution of 0.01 gives 2 places.
            double decimalsNum = Math.Log10(1 / TerminatorResolution[(int)tmType]);
            return decimalsNum < 1 ? 0 : (int)decimalsNum;
        }
        /// <summary>
        /// replace the numerical value with the input char.
        /// </summary>
        /// <param name="replaceChar">the character to replace the numerical value with</param>
        /// <param name="inputText">the text we gonna change</param>
        /// <returns>the changed text</returns>
        public static string NumericBlanking(char replaceChar, string inputText)
        {
            // Only the ASCII digits 0 to 9 are replaced; signs, points and separators stay, so the
            // text keeps its length.
            for (char i = '0'; i <= '9'; i++)
            {
                inputText = inputText.Replace(i, replaceChar);
            }
            return inputText;
        }
        #endregion

        #region Extension number change string
        /// <summary>
        /// Convert a double to the string which have the given deicimal places
        /// </summary>
        /// <param name="val">the double value to be converted</param>
        /// <param name="deicimalPlaces">the deicimal places of the result</param>
        /// <returns>the fully converted string without the unit</returns>
        private static string ToString(this double val, int deicimalPlaces)
        {
            string retVal = val.ToString();
            // A fresh NumberFormatInfo is invariant, so "." is the decimal point and "," groups
            // thousands whatever the device culture.
            NumberFormatInfo fmt = new NumberFormatInfo();
            fmt.NumberDecimalDigits = deicimalPlaces;


            // The "N" format rounds to the given places and adds group separators, for example
            // 1234.5 with 2 places gives "1,234.50".
            retVal = val.ToString("N", fmt);
            if (retVal.Contains("."))
            {
                // Trailing zeros are only trimmed when there is a decimal point, so "1,200" keeps
                // its zeros; "1.50" becomes "1.5", and "2.00" becomes "2." and then "2".
                retVal = retVal.TrimEnd('0');
                if (retVal.EndsWith("."))
                {
                    retVal = retVal.Trim('.');
                }
            }
            return retVal;

        }
        /// <summary>
        /// Convert a double to the string with fixed dicimal places
        /// </summary>
        /// <param name="val">the double value to be converted</param>
        /// <param name="deicimalPlaces">the deicimal places of the result</param>
        /// <returns>the fully converted string without the unit</returns>
        private static string ToFixString(this double val, int deicimalPlaces)
        {
            NumberFormatInfo fmt = new NumberFormatInfo();
            fmt.NumberDecimalDigits = deicimalPlaces;
            string retVal = val.ToString("N", fmt);
            // With zero places "N" writes no point, so this trim is only a guard; the padding
            // zeros are kept.
            if (retVal.EndsWith(".")) retVal = retVal.Trim('.');
            return retVal;
        }
        /// <summary>
        /// Convert a string with a prefix and terminator to a fully converted sting with the terminator unit and prifix unit
        /// </summary>
        /// <param name="valStr">the string with value</param>
        /// <param name="prefix">the prefix needed to be shown</param>
        /// <param name="tmType">the terminator of the value</param>
        /// <returns>the value string followed by the prefix and unit</returns>
        private static string ToStringWithUnitAndPrefix(this string valStr, TerminatorPrefix prefix, TerminatorType tmType)
        {
            valStr += " ";
            // Prefix and unit strings are joined and then trimmed of spaces, so a blank prefix or
            // unit leaves no extra space after the value.
            string prefixUnit = Terminator.TerminatorPrefixString[(int)prefix] + Terminator.TerminatorTypeString[(int)tmType];
            valStr += prefixUnit.Trim(new char[] { ' ' });
            return valStr;
        }
        #endregion

        #region Virtual terminator convertion

        /// <summary>
        /// Conversion factors of the virtual terminators
        /// </summary>
        public static Dictionary<TerminatorType, double> VirtualUnitConversionFactors = new Dictionary<TerminatorType, double>(4)
        {
            {TerminatorType.Foot, FtToMeterConversionFactor },
            {TerminatorType.InverseFoot, (double)(1.0f / FtToMeterConversionFactor)},
            {TerminatorType.dBLoss, DBLossTodBConversionFactor},
            {TerminatorType.dBGain, DBGainTodBConversionFactor}
        };

        #endregion
        #endregion
        #endregion

        #region Get Display Value/Units

        #region unit-less only methods
        #region Precise Decimal with suffix

        /// <summary>
        /// Get a display value of the given number and Terminator with a decimal of the input number.
        /// </summary>
        /// <param name="value">the number to be displayed</param>
        /// <param name="type">the Terminator we adopted</param>
        /// <param name="places">the deicmial value want to be precise with</param>
        /// <returns>the value and string with the appropriate unit and terminator</returns>
        public static string GetDisplayValueAndUnitsWDecimal(double value, TerminatorType type, int places)
        {
            TerminatorPrefix prefix;

            double convValue = ConvertToCurrentUnit(value, type, out prefix);
            string valStr = convValue.ToString(places);

            return valStr.ToStringWithUnitAndPrefix(prefix, type);

        }
        /// <summary>
        /// Get a display value of the given number and Terminator with a fix decimal of the input number and prefix.
        /// </summary>
        /// <param name="value">the number to be displayed</param>
        /// <param name="type">the Terminator we adopted</param>
        /// <param name="places">the deicmial value want to be precise with</param>
        /// <returns>the value and string with the appropriate unit and terminator</returns>
        public static string GetDisplayValueAndUnitsWDecimalAndPrefix(double value, TerminatorType type, int places, TerminatorPrefix prefix)
        {
            // The caller's prefix is used as given, with no search for a best prefix.
            double convValue =  value / Terminator.TerminatorPrefixValue[(int)prefix];
            string valStr = convValue.ToString(places);
            return valStr.ToStringWithUnitAndPrefix(prefix, type);

        }
        /// <summary>
        /// Get a display value of the given number and Terminator with a decimal of the input number,and with zero Padding
        /// </summary>
        /// <param name="value">the number to be displayed</param>
        /// <param name="type">the Terminator we adopted</param>
        /// <param name="places">the deicmial value want to be precise with</param>
        /// <returns>the value and string with the appropriate unit and terminator</returns>
        public static string GetDisplayValueAndUnitsWDecimalPadZero(double value, TerminatorType type, int places)
        {
            TerminatorPrefix prefix;

            double convValue = ConvertToCurrentUnit(value, type, out prefix);
            string valStr = convValue.ToFixString(places);

            return valStr.ToStringWithUnitAndPrefix(prefix, type);

        }
        #endregion

        #region Pre decimal with suffix

        /// <summary>
        /// Get a display value of the given number and Terminator with a predefined decimal depending the resolution of the Terminator.
        /// </summary>
        /// <param name="value">the number to be displayed</param>
        /// <param name="type">the Terminator we adopted</param>
        /// <returns>the value and string with the appropriate unit and terminator</returns>
        public static string GetDisplayValueAndUnitsWPredefinedDecimal(double value, TerminatorType type)
        {
            TerminatorPrefix prefix;

            double convValue = ConvertToCurrentUnit(value, type, out prefix);
            int deicimalPlaces = GetDecimalsPerTerminatorType(type, prefix);
            string valStr = convValue.ToString(deicimalPlaces);
            // A value that rounds to "0" is shown with the Base prefix instead of a scaled one
            // such as "0 k".
            if (valStr.CompareTo("0") == 0)
                prefix = TerminatorPrefix.Base;
            return valStr.ToStringWithUnitAndPrefix(prefix, type);
        }
        /// <summary>
        /// Get a display value of the given number and Terminator with a predefined decimal depending the resolution of the Terminator and use the given prefix
        /// </summary>
        /// <param name="value">the number to be displayed</param>
        /// <param name="type">the Terminator we adopted</param>
        /// <returns>the value and string with the appropriate unit and terminator</returns>
        public static string GetDisplayValueAndUnitsWPredefinedDecimalAndPrefix(double value, TerminatorType type, TerminatorPrefix prefix)
        {
            TerminatorPrefix tmpPrefix;

            double convValue = ConvertToCurrentUnit(value, type, out tmpPrefix);

            // Decimals follow the automatic prefix, and the rounded text is then rescaled to the
            // caller's prefix; for example "1.5" at a factor of 1000 shown as Base becomes 1500.
            int deicimalPlaces = GetDecimalsPerTerminatorType(type, tmpPrefix);
            string valStr = convValue.ToString(deicimalPlaces);
            valStr = (Convert.ToDouble(valStr, CultureInfo.InvariantCulture) * (Terminator.TerminatorPrefixValue[(int)tmpPrefix] / Terminator.TerminatorPrefixValue[(int)prefix])).ToString(CultureInfo.InvariantCulture);
            return valStr.ToStringWithUnitAndPrefix(prefix, type);
        }
        /// <summary>
        /// Get a display value of the given number and Terminator with a predefined decimal depending the resolution of the Terminator,and with zero Padding
        /// </summary>
        /// <param name="value">the number to be displayed</param>
        /// <param name="type">the Terminator we adopted</param>
        /// <returns>the value and string with the appropriate unit and terminator</returns>
        public static string GetDisplayValueAndUnitsWPredefinedDecimalPadZero(double value, TerminatorType type)
        {
            TerminatorPrefix prefix;

            double convValue = ConvertToCurrentUnit(value, type, out prefix);
            int deicimalPlaces = GetDecimalsPerTerminatorType(type, prefix);
            string valStr = convValue.ToFixString(deicimalPlaces);
            return valStr.ToStringWithUnitAndPrefix(prefix, type);
        }
        #endregion
        #region Pure value method
        /// <summary>
        /// Get value with a precise decimal according to user input.
        /// </summary>
        /// <param name="value">The value to be displayed</param>
        /// <param name="type">the Terminator</param>
        /// <param name="places">The decimal place to keep with</param>
        /// <returns>Display value</returns>
        public static double GetDisplayValueWDecimal(double value, TerminatorType type, int places)
        {
            TerminatorPrefix prefix;

            double convValue = ConvertToCurrentUnit(value, type, out prefix);
            // The value is rounded in the display prefix and then scaled back, so the result is in
            // MKS units but has only the displayed precision.
            convValue = Math.Round(convValue, places);
            return ConvertToMKSUnit(convValue, prefix);
        }
        /// <summary>
        /// Get value with a predefined decimal according to the Terminator's resolution
        /// </summary>
        /// <param name="value">The value to be displayed</param>
        /// <param name="type">the Terminator</param>
        /// <returns>Display pure value</returns>
        public static double GetDisplayValueWPredefinedDecimal(double value, TerminatorType type)
        {
            TerminatorPrefix prefix;
            double convValue = ConvertToCurrentUnit(value, type, out prefix);
            int deicimalPlaces = GetDecimalsPerTerminatorType(type, prefix);
            convValue = Math.Round(convValue, deicimalPlaces);
            return ConvertToMKSUnit(convValue, prefix);
        }
        #endregion

        #endregion
        #endregion

        #region Virtual terminatior convertion
        /// <summary>
        /// Get the appropriate display value according to the given value and the corresponding terminator
        /// </summary>
        /// <param name="val">double value to be get the appropriate value</param>
        /// <param name="type">terminator to be unit conversion with </param>
        /// <returns>converted appropriate double value </returns>
        public static double GetAppropDisplayValue(double val, TerminatorType type)
        {
            // Types with no virtual factor pass through unchanged.
            double factor = VirtualUnitConversionFactors.ContainsKey(type) ? 1.0 / VirtualUnitConversionFactors[type] : 1.0;
            return val * factor;
        }

        /// <summary>
        /// Get the appropriate display value according to the given value and the corresponding terminator
        /// </summary>
        /// <param name="val">decimal value to be get the appropriate value</param>
        /// <param name="type">terminator to be unit conversion with </param>
        /// <returns>converted appropriate decimal value </returns>
        public static decimal GetAppropDisplayValue(decimal val, TerminatorType type)
        {
            double factor = VirtualUnitConversionFactors.ContainsKey(type) ? 1.0 / VirtualUnitConversionFactors[type] : 1.0;
            // The factor is a double cast to decimal, so the decimal result has only double
            // precision.
            return val * (decimal)factor;
        }

        #endregion
        #region Time and distance conversion

        #region Pure value method
        /// <summary>
        /// convert time to the distance in mks unit.
        /// </summary>
        /// <param name="timeVal">double value that unit is second</param>
        /// <param name="dielectric"> if the dielecrtric value be given</param>
        /// <returns>distance value in mks unit</returns>
        public static double ConvertTimeToDistanceMKS(double timeVal, double dielectric)
        {
            //the factor is velocity of light/sprt(dielectric)
            double sqrtDi = Math.Sqrt(dielectric);
            // Velocity is c divided by sqrt(dielectric); a dielectric of zero gives an infinite
            // result and a negative one gives NaN.
            return Constants.LightSpeed / sqrtDi * timeVal;
        }
        /// <summary>                   
        /// convert distance to the time in mks unit
        /// </summary>
        /// <param name="distanceVal">double value that unit is meter</param>
        /// <param name="dielectric">if the dielecrtric value be given</param>
        /// <returns>time in mks unit</returns>
        public static double ConvertDistanceToTimeMKS(double distanceVal, double dielectric)
        {
            double sqrtDi = Math.Sqrt(dielectric);
            //the factor is velocity of light*sprt(dielectric)
            return sqrtDi * distanceVal / Constants.LightSpeed;
        }

        /// <summary>
        /// convert time to the distance in mks unit.
        /// </summary>
        /// <param name="timeVal">double value that unit is second</param>
        /// <returns>distance value in mks unit</returns>
        public static double ConvertTimeToDistanceMKS(double timeVal)
        {
            //dielectric of air is 1.000649
            //Timeval * velocity of light/(sprt(1.000649))

            //sprt(1.000649)=1.0003245.
            double sqrtDi = Math.Sqrt(Constants.DielConstAir);

            //the factor is velocity of light/sprt(dielectric)
            double distanceInMKS = Constants.LightSpeed / sqrtDi * timeVal;

            // Fixed air dielectric 1.000649: 1 ns gives about 0.29969 m.
            return distanceInMKS;
        }
        /// <summary>
        /// convert distance to the time in mks unit
        /// </summary>
        /// <param name="distanceVal">double value that unit is meter</param>
        /// <returns>time in mks unit</returns>
        public static double ConvertDistanceToTimeMKS(double distanceVal)
        {
            //dielectric of air is 1.000649
            //(distance*sprt(1.000649))/Velocity of light

            //sprt(1.000649)=1.0003245.
            double sqrtDi = Math.Sqrt(Constants.DielConstAir);
            //the factor is velocity of light*sprt(dielectric)
            return sqrtDi * distanceVal / Constants.LightSpeed;
        }
        /// <summary>
        /// convert time to the distance in mks unit on a coaxial line or a waveguide.
        /// </summary>
        /// <param name="timeVal">double value that unit is second</param>
        /// <param name="isWaveguide">a waveguide's delay is taken with the velocity of light in
        /// vacuum, a coaxial line's with air (as the one-value method)</param>
        /// <returns>distance value in mks unit</returns>
        public static double ConvertTimeToDistanceMKS(double timeVal, bool isWaveguide)
        {
            return isWaveguide ? ConvertTimeToDistanceMKS(timeVal, 1.0) : ConvertTimeToDistanceMKS(timeVal);
        }
        /// <summary>
        /// convert distance to the time in mks unit on a coaxial line or a waveguide.
        /// </summary>
        /// <param name="distanceVal">double value that unit is meter</param>
        /// <param name="isWaveguide">as for ConvertTimeToDistanceMKS</param>
        /// <returns>time in mks unit</returns>
        public static double ConvertDistanceToTimeMKS(double distanceVal, bool isWaveguide)
        {
            return isWaveguide ? ConvertDistanceToTimeMKS(distanceVal, 1.0) : ConvertDistanceToTimeMKS(distanceVal);
        }
        /// <summary>
        /// convert time to distance in mks unit with propVel
        /// </summary>
        /// <param name="time">time in seconds</param>
        /// <param name="propVel">propagation velocity relative to the velocity of light</param>
        /// <returns>distance in mks unit</returns>
        public static double ConvertTimeToDistanceWPropVel(double time, double propVel)
        {
            // The result is a one-way distance; propVel 0.66 and 1 ns give about 0.19786 m.
            return time * Constants.LightSpeed * propVel;
        }
        /// <summary>
        /// convert distance to time in mks unit with propVel
        /// </summary>
        /// <param name="distance">distance in meter</param>
        /// <param name="propVel">propagation velocity relative to the velocity of light</param>
        /// <returns>time in mks unit</returns>
        public static double ConvertDistanceToTimeWPropVel(this double distance, double propVel)
        {
            // A propVel of zero makes this divide by zero and gives infinity.
            return distance / Constants.LightSpeed / propVel;
        }
        #endregion

        #endregion
        #region metric conversion
        /// <summary>
        /// convert celcius to farenheit
        /// </summary>
        /// <param name="temperatureInC">degree in C</param>
        /// <returns>temperature in f</returns>
        public static double ConvertCelcuisToFarenheit(float temperatureInC)
        {
            return 1.8 * temperatureInC + 32;
        }
        /// <summary>
        /// convert farenheit to celcius
        /// </summary>
        /// <param name="temperatureInF">temperature value</param>
        /// <returns>degree in c</returns>
        public static double ConvertFahrToCelcuis(float temperatureInF)
        {
            // The constant is 5/9; 212 °F gives 100 °C.
            return (temperatureInF - 32.0F) * 0.55555555555555555555555555555556;
        }
        /// <summary>
        /// convert Ft to Meter
        /// </summary>
        /// <param name="distanceInFt">distance in ft</param>
        /// <returns>distance in meter</returns>
        public static double ConvertFtToMeter(double distanceInFt)
        {
            return distanceInFt * FtToMeterConversionFactor;
        }
        /// <summary>
        /// convert Meter to Ft
        /// </summary>
        /// <param name="distanceInMeter">distance in meter</param>
        /// <returns>distance in ft</returns>
        public static double ConvertMeterToFt(double distanceInMeter)
        {
            // The factor is a float, so 0.3048 is not stored exactly and this result differs very
            // slightly from dividing by the exact value.
            return distanceInMeter / FtToMeterConversionFactor;
        }
        /// <summary>
        /// convert with degrees minutes and seconds to radians
        /// </summary>
        /// <param name="degrees">degrees to convert</param>
        /// <param name="minutes">minutes to convert</param>
        /// <param name="seconds">seconds to convert</param>
        /// <returns>the angle in radians</returns>
        public static double ConvertDegreeToRadians(int degrees, int minutes, float seconds)
        {
            //degree+min/60+seconds/60/60
            double degreeValue = degrees + minutes / 60.0F + seconds / 60.0F / 60.0F;
            return degreeValue / 180.0 * Math.PI;
        }
        /// <summary>
        /// Calculate the top and bottom value with basic info
        /// </summary>
        /// <param name="refLine">Reference line</param>
        /// <param name="refValue">Reference value</param>
        /// <param name="resolution">The resolution of one division value</param>
        /// <param name="numOfDivision">Number of division</param>
        /// <param name="isTopGreaterThanBottom">Wether the top is greater than bototm(The positive direction of the y-axis is up)</param>
        /// <param name="top">Out top value</param>
        /// <param name="bottom">Out bottom value</param>
        public static void CalculateTopBottom(int refLine, float refValue, float resolution, int numOfDivision,
            bool isTopGreaterThanBottom, ref float top, ref float bottom)
        {
            // A negative resolution flips the axis, so the top becomes the smaller value.
            resolution = isTopGreaterThanBottom ? resolution : -resolution;
            // For example refLine 2, refValue 0, resolution 10 and 10 divisions give top 80 and
            // bottom -20.
            top = refValue + (numOfDivision - refLine) * resolution;
            bottom = refValue - refLine * resolution;
        }
        /// <summary>
        /// Calculate the top and bottom value with basic info
        /// </summary>
        /// <param name="refLine">Reference line</param>
        /// <param name="refValue">Reference value</param>
        /// <param name="resolution">The resolution of one division value</param>
        /// <param name="numOfDivision">Number of division</param>
        /// <param name="isTopGreaterThanBottom">Wether the top is greater than bototm(The positive direction of the y-axis is up)</param>
        /// <param name="top">Out top value</param>
        /// <param name="bottom">Out bottom value</param>
        public static void CalculateTopBottom(int refLine, float refValue, float resolution, int numOfDivision,
            bool isTopGreaterThanBottom, ref double top, ref double bottom)
        {
            resolution = isTopGreaterThanBottom ? resolution : -resolution;
            top = refValue + (numOfDivision - refLine) * resolution;
            bottom = refValue - refLine * resolution;
        }
        /// <summary>
        /// Calculate the top and bottom value with basic info
        /// </summary>
        /// <param name="refLine">Reference line</param>
        /// <param name="refValue">Reference value</param>
        /// <param name="resolution">The resolution of one division value</param>
        /// <param name="numOfDivision">Number of division</param>
        /// <param name="isTopGreaterThanBottom">Wether the top is greater than bototm(The positive direction of the y-axis is up)</param>
        /// <param name="top">Out top value</param>
        /// <param name="bottom">Out bottom value</param>
        public static void CalculateTopBottom(int refLine, float refValue, float resolution, int numOfDivision,
            bool isTopGreaterThanBottom, ref decimal top, ref decimal bottom)
        {
            resolution = isTopGreaterThanBottom ? resolution : -resolution;
            // The values are cast to decimal before the arithmetic, so only the float inputs are
            // inexact and the sum itself adds no rounding.
            decimal res = (decimal)resolution;
            decimal rv = (decimal)refValue;
            decimal r = (decimal)refLine;
            decimal d = (decimal)numOfDivision;
            top = rv + (d - r) * res;
            bottom = rv - r * res;
        }
        #endregion
    }
}
