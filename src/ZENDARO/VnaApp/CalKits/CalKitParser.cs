using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.CalKits
{
    /// <summary>
    /// This class parses cal kit data file and turn raw data into Cal kit models
    /// </summary>
    internal class CalKitParser
    {

        /// <summary>
        /// Parse cal kit data file and build cal kit collection
        /// </summary>
        internal void ReadFileAndBuildCollection()
        {
            // Both kit files are optional; a missing file is silently skipped, but a malformed
            // file or a missing CalKits root throws.
            var executablePath = ZENDARO.Common.Utilities.Constants.ExecutableDirectory;
            string KitPathX = executablePath + "\\CalKitSOLX.xml";
            string KitPathL = executablePath + "\\CalKitSSL.xml";
            CalKitConst.ConnectorId connectorId;

            // read CalKitSOLX.xml file
            if(File.Exists(KitPathX))
            {
                var doc = XDocument.Load(KitPathX);
                var xCalKits = doc.Element("CalKits").Elements("CalKit");

                foreach (var xCalKit in xCalKits)
                {
                    // Kits without a name attribute are skipped; a kit whose name and id match no
                    // known connector makes LookupId throw, aborting the rest of the load.
                    var kitName = xCalKit.Attribute("name");
                    if(kitName != null)
                    {
                        string kitname = kitName.Value;
                        var kitId = xCalKit.Attribute("id");
                        string Id = null;
                        if(kitId != null)
                        {
                            Id = kitId.Value;
                        }
                        
                        connectorId = Helper.LookupId(kitname,Id);

                        ReadSOLXKitsAndBuildCollection(xCalKit, connectorId);
                    }

                }
            }

            // read CalKitSSL.xml file
            if (File.Exists(KitPathL))
            {
                var doc = XDocument.Load(KitPathL);
                var xCalKits = doc.Element("CalKits").Elements("CalKit");

                foreach (var xCalKit in xCalKits)
                {
                    var kitName = xCalKit.Attribute("name");
                    if(kitName!= null)
                    {
                        string kitname = kitName.Value;
                        var kitId = xCalKit.Attribute("id");
                        string ID = null;
                        if(kitId != null)
                        {
                            ID = kitId.Value;
                        }

                        connectorId = Helper.LookupId(kitname, ID);
                        ReadSSLKitsAndBuildCollection(xCalKit, connectorId);
                    }
                    

                    
                }
            }
        }

        /// <summary>
        /// Parse cal kit xml file and create a cal kit ( S*OLT, S*OLN )
        /// </summary>
        /// <param name="xElement">Calibration elements</param>
        /// <param name="connectorId">Connector type</param>
        internal void ReadSOLXKitsAndBuildCollection(XElement xElement, CalKitConst.ConnectorId connectorId)
        {
            ConnectorSex connectorSex = ConnectorSex.None;
            bool isConnectorFound = false;

            // Only connectors in the known male, female or user-defined lists are loaded; any
            // other connector id is ignored without error.
            if (CalKitBuilder.SolxCoaxMaleConnectorIds.Contains(connectorId ) || CalKitBuilder.SoltCoaxMaleConnectorIds.Contains(connectorId ))
            {
                connectorSex = ConnectorSex.Male;
                isConnectorFound = true;
            }
            else if (CalKitBuilder.SolxCoaxFemaleConnectorIds.Contains(connectorId) || CalKitBuilder.SoltCoaxFemaleConnectorIds.Contains(connectorId))
            {
                connectorSex = ConnectorSex.Female;
                isConnectorFound = true;
            }
            else if (CalKitConst.CoaxSolxUserDefineConnectorIds.Contains(connectorId) || CalKitConst.WaveguideSolxUserDefineConnectorIds.Contains(connectorId))
            {
                connectorSex = ConnectorSex.None;
                isConnectorFound = true;
            }

            if (!isConnectorFound)
            {
                return;
            }

            // Open
            var xOpen = xElement.Element("Open");
            if (xOpen != null)
            {
                switch (connectorSex)
                {
                    case ConnectorSex.Male:
                        // Dictionary.Add throws on a duplicate connector id, so the same kit
                        // appearing twice in a file stops loading.
                        CalKitBuilder.OpenMaleModels.Add(connectorId, ParseAndCreateOpenModel(xOpen));
                        break;

                    case ConnectorSex.Female:
                        CalKitBuilder.OpenFemaleModels.Add(connectorId, ParseAndCreateOpenModel(xOpen));
                        break;

                    default:
                        // Connectors without a sex register one shared model instance under both
                        // the male and female tables.
                        var male = ParseAndCreateOpenModel(xOpen);
                        CalKitBuilder.OpenMaleModels.Add(connectorId, male);
                        CalKitBuilder.OpenFemaleModels.Add(connectorId, male);
                        break;
                }
            }

            // Short

            xOpen = xElement.Element("Short");
            if (xOpen != null)
            {
                switch (connectorSex)
                {
                    case ConnectorSex.Male:
                        CalKitBuilder.ShortMaleModels.Add(connectorId, ParseAndCreateShortModel(xOpen));
                        break;

                    case ConnectorSex.Female:
                        CalKitBuilder.ShortFemaleModels.Add(connectorId, ParseAndCreateShortModel(xOpen));
                        break;

                    default:
                        var male = ParseAndCreateShortModel(xOpen);
                        CalKitBuilder.ShortMaleModels.Add(connectorId, male);
                        CalKitBuilder.ShortFemaleModels.Add(connectorId, male);
                        break;
                }
            }

            //Thru
            xOpen = xElement.Element("Thru");
            if (xOpen != null)
            {
                // A missing length attribute gives a zero-length thru.
                CalKitBuilder.ThruModels.Add(connectorId, 
                    new ThruRecipModel(xOpen.AttributeOrDefault("length", 0)));
            }

            //Waveguide
            xOpen = xElement.Element("Waveguide");
            if (xOpen != null)
            {
                // The cutoff frequency defaults to 1e9 when the attribute is missing or
                // unparsable.
                CalKitBuilder.WaveGuideModels.Add(connectorId, 
                    new WaveguideParams(xOpen.AttributeOrDefault("cutoffFreq", 1e9)));
            }
        }

        /// <summary>
        /// Parse cal kit xml file and create a cal kit ( SSL )
        /// </summary>
        /// <param name="xElement">Calibration elements</param>
        /// <param name="connectorId">Connector type</param>
        internal void ReadSSLKitsAndBuildCollection(XElement xElement, CalKitConst.ConnectorId connectorId )
        {
            // Waveguide and coax SSLT cal kits as well as the solt is predefined cal kit
            bool isConnectorFound = (CalKitConst.WaveguideSsltUserDefineConnectorIds.Contains(connectorId)  || CalKitBuilder.WaveguideIds.Contains(connectorId) || CalKitConst.CoaxSsltUserDefineConnectorIds.Contains(connectorId));
            // Only waveguide connectors and user-defined coax or waveguide SSL connectors are
            // accepted here.
            if (!isConnectorFound)
            {
                return;
            }

            // Short1
            var xOpen = xElement.Element("Short1");
            if (xOpen != null)
            {
                CalKitBuilder.Short1Models.Add(connectorId, ParseAndCreateShortModel(xOpen));
            }
            //Short2
            xOpen = xElement.Element("Short2");
            if (xOpen != null)
            {
                CalKitBuilder.Short2Models.Add(connectorId, ParseAndCreateShortModel(xOpen));
            }

            //Waveguide
            xOpen = xElement.Element("Waveguide");
            if (xOpen != null)
            {
                // A connector defined with a Waveguide element in both files would be added twice
                // to WaveGuideModels and throw.
                CalKitBuilder.WaveGuideModels.Add(connectorId, 
                    new WaveguideParams(xOpen.AttributeOrDefault("cutoffFreq", 1e9)));
            }

          

        }

        /// <summary>
        /// Parse open model from xml element
        /// </summary>
        /// <param name="elem">Open model element</param>
        /// <returns>Open model</returns>
        internal IOpenModel ParseAndCreateOpenModel(XElement elem)
        {
            // Every coefficient defaults to 0 when absent or unparsable, so a bare Open element
            // yields a zero-length, zero-capacitance open.
            double c0 = elem.AttributeOrDefault("c0", 0);
            double c1 = elem.AttributeOrDefault("c1", 0);
            double c2 = elem.AttributeOrDefault("c2", 0);
            double c3 = elem.AttributeOrDefault("c3", 0);
            double len = elem.AttributeOrDefault("length", 0);

            return new OpenModel(c0, c1, c2, c3, len);
        }

        /// <summary>
        /// Parse short model from xml element
        /// </summary>
        /// <param name="elem">Short model element</param>
        /// <returns>Short model</returns>
        internal IShortModel ParseAndCreateShortModel(XElement elem)
        {
            double l0 = elem.AttributeOrDefault("l0", 0);
            double l1 = elem.AttributeOrDefault("l1", 0);
            double l2 = elem.AttributeOrDefault("l2", 0);
            double l3 = elem.AttributeOrDefault("l3", 0);
            double len = elem.AttributeOrDefault("length", 0);

            return new ShortModel(l0, l1, l2, l3, len);
        }
    }

    /// <summary>
    /// Extensions for xml parser
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Look up calkit id from Name attribute and Id attribute of xml
        /// </summary>
        /// <param name="name">Name attribute</param>
        /// <param name="id">Id attribiute</param>
        /// <returns>Calkit Id</returns>
        public static CalKitConst.ConnectorId LookupId(this string name, string id)
        {
            // If the XML contains an id for the connector type, then use that.
            // Otherwise figure out what connector type we have based on the kit name.
            
            if (!string.IsNullOrEmpty(id))
            {
                // An id takes priority over the name and is compared with the enum member's name;
                // an unmatched id falls back to the name lookup.
                foreach (var calKit in CalKitConst.CalKitNames.Where((calKit) => calKit.Key.ToString() == id))
                {
                    return calKit.Key;
                }
            }
            
            // If the above check failed due to unavailable id (or not found), look up connector id using the name
            foreach (var calKit in CalKitConst.CalKitNames.Where((calKit) => calKit.Value == name))
            {
                return calKit.Key;
            }
            
            // Reached only when neither id nor name matches a known kit.
            throw new ArgumentException("Cal kit not supported");
        }

        /// <summary>
        /// Extension method which extracts the value as a double from an attribute on an XML element. If such an attribute cannot be found, a default value is returned.
        /// </summary>
        /// <param name="elem">XML element from where the attribute should be extracted</param>
        /// <param name="name">Name of the attribute</param>
        /// <param name="defaultVal">Default value to return</param>
        /// <returns>Value of the XML attribute as a double or the specified default value</returns>
        public static double AttributeOrDefault(this XElement elem, string name, double defaultVal)
        {
            var attribute = elem.Attribute(name);

            if (attribute == null)
            {
                return defaultVal;
            }

            try
            {
                // Wrap in unspecified culture and invariant number format to force parser to use dots and be culture independent
                return Convert.ToDouble(attribute.Value, CultureInfo.InvariantCulture.NumberFormat);
            }
            catch (Exception)
            {
                // A value that cannot be parsed falls back to the default
                return defaultVal;
            }
        }
    }
}
