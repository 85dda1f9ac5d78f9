/*
 * Writes one event log entry as an XML Entry element through an XmlWriter. The time and the
 * numeric entry type become attributes, while source, message and the optional temperature and
 * second message become child elements. WriteEntry returns false instead of throwing, and the two
 * private helpers each write one text-valued element or attribute.
 */
using System;
using System.Xml;

namespace ZENDARO.SysServices.EventLogs
{
    static class XmlTextWriterExtension
    {
        public static bool WriteEntry(this XmlWriter writer, IACCFEventLogEntry entry)
        {
            // A null or closed writer gives false without writing anything, so callers can keep
            // appending after the writer has been closed.
            if (writer == null || writer.WriteState == WriteState.Closed) return false;
            try
            {
                writer.WriteStartElement("Entry");

                // The "s" format gives a sortable ISO 8601 style stamp with no time zone part.
                writer.WriteAttributeWithTag("Time", entry.TimeStamp.ToString("s"));
                // The entry type is stored as its integer value, not its name.
                writer.WriteAttributeWithTag("Type", ((int) entry.EntryType).ToString());

                if (entry.IsTemperatureValid)
                {
                    writer.WriteElementWithTag("Temperature", entry.Temperature.ToString());
                }

                writer.WriteElementWithTag("Source", entry.ModuleName);
                writer.WriteElementWithTag("Message", entry.Message);

                if (entry.IsAdditionalMessageValid)
                {
                    writer.WriteElementWithTag("Message2", entry.AdditionalMessage);
                }
                // WriteFullEndElement always emits a separate closing tag and never a self-closing
                // one, so each entry produces exactly one "</Entry>" text.
                writer.WriteFullEndElement();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private static void WriteElementWithTag(this XmlWriter writer, string elemName, string value)
        {
            writer.WriteStartElement(elemName);
            writer.WriteString(value);
            writer.WriteEndElement();
        }

        private static void WriteAttributeWithTag(this XmlWriter writer, string attrName, string value)
        {
            writer.WriteStartAttribute(attrName);
            writer.WriteString(value);
            writer.WriteEndAttribute();
        }
    }
}
