/*
 * Saves a calibration kit's standard definitions to XML and loads them back. ToXElement builds a
 * CalKit element with name and id attributes and one child per non-null standard: open, short
 * through short3, thru and waveguide. Recall walks the same child names and writes values into an
 * existing ICalKit, so a missing child or attribute leaves the kit's current value in place. The
 * id attribute is written but not read back, and every number is read through AttributeToDouble.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace ZENDARO.VnaApp.CalKits
{
    public static class CalKitExtension
    {
        public static XElement ToXElement(this ICalKit calKit)
        {
            var e = new XElement("CalKit",
                                 new XAttribute("name", calKit.Label),
                                 new XAttribute("id", calKit.Id)
            );

            // Null standards are omitted, so recalling this element leaves the target's own values
            // for them untouched.
            if (calKit.Open != null) {
                e.Add(new XElement("open",
                                   new XAttribute("c0", calKit.Open.Capacitance0),
                                   new XAttribute("c1", calKit.Open.Capacitance1),
                                   new XAttribute("c2", calKit.Open.Capacitance2),
                                   new XAttribute("c3", calKit.Open.Capacitance3),
                                   new XAttribute("length", calKit.Open.Length)
                ));
            }

            if (calKit.Short != null) {
                // The four shorts share one element layout and differ only by element name, which
                // Recall uses to route each one back.
                e.Add(ToXElement(calKit.Short, "short"));
            }

            if (calKit.Short1 != null) {
                e.Add(ToXElement(calKit.Short1, "short1"));
            }

            if (calKit.Short2 != null) {
                e.Add(ToXElement(calKit.Short2, "short2"));
            }

            if (calKit.Short3 != null) {
                e.Add(ToXElement(calKit.Short3, "short3"));
            }

            if (calKit.Thru != null) {
                e.Add(new XElement("thru", new XAttribute("length", calKit.Thru.Length)));
            }

            if (calKit.WaveguideParams != null) {
                e.Add(new XElement("waveguide", new XAttribute("cutoffFreq", calKit.WaveguideParams.CutOffFreq)));
            }

            return e;
        }

        /// <summary>
        /// These attribute names must stay in step with Recall(XElement, IShortModel), which reads
        /// l0 to l3 and length by the same strings.
        /// </summary>
        private static XElement ToXElement(this IShortModel shortModel, string name)
        {
            return new XElement(name,
                                new XAttribute("l0", shortModel.Inductance0),
                                new XAttribute("l1", shortModel.Inductance1),
                                new XAttribute("l2", shortModel.Inductance2),
                                new XAttribute("l3", shortModel.Inductance3),
                                new XAttribute("length", shortModel.Length));
        }

        public static void Recall(this XElement calKitElement, ICalKit calKit)
        {
            // The name attribute is required, because Attribute returns null when it is absent and
            // reading Value would then throw.
            calKit.Label = calKitElement.Attribute("name").Value;

            XElement e;
            e = calKitElement.Element("open");
            // Values are written into the existing Open object, so calKit.Open must be non-null
            // whenever an open element is present. The same holds for the shorts and
            // WaveguideParams below.
            if (e != null) {
                calKit.Open.Capacitance0 = e.AttributeToDouble("c0", calKit.Open.Capacitance0);
                calKit.Open.Capacitance1 = e.AttributeToDouble("c1", calKit.Open.Capacitance1);
                calKit.Open.Capacitance2 = e.AttributeToDouble("c2", calKit.Open.Capacitance2);
                calKit.Open.Capacitance3 = e.AttributeToDouble("c3", calKit.Open.Capacitance3);
                calKit.Open.Length = e.AttributeToDouble("length", calKit.Open.Length);
            }

            e = calKitElement.Element("short");
            if (e != null) {
                e.Recall(calKit.Short);
            }

            e = calKitElement.Element("short1");
            if (e != null) {
                e.Recall(calKit.Short1);
            }

            e = calKitElement.Element("short2");
            if (e != null) {
                e.Recall(calKit.Short2);
            }

            e = calKitElement.Element("short3");
            if (e != null) {
                e.Recall(calKit.Short3);
            }

            e = calKitElement.Element("thru");
            // Only Thru is null-checked on the kit side; without a Thru object the thru element is
            // ignored.
            if (e != null && calKit.Thru != null) {
                calKit.Thru.Length = e.AttributeToDouble("length", calKit.Thru.Length);
            }

            e = calKitElement.Element("waveguide");
            if (e != null) {
                calKit.WaveguideParams.CutOffFreq = e.AttributeToDouble("cutoffFreq", calKit.WaveguideParams.CutOffFreq);
            }
        }

        /// <summary>
        /// Each inductance and length falls back to its current value, so a partial element updates
        /// only the attributes it carries.
        /// </summary>
        public static void Recall(this XElement shortElem, IShortModel shortModel)
        {
            shortModel.Inductance0 = shortElem.AttributeToDouble("l0", shortModel.Inductance0);
            shortModel.Inductance1 = shortElem.AttributeToDouble("l1", shortModel.Inductance1);
            shortModel.Inductance2 = shortElem.AttributeToDouble("l2", shortModel.Inductance2);
            shortModel.Inductance3 = shortElem.AttributeToDouble("l3", shortModel.Inductance3);
            shortModel.Length = shortElem.AttributeToDouble("length", shortModel.Length);
        }

        /// <summary>
        /// Returns the named attribute's value as a double. If the value is invalid or the attribute does not exist
        /// the provided default value is returned
        /// </summary>
        public static double AttributeToDouble(this XElement elem, string name, double defaultVal)
        {
            XAttribute attr = elem.Attribute(name);
            if (attr == null) {
                return defaultVal;
            }
            try {
                // The invariant culture makes "1.5E-12" parse the same on any locale. A malformed
                // value, such as empty text, lands in the catch and yields the default.
                return Convert.ToDouble(attr.Value, CultureInfo.InvariantCulture.NumberFormat);
            } catch (Exception) {
                return defaultVal;
            }
        }

        /// <summary>
        /// Returns the named attribute's value as an int. If the value is invalid or the attribute does not exist
        /// the provided default value is returned
        /// </summary>
        public static int AttributeToInt(this XElement elem, string name, int defaultVal)
        {
            XAttribute attr = elem.Attribute(name);
            if (attr == null) {
                return defaultVal;
            }
            try {
                // This parses with the current culture. Text outside the int range throws
                // OverflowException, which the catch turns into the default.
                return Convert.ToInt32(attr.Value);
            } catch (Exception) {
                return defaultVal;
            }
        }
    }
}
