using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZENDARO.Common.Utilities;
using System.Globalization;

namespace ZENDARO.Common.Extensions
{
    /// <summary>
    /// Static extension helpers that move measurement data between binary, Base64 and XML, and read
    /// typed values out of the sequence file with a caller-supplied default when a node or
    /// attribute is absent.
    /// </summary>
    public static class SaveRecallExtension
    {
        /// <summary>
        /// Convert Binary data to Base64 string
        /// </summary>
        /// <param name="input">binary data</param>
        /// <returns></returns>
        public static string ToBase64String(this byte[] input)
        {
            // Only a null array is caught here, and it yields an empty string instead of an
            // exception; other failures still propagate.
            var ret = string.Empty;
            try
            {
                ret = Convert.ToBase64String(input, 0, input.Length);
            }
            catch (ArgumentNullException)
            {
                Console.WriteLine("Binary data array is null.");
            }
            return ret;
        }

        /// <summary>
        /// Each float becomes 4 bytes, so three values give 12 bytes and a 16-character Base64
        /// string.
        /// </summary>
        public static string ToBase64String(this IEnumerable<float> input)
        {
            var byteData = input.ToByteArray();
            return byteData.ToBase64String();
        }

        /// <summary>
        /// Each double becomes 8 bytes, so two values give 16 bytes and a 24-character Base64
        /// string.
        /// </summary>
        public static string ToBase64String(this IEnumerable<double> input)
        {
            var byteData = input.ToByteArray();
            return byteData.ToBase64String();
        }

        /// <summary>
        /// Convert a float collection to a byte array
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static byte[] ToByteArray(this IEnumerable<float> input)
        {
            // Count() walks the sequence once before the loop walks it again, so a lazily
            // evaluated input is enumerated twice. The capacity is the number of values, not
            // bytes, so the list still grows while filling.
            var byteList = new List<byte>(input.Count());
            foreach (float val in input)
            {
                // BitConverter uses the machine's byte order, and the decoders read it back with
                // BinaryReader, which expects little-endian data.
                byteList.AddRange(BitConverter.GetBytes(val));
            }
            return byteList.ToArray();
        }

        /// <summary>
        /// Convert a double collection to a byte array
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static byte[] ToByteArray(this IEnumerable<double> input)
        {
            var byteList = new List<byte>(input.Count());
            foreach (double val in input)
            {
                byteList.AddRange(BitConverter.GetBytes(val));
            }
            return byteList.ToArray();
        }

        /// <summary>
        /// Convert a binary data of a full measurement or intexpressed profile measurement to a float data list
        /// </summary>
        /// <param name="input">Binary data</param>
        /// <returns>converted values</returns>
        public static List<float> ToFloatList(this byte[] input)
        {
            // Integer division drops trailing bytes that do not make a whole float; 10 bytes give
            // 2 values and the last 2 bytes are ignored.
            int lstSize = input.Length / sizeof(float);
            var valueList = new List<float>(lstSize);

            using (var stream = new MemoryStream(input))
            using (var reader = new BinaryReader(stream))
            {
                for (int i = 0; i < lstSize; i++)
                    valueList.Add(reader.ReadSingle());
            }
            return valueList;
        }

        /// <summary>
        /// Convert a Base64 string to float data list
        /// </summary>
        /// <param name="input">float data list in Base64 string</param>
        /// <returns>converted values</returns>
        public static List<float> ToFloatList(this string input)
        {
            // Throws FormatException when the text is not valid Base64.
            var databyte = Convert.FromBase64String(input);
            return databyte.ToFloatList();
        }

        /// <summary>
        /// Convert a binary data of a full measurement or intexpressed profile measurement to a double data list
        /// </summary>
        /// <param name="input">Binary data</param>
        /// <returns>converted values</returns>
        public static List<double> ToDoubleList(this byte[] input)
        {
            // Integer division drops trailing bytes that do not make a whole double; 20 bytes give
            // 2 values and the last 4 are ignored.
            int lstSize = input.Length / sizeof(double);
            var valueList = new List<double>(lstSize);

            using (var stream = new MemoryStream(input))
            using (var reader = new BinaryReader(stream))
            {
                for (int i = 0; i < lstSize; i++)
                    valueList.Add(reader.ReadDouble());
            }
            return valueList;
        }

