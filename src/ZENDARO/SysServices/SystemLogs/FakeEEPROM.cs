using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using ZENDARO.Core.Interfaces.SysServices;
using OpenNETCF.IO;

namespace ZENDARO.SysServices.SystemLogs
{
    public class FakeEEPROM
    {
        #region CONSTANTS

        /// <summary>
        /// The path is relative, so where the file ends up depends on how the platform resolves
        /// relative paths.
        /// </summary>
        private const string FilePath = ".\\SystemLogEEPROM.xml";

        /* Package Info */
        public const string PACKAGE_INFO = "PackageInfo";

        /* Hours Of Operation */
        public const string HOURS_OF_OPERATION = "HoursOfOperation";

        /* Model Number */
        public const string MODEL_NUMBER = "ModelNumber";

        /* Serial Number External */
        public const string EXT_SERIAL_NUMBER = "ExternalSerialNumber";

        /* Serial Number Internal */
        public const string INT_SERIAL_NUMBER = "InternalSerialNumber";

        /* Temperature */
        public const string TEMPERATURE = "Temperature";

        /* Battery Status */
        public const string BATTERY_STATUS = "BatteryStatus";

        /* System Voltage */
        public const string SYSTEM_VOLTAGE = "SystemVoltage";

        /* FPGA Version */
        public const string FPGA_VERSION = "FpgaVersion";

        /* Power On Count */
        public const string POWER_ONS = "PowerOns";

        /* Options*/
        public const string OPTIONS = "Options";

        /* BSP Version */
        public const string BSP_VERSION = "BSPVersion";
        #endregion

        #region Private Members

        private XmlTextWriter Writer;
        private XmlTextReader Reader;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public FakeEEPROM()
        {
            /* If file doesn't exist create a file with the needed format */
            if (!System.IO.File.Exists(FilePath))
            {
                // A missing file is created with every element set to its default value, so reads
                // and writes find all keys.
                Writer = new XmlTextWriter(FilePath, null);
                InitXMLFile();
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~FakeEEPROM()
        {
            if (Writer != null)
            {
                Writer.Close();
            }
            if (Reader != null)
            {
                Reader.Close();
            }
        }

        /// <summary>
        /// Initialize XML File
        /// </summary>
        public void InitXMLFile()
        {
            // The writer is closed at the end of this method, so calling it again on the same
            // instance fails.
            Writer.WriteStartDocument();
            Writer.WriteComment("Created by : Sam Placeholder");
            Writer.WriteComment("Info: This file contains System Log entries.");
            Writer.WriteStartElement("SystemLogData");

            Writer.WriteElementString(PACKAGE_INFO, "0.00.00.00");
            Writer.WriteElementString(HOURS_OF_OPERATION, "0");
            Writer.WriteElementString(MODEL_NUMBER, "0");
            Writer.WriteElementString(EXT_SERIAL_NUMBER, "0");
            Writer.WriteElementString(INT_SERIAL_NUMBER, "0");
            Writer.WriteElementString(TEMPERATURE, "0");
            Writer.WriteElementString(BATTERY_STATUS, "0");
            Writer.WriteElementString(SYSTEM_VOLTAGE, "0");
            Writer.WriteElementString(FPGA_VERSION, "0");
            Writer.WriteElementString(POWER_ONS, "0");
            Writer.WriteElementString(OPTIONS, "0");
            Writer.WriteElementString(BSP_VERSION, "0");

            Writer.WriteEndElement();
            Writer.WriteEndDocument();
            Writer.Flush();
            Writer.Close();
        }

        /// <summary>
        /// Emulates reading of data from EEPROM memory
        /// </summary>
        /// <param name="Address">Element from where data is to be read</param>
        /// <param name="NumberOfBytes">Width of Data being read in Bytes</param>
        /// <returns>Data in string format</returns>
        public string ReadEEPROM(string Address, uint NumberOfBytes)
        {
           // The file is opened again on each read and closed before returning.
           Reader = new XmlTextReader(FilePath);
           // With no resolver, external entities and DTDs referenced by the file are not loaded.
           Reader.XmlResolver = null;
           string sData = "0";
           // Only the first element with a matching name is returned; an unknown name gives "0".
           while (Reader.Read())
            {
                XmlNodeType nType = Reader.NodeType;   
                if (nType == XmlNodeType.Element)
                {
                    if (Reader.Name == Address)
                    {
                        // ReadElementString throws if the element has child elements, so values
                        // must be plain text.
                        sData = Reader.ReadElementString(Address);
                        Reader.Close();
                        // NumberOfBytes is not used; the stored text is returned whatever the
                        // width.
                        return sData;
                    }
                    else
                    {
                        sData = "0";
                    }
                }               
            }
            Reader.Close();
            return sData;
        }

        /// <summary>
        /// Emulates writing of data to memory
        /// </summary>
        /// <param name="Address">Element to which data is to be written</param>
        /// <param name="Data">Data to be written</param>
        /// <param name="NumberOfBytes">Width of Data to be written in Bytes</param>
        /// <returns>Success Message?</returns>
        public bool WriteEEPROM(string Address, int Data, uint NumberOfBytes)
        {

            // The whole file is loaded, one element is changed and the whole file is saved again,
            // so writes that run at the same time can lose each other's changes.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(FilePath);

            XmlNodeList nList = xmlDoc.GetElementsByTagName(Address);
            // If no element has this name, Node is null and the next line throws.
            XmlNode Node = nList.Item(0);

            // The value is saved as decimal text in the invariant-style form produced by
            // int.ToString, for example -5 becomes "-5".
            Node.InnerText = Data.ToString();

            xmlDoc.Save(FilePath);

           
                // True is returned only when no step above has thrown; every failure shows up as
                // an exception.
                return true;



            
        }
    }
}
