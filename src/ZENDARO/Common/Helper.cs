/*
 * Reads typed values out of XML elements and attributes, plus one Base64 TripleDES decryptor and a
 * firmware version comparison. Most readers look up a child element by tag, then its text or its
 * "value", "version" or "unit" attribute, and report success through the out status flag. When
 * something is missing they return a fallback instead: an empty string, a default value,
 * DateTime.Now or null. The unit-aware readers pass the "unit" attribute through Terminator and
 * TmUtilities parsing, and ElementToCommand builds a Command from attributes using
 * AttributeToEnum.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Utilities;

namespace ZENDARO.Common
{
    public static class Helper
    {
        /// <summary>
        /// Decrypt uses the UTF-8 bytes of this string as the TripleDES key, so its byte length
        /// must be one TripleDES accepts (16 or 24 bytes); otherwise setting Key throws.
        /// </summary>
        private const string Key = "PLACEHOLDER_KEY_";

        /// <summary>
        /// The input must be Base64: bad text throws FormatException, and ciphertext that does not
        /// unpad under PKCS7 throws CryptographicException. ECB mode needs no IV, which is why none
        /// is set.
        /// </summary>
        public static string Decrypt(string input)
        {
            var inputArray = Convert.FromBase64String(input);
            var tripleDES = new TripleDESCryptoServiceProvider
                {
                    Key = Encoding.UTF8.GetBytes(Key),
                    Mode = CipherMode.ECB,
                    Padding = PaddingMode.PKCS7
                };
            var cTransform = tripleDES.CreateDecryptor();
            var resultArray = cTransform.TransformFinalBlock(inputArray, 0, inputArray.Length);
            tripleDES.Clear();
            return Encoding.UTF8.GetString(resultArray, 0, resultArray.Length);            
        }
        /// <summary>
        /// Used to convert XML eements such as the header info into a 
        /// string the can be used in code
        /// </summary>
        public static string ElementToString(this XElement elem, string tag, out bool status)
        {
            // XElement.Value joins the text of all descendants, so nested child elements come back
            // concatenated.
            var tagElem = elem.Element(tag);
            if (tagElem == null)
            {
                status = false;
                return String.Empty;
            }
            status = true;
            return tagElem.Value;
        }

        /// <summary>
        /// A missing child gives status false and 0, but non-numeric text makes Convert.ToInt64
        /// throw instead of returning status false.
        /// </summary>
        public static long ElementToLong(this XElement elem, string tag, out bool status)
        {
            var tagElem = elem.Element(tag);
            if (tagElem == null)
            {
                status = false;
                return default(long);
            }
            status = true;
            return Convert.ToInt64(tagElem.Value);
        }

        /// <summary>
        /// Status is false when either the child element or its "value" attribute is missing;
        /// element text is ignored.
        /// </summary>
        public static string ElementValueToString(this XElement elem, string tag, out bool status)
        {
            var tagElem = elem.Element(tag);
            if (tagElem == null)
            {
                status = false;
                return String.Empty;
            }
            var attrElem = tagElem.Attribute("value");
            if (attrElem == null)
            {
                status = false;
                return String.Empty;
            }
            status = true;
            return attrElem.Value;
        }

        /// <summary>
        /// Same lookup as the overload above, with no status flag; the caller's default is returned
        /// for either missing piece.
        /// </summary>
        public static string ElementValueToString(this XElement elem, string tag, string defaultVal)
        {
            var tagElem = elem.Element(tag);
            if (tagElem == null)
            {
                return defaultVal;
            }
            var attrElem = tagElem.Attribute("value");
            return attrElem == null ? defaultVal : attrElem.Value;
        }

        /// <summary>
        /// Without a unit, the value is formatted with an empty unit and returned. With a unit that
        /// round-trips through TerminatorTypeString, it is formatted with that unit and returned.
        /// With an unrecognised unit, it falls to the reparse below. A missing or empty "value"
        /// returns defaultVal.
        /// </summary>
        public static string AttributeToValueStr(this XElement source, string defaultVal)
        {
            if (source == null)
                return defaultVal;

            var defaultView = defaultVal;

            var recentUnit = Terminator.TerminatorType.NoUnits;
            var mapFlag = true;
            var xUnit = (string)source.Attribute("unit") ?? string.Empty;
            if (xUnit != string.Empty)
            {
                recentUnit = xUnit.ToTerminatorType();
                // unit should be recognized. otherwise recentUnit will be something else.
                if (Terminator.TerminatorTypeString[(int)recentUnit] != xUnit)
                    mapFlag = false;
            }

            var viewStr = (string)source.Attribute("value") ?? string.Empty;
            if (viewStr != String.Empty)
            {
                defaultView = viewStr.ToViewString(xUnit);
                // Return string view directly if it could be recognized. 
                if (mapFlag)
                    return defaultView;

                // The view string is reparsed with whatever terminator ToTerminatorType fell back
                // to, then re-rendered with that terminator's own name, so the output carries a
                // unit the code recognises.
                return TmUtilities.ParseWithFixedTerminator(defaultView, recentUnit).ToString().ToViewString(
                    Terminator.TerminatorTypeString[(int)recentUnit]);
            }

            return defaultView;
        }

        public static double ElementToMKSFreq(this XElement source, string tag, out bool status)
        {
            var freqElement = source.Element(tag);
            var recentPrefix = Terminator.TerminatorPrefix.NoPreUnit;
            if (freqElement != null)
            {
                var unit = (string)freqElement.Attribute("unit") ?? string.Empty;
                var freqViewStr = (string)freqElement.Attribute("value") ?? string.Empty;
                if (freqViewStr != string.Empty)
                {
                    var value = Convert.ToDouble(freqViewStr);
                    if (unit != string.Empty)
                    {
                        TmUtilities.ParseTerminator(unit, Terminator.TerminatorType.Hz, ref recentPrefix);
                        status = true;
                        return UnitConversion.ConvertToMKSUnit(value, Terminator.TerminatorType.Hz, recentPrefix);
                    }
                    status = false;
                    return 0d;
                }
            }
            status = false;
            return 0d;
        }

        public static DateTime ElementValueToDateTime(this XElement elem, string tag, out bool status)
        {
            var tagElem = elem.Element(tag);
            if (tagElem == null)
            {
                status = false;
                return DateTime.Now;
            }
            var attrElem = tagElem.Attribute("value");
            if (attrElem == null)
            {
                status = false;
                return DateTime.Now;
            }
            // The value must split on '-' into exactly seven integers: year, month, day, hour,
            // minute, second and millisecond, in the order of the DateTime constructor. Any other
            // count gives status false and the current time. A non-integer or out-of-range part
            // throws.
            var dateArray = attrElem.Value.Split('-');
            if (dateArray.Length != 7)
            {
                status = false;
                return DateTime.Now;
            }
            status = true;
            return new DateTime(int.Parse(dateArray[0]), int.Parse(dateArray[1]), int.Parse(dateArray[2]),
                                int.Parse(dateArray[3]), int.Parse(dateArray[4]), int.Parse(dateArray[5]),
                                int.Parse(dateArray[6]));
        }

        /// <summary>
        /// The firmware version comes from the child's "version" attribute; null with status false
        /// when either is missing.
        /// </summary>
        public static FWVersion ElementVersionToFWVersion(this XElement elem, string tag, out bool status)
        {
            var tagElem = elem.Element(tag);
            if (tagElem == null)
            {
                status = false;
                return null;
            }
            var attrElem = tagElem.Attribute("version");
            if (attrElem == null)
            {
                status = false;
                return null;
            }
            status = true;
            return new FWVersion(attrElem.Value);
        }

        /// <summary>
        /// Only the CMD attribute is required; without it the result is null and status stays
        /// false. An OPDATA1 or OPERATION1 that is missing or does not convert becomes none. The
        /// presence of a RESULT that converts is what marks the command as a query.
        /// </summary>
        public static ISCPICommand ElementToCommand(this XElement element, out bool status)
        {
            status = false;
            var tAttr = element.Attribute(Constants.CMD);
            if (tAttr == null)
                return null;
            var command = new Command {CommandStr = tAttr.Value};
            tAttr = element.Attribute(Constants.PARAM1);
            if (tAttr != null)
            {
                command.Param1 = tAttr.Value;
            }
            bool opData1Exists;
            var opData1 = element.AttributeToEnum<MemoryLocation>(Constants.OPDATA1, out opData1Exists);
            command.OpData1 = opData1Exists ? opData1 : MemoryLocation.none;
            bool operation1Exists;
            var operation1 = element.AttributeToEnum<OperationEnum>(Constants.OPERATION1, out operation1Exists);
            command.Operation1 = operation1Exists ? operation1 : OperationEnum.none;
            bool resultExists;
            var result = element.AttributeToEnum<MemoryLocation>(Constants.RESULT, out resultExists);
            if (resultExists)
            {
                command.IsQuery = true;
                command.Result = result;
            }
            else
            {
                command.IsQuery = false;
                command.Result = MemoryLocation.none;
            }
            status = true;
            return command;
        }

        /// <summary>
        /// Status is set true before the conversion, so a ToEnum exception resets it to false. A
        /// missing or empty attribute also returns default(T) with status false.
        /// </summary>
        public static T AttributeToEnum<T>(this XElement elem, string tag, out bool status)
        {
            status = false;
            var attr = elem.Attribute(tag);
            try
            {
                if (attr != null && attr.Value != String.Empty)
                {
                    status = true;
                    return attr.Value.ToEnum<T>();
                }
            }
            catch (Exception)
            {
                status = false;
                return default(T);
            }
            return default(T);
        }

        /// <summary>
        /// Unlike ElementVersionToFWVersion, this reads an attribute of the element itself, not of
        /// a child element.
        /// </summary>
        public static FWVersion AttributeToFWVersion(this XElement elem, string tag, out bool status)
        {
            var tagElem = elem.Attribute(tag);
            if (tagElem == null)
            {
                status = false;
                return null;
            }
            status = true;
            return new FWVersion(tagElem.Value);
        }

        /// <summary>
        /// Compares Major, then Minor, then Build, stopping at the first field that differs. For
        /// example, 2.3.0 against 2.1.9 is true because Minor 3 &gt; 1, and equal versions reach
        /// Build 5 &gt;= 5 and give true.
        /// </summary>
        public static bool IsGreaterOrEqualThan(this IFWVersion fwVersion1, IFWVersion fwVersion2)
        {
            if (fwVersion1.Major != fwVersion2.Major)
                return fwVersion1.Major > fwVersion2.Major;
            if (fwVersion1.Minor != fwVersion2.Minor)
                return fwVersion1.Minor > fwVersion2.Minor;
            return fwVersion1.Build >= fwVersion2.Build;
        }

        /// <summary>
        /// returns the XElement to be read or null if the element cannot be found.
        /// </summary>
        /// <param name="name">name of element to be read</param>
        /// <returns>XELement or null if cannot be found</returns>
        public static XElement GetElement(this XmlTextReader reader, string name)
        {
            // ReadToFollowing skips forward to the next element with this name. ReadOuterXml then
            // moves the reader past it, so repeated calls return successive matches in document
            // order. When no match remains, the reader is left at the end and null is returned.
            if (reader.ReadToFollowing(name))
            {
                var contents = reader.ReadOuterXml();
                return XElement.Parse(contents);
            }
            return null; // cannot find
        }
    }
}