        /// <summary>
        /// Convert a Base64 string to double data list
        /// </summary>
        /// <param name="input">double data list in Base64 string</param>
        /// <returns>converted values</returns>
        public static List<double> ToDoubleList(this string input)
        {
            var databyte = Convert.FromBase64String(input);
            return databyte.ToDoubleList();
        }

        /// <summary>
        /// a template for developers of EsopTree.xml to create timestamp
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>YYYY-MM-DD-hh-mm-ss-mm</returns>
        public static string ToTimeStamp(this DateTime dateTime)
        {
            var ci = CultureInfo.InvariantCulture;
            // "ff" writes hundredths of a second, not milliseconds, e.g. 12:30:05.470 becomes
            // "2024-03-01-12-30-05-47". The invariant culture keeps the digits and separators the
            // same on every device.
            return dateTime.ToString("yyyy-MM-dd-HH-mm-ss-ff", ci);
        }

        /// <summary>
        /// a template for developers of EsopTree.xml to recall timestamp
        /// </summary>
        /// <param name="timeStamp"> YYYY-MM-DD-hh-mm-ss-mm</param>
        /// <returns>new DateTime</returns>
        public static DateTime ToDateTime(this string timeStamp)
        {
            // Seven dash-separated parts are required: year, month, day, hour, minute, second and
            // hundredths.
            const int elemCount = 7;
            var elements = timeStamp.Split('-');
            var dateTimeElems = new List<int>(elemCount);
            if (elements.Count() != elemCount)
            {
                throw new Exception("Invalid time stamp");
            }
            elements.ToList().ForEach(e => dateTimeElems.Add(Convert.ToInt32(e)));
            // The last part is hundredths, so it is multiplied by 10 to give milliseconds: "47"
            // becomes 470 ms. This only round-trips text made by ToTimeStamp, and any finer
            // precision is lost.
            return new DateTime(Convert.ToInt32(dateTimeElems[0]), dateTimeElems[1], dateTimeElems[2], dateTimeElems[3], dateTimeElems[4], dateTimeElems[5], dateTimeElems[6] * 10); // in Second and Millisecond
        }

        /// <summary>
        /// Get element value with PpplScript standardlized unit string
        /// </summary>
        /// <param name="valueStr">a value string with unit identifier appended at the end. format: "1.01,FTU"</param>
        /// <param name="tag">element tag</param>
        /// <returns></returns>
        public static XElement ToXElement(this string valueStr, string tag)
        {
            var unit = string.Empty;
            if (valueStr.Contains(','))
            {
                // The unit is taken after the last comma but the value ends at the first comma, so
                // "1,2,FTU" gives the value "1" and the unit "FTU", and the middle part is
                // dropped.
                unit = valueStr.Substring(valueStr.LastIndexOf(',') + 1);
                valueStr = valueStr.Substring(0, valueStr.IndexOf(','));
            }

            // Both branches write a Unit attribute, which is empty when no unit was given, so
            // readers always find the attribute.
            return unit != string.Empty ? new XElement(tag
                , new XAttribute("Unit", unit)
                , valueStr)
                :
                new XElement(tag, new XAttribute("Unit", "")
                , valueStr);
        }

        /// <summary>
        /// get value from unit appended value string
        /// </summary>
        /// <param name="valueStr"></param>
        /// <returns></returns>
        public static double ToValue(this string valueStr)
        {
            if (valueStr.Contains(','))
            {
                // Everything from the first comma on is dropped, so "1.01,FTU" gives 1.01.
                valueStr = valueStr.Substring(0, valueStr.IndexOf(','));
            }

            return Convert.ToDouble(valueStr);
        }

        /// <summary>
        /// Convert all the contents in a list to a string and add it as "value" under "tag" node to a XElement
        /// </summary>
        /// <typeparam name="T">Type of the target List</typeparam>
        /// <param name="lst">The target List</param>
        /// <param name="tag">Node of the element</param>
        /// <returns></returns>
        public static XElement ToXElement<T>(this List<T> lst, string tag)
        {
            string valStr = string.Empty;

            // Items are joined with commas, and the trailing comma is removed afterwards. An empty
            // list gives an element with empty text.
            lst.ForEach(t => valStr += t.ToString() + ",");
            if (valStr.EndsWith(",")) valStr = valStr.Remove(valStr.Length - 1, 1);
            return new XElement(tag, valStr);
        }

        public static string ToViewString(this string value, string terminator)
        {
            return value + "," + terminator;
        }


        /// <summary>
        /// Convert the enum {value} element {under node tag} of an XElement into a list
        /// ex "list1": "1,2"            
        /// </summary>
        /// <typeparam name="T">Type of enum</typeparam>
        /// <param name="source">XELement</param>
        /// <param name="nodeName">node</param>
        /// <param name="defaultVal">value when element does not exist or the element value is empty</param>
        /// <returns>Converted element</returns>
        public static List<T> ElementToList<T>(this XElement source, string nodeName, List<T> defaultVal)
        {
            // The default list itself is cleared and refilled, so the caller's list object is
            // changed and also returned.
            var val = defaultVal;
            var element = source.Element(nodeName);
            if (element != null && element.Value != "")
            {
                string[] eles = element.Value.Split(',');
                val.Clear();
                eles.ToList().ForEach(e => val.Add(EnumExtension.ToEnum<T>(e)));
            }

            return val;
        }

        /// <summary>
        /// Convert the enum {value} element {under node tag} of an XElement
        /// ex "node":"X" , enum X                
        /// The conversion is case insensitive
        /// </summary>
        /// <typeparam name="T">Type of enum</typeparam>
        /// <param name="source">XELement</param>
        /// <param name="nodeName">node</param>
        /// <param name="defaultVal">value when element does not exist or the element value is empty</param>
        /// <returns>Converted element</returns>
        public static T ElementToEnumIgnoreCase<T>(this XElement source, string nodeName, T defaultVal)
        {
            T val = defaultVal;
            var element = source.Element(nodeName);
            if (element != null && element.Value != "")
                val = EnumExtension.ToEnumIgnoreCase<T>(element.Value);
            return val;
        }

        /// <summary>
        /// Convert the enum {value} element {under node tag} of an XElement
        /// ex "node":"X" , enum X                
        /// </summary>
        /// <typeparam name="T">Type of enum</typeparam>
        /// <param name="source">XELement</param>
        /// <param name="nodeName">node</param>
        /// <param name="defaultVal">value when element does not exist or the element value is empty</param>
        /// <returns>Converted element</returns>
        public static T ElementToEnum<T>(this XElement source, string nodeName, T defaultVal)
        {
            T val = defaultVal;
            var element = source.Element(nodeName);
            if (element != null && element.Value != "")
                val = EnumExtension.ToEnum<T>(element.Value);
            return val;
        }

        /// <summary>
        /// Convert the enum {value} element {under node tag} of an XElement
        /// Since some times parameter enum types overlap between DrivingParameter and AcquisitionParameter, 
        /// this function is to use prefix to tell difference.
        /// ex "node":"X" , enum X                
        /// </summary>
        /// <typeparam name="T">Type of enum</typeparam>
        /// <param name="source">XELement</param>
        /// <param name="nodeName">node</param>
        /// <param name="prefix">prefix of each "value" ex., ACQ_XXX , DRV_XXX </param>
        /// <param name="defaultVal">value when element does not exist or the element value is empty</param>
        /// <returns>Converted element</returns>
        public static T ElementToEnum<T>(this XElement source, string nodeName, string prefix, T defaultVal)
        {
            T val = defaultVal;
            var element = source.Element(nodeName);
            if (element != null && element.Value != "")
                val = EnumExtension.ToEnum<T>(prefix + element.Value, defaultVal);
            return val;
        }

        /// <summary>
        /// Convert the string {value} element {under node tag} of an XElement
        /// ex "node":"value"                        
        /// </summary>
        /// <param name="source">XELement</param>
        /// <param name="nodeName">node {tag}</param>
        /// <param name="defaultVal">value when element does not exist</param>
        /// <returns>Converted element</returns>
        public static string ElementToString(this XElement source, string nodeName, string defaultVal)
        {
            string val = defaultVal;
            var element = source.Element(nodeName);
            if (element != null)
                val = element.Value;
            return val;
        }

        /// <summary>
        /// Convert the boolean {value} element {under node tag} of an XElement
        /// ex "node":"value"                        
        /// </summary>
        /// <param name="source">XELement</param>
        /// <param name="nodeName">node {tag}</param>
        /// <param name="defaultVal">value when element does not exist</param>
        /// <returns>Converted element</returns>
        public static bool ElementToBoolean(this XElement source, string nodeName, bool defaultVal)
        {
            bool val = defaultVal;
            var element = source.Element(nodeName);
            if (element != null && element.Value != "")
                val = Convert.ToBoolean(element.Value);
            return val;
        }

        /// <summary>
        /// Convert the string {value} of a {node attribute} of an XElement
        /// ex <node attribute="value"></node>
        /// </summary>
        /// <param name="source">XELement</param>
        /// <param name="attributeName">node {tag} attribute</param>
        /// <param name="defaultVal">value when element does not exist</param>
        /// <returns>Converted element</returns>
        public static string AttributeToString(this XElement source, string attributeName, string defaultVal)
        {
            string val = defaultVal;
            var attrible = source.Attribute(attributeName);
            if (attrible != null)
                val = attrible.Value;
            return val;
        }

        /// <summary>
        /// Convert the string {value} of a {node attribute} of an XElement
        /// ex <node attribute="value"></node>
        /// </summary>
        /// <param name="source">XELement</param>
        /// <param name="attributeName">node {tag} attribute</param>
        /// <param name="defaultVal">value</param>
        /// <returns>Converted element</returns>
        public static int AttributeToInt(this XElement source, string attributeName, int defaultVal)
        {
            int val = defaultVal;
            var attrible = source.Attribute(attributeName);
            if (attrible != null && attrible.Value != "")
                val = Convert.ToInt32(attrible.Value);
            return val;
        }

        /// <summary>
        /// Convert the Enum {value} of a {node attribute} of an XElement
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source">XELement</param>
        /// <param name="attributeName">node {tag} attribute</param>
        /// <param name="defaultVal">value</param>
        /// <returns>Converted element</returns>
        public static T AttributeToEnum<T>(this XElement source, string attributeName, T defaultVal)
        {
            T val = defaultVal;
            var attrible = source.Attribute(attributeName);
            if (attrible != null && attrible.Value != "")
                val = EnumExtension.ToEnum<T>(attrible.Value);
            return val;
        }

        /// <summary>
        /// Convert the bool {value} of a {node attribute} of an XElement
        /// </summary>
        /// <param name="source">XELement</param>
        /// <param name="attributeName">node {tag} attribute</param>
        /// <param name="defaultVal">value</param>
        /// <returns>Converted element</returns>
        public static bool AttributeToBoolean(this XElement source, string attributeName, bool defaultVal)
        {
            bool val = defaultVal;
            var attrible = source.Attribute(attributeName);
            if (attrible != null && attrible.Value != "")
                val = Convert.ToBoolean(attrible.Value);
            return val;
        }

        /// <summary>
        /// Convert the int {value} element {under node tag} of an XElement
        /// ex "node":"0"                        
        /// </summary>
        /// <param name="source">XELement</param>
        /// <param name="nodeName">node {tag}</param>
        /// <param name="defaultVal">value when element does not exist</param>
        /// <returns>Converted element</returns>
        public static int ElementToInt(this XElement source, string nodeName, int defaultVal)
        {
            int val = defaultVal;
            var element = source.Element(nodeName);
            if (element != null && element.Value != "")
                val = Convert.ToInt32(element.Value);
            return val;
        }

        /// <summary>
        /// Convert the float {value} element {under node tag} of an XElement
        /// ex "node":"0.00000" use decimal to avoid data error caused by size difference between float and 
        /// double data.
        /// </summary>
        /// <param name="source">XELement</param>
        /// <param name="nodeName">node {tag}</param>
        /// <param name="defaultVal">value when element does not exist</param>
        /// <returns>Converted element</returns>
        public static float ElementToFloat(this XElement source, string nodeName, float defaultVal)
        {
            float val = defaultVal;
            var element = source.Element(nodeName);
            if (element != null && element.Value != "")
                val = (float)Convert.ToDecimal(element.Value, CultureInfo.InvariantCulture);
            return val;
        }

        /// <summary>
        /// Convert the double {value} element {under node tag} of an XElement
        /// ex "node":"0.00000"                        
        /// </summary>
        /// <param name="source">XELement</param>
        /// <param name="nodeName">node {tag}</param>
        /// <param name="defaultVal">value when element does not exist</param>
        /// <returns>Converted element</returns>
        public static double ElementToDouble(this XElement source, string nodeName, double defaultVal)
        {
            double val = defaultVal;
            var element = source.Element(nodeName);
            if (element != null && element.Value != "")
                val = Convert.ToDouble(element.Value, CultureInfo.InvariantCulture);
            return val;
        }

        /// <summary>
        /// Convert the TmInput string {value} element {under node tag} of an XElement
        /// ex "node":"1.111,NTU"
        /// </summary>
        /// <param name="source">XELement</param>
        /// <param name="nodeName">node {tag}</param>
        /// <param name="defaultVal">value when element does not exist</param>
        /// <returns>Converted element</returns>
        public static string ElementToValueStr(this XElement source, string nodeName, string defaultVal)
        {
            var val = defaultVal;
            var defaultTerminatorType = Terminator.TerminatorType.None;
            var element = source.Element(nodeName);
            // unitMode stays true while the Unit attribute is empty or exactly matches a known
            // terminator string. A unit that only matched after dropping its first character
            // switches it off.
            var unitMode = true;
            if (element != null)
            {
                var unitStr = (string)element.Attribute("Unit") ?? string.Empty;
                if (unitStr != string.Empty)
                {
                    defaultTerminatorType = unitStr.ToTerminatorType();
                    if (Terminator.TerminatorTypeString[(int)defaultTerminatorType] != unitStr)
                        unitMode = false;
                }

                if (element.Value != "")
                {
                    // The result has the form "value,unit", e.g. "1.111" with Unit "NTU" gives
                    // "1.111,NTU".
                    val = element.Value.ToViewString(unitStr);
                    return unitMode
                        ? val
                        : (TmUtilities.ParseWithFixedTerminator(val, defaultTerminatorType) +
                           "," + Terminator.TerminatorTypeString[(int)defaultTerminatorType]);
                }
            }
            // A missing element or one with empty text returns defaultVal unchanged.
            return val;
        }

        /// <summary>
        /// Convert the string {value} element {under node tag} of an XElement
        /// ex "node":"1.111,NTU"
        /// </summary>
        /// <param name="source">XELement</param>
        /// <param name="nodeName">node {tag}</param>
        /// <param name="defaultTerminatorType">default parameter type when unit does not exist</param>
        /// <returns>Converted element's terminator type</returns>
        public static Terminator.TerminatorType ElementToTerminator(this XElement source, string nodeName,
            Terminator.TerminatorType defaultTerminatorType)
        {
            // When the node is missing, the result is None, not defaultTerminatorType; the default
            // only applies when the node exists with no Unit.
            var val = Terminator.TerminatorType.None;
            var element = source.Element(nodeName);
            if (element != null)
            {
                var unitStr = (string)element.Attribute("Unit") ?? string.Empty;
                val = unitStr != string.Empty
                          ? unitStr.ToTerminatorType()
                          : defaultTerminatorType;
            }
            return val;
        }

        /// <summary>
        /// Convert string parameter unit to enum paramter type 
        /// </summary>
        /// <param name="unitStr">string parameter unit</param>
        /// <returns>enum parameter type</returns>
        public static Terminator.TerminatorType ToTerminatorType(this string unitStr)
        {
            var val = Terminator.TerminatorType.None;
            var tpStr = Terminator.TerminatorTypeString.ToList();
            // Blank or whitespace-only units map to None. The index in TerminatorTypeString is
            // cast straight to the enum, so both must list types in the same order.
            if (unitStr.Trim() == string.Empty) return val;
            if (tpStr.Contains(unitStr))
                val = (Terminator.TerminatorType)tpStr.IndexOf(unitStr);
            else
            {
                //special unit
                unitStr = unitStr.Remove(0, 1);
                var idx = tpStr.IndexOf(unitStr);
                if (idx >= 0)
                    val = (Terminator.TerminatorType)idx;
            }

            return val;
        }
    }
}
