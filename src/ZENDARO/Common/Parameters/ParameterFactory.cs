/*
 * Builds a process-wide cache of typed parameter definitions from XML. An instrument name is read
 * from a package-version file when present, otherwise "Sonic" is used. That name picks two
 * definition files next to the executable: a common file is loaded first, then the package file.
 * Each file is scanned once per supported type, and every match is added to the shared collection.
 * Afterwards the unit conversion is told the instrument name. The static getters build the cache
 * on their first call, and later calls return the same collection and name.
 */
using ZENDARO.Common.Utilities;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ZENDARO.Common.Parameters
{
    public class ParameterFactory
    {
        /// <summary>
        /// Shared cache for both getters, where null means not built yet. build assigns it before
        /// reading any file, because the loader adds to this field rather than to a local.
        /// </summary>
        private static ParameterCollection _parameters = null;
        /// <summary>
        /// Starts as "Sonic" and is overwritten only by build.
        /// </summary>
        private static string _instrumentName = "Sonic";
       
        /// <summary>
        /// Internal, so outside the assembly the collection is reached only through the static
        /// getters.
        /// </summary>
        internal ParameterFactory()
        {
            // empty constructor purpose
        }

        internal ParameterCollection build()
        {
            _parameters = new ParameterCollection();
            XDocument doc = null;

            // Rooted path, so the package-version file is looked up at \cpl\PackageVersion.xml and
            // not relative to the executable.
            string cplFolderPath = "\\cpl\\";
            string packageVersionXmlFileName = cplFolderPath + "PackageVersion.xml";
            if (File.Exists(packageVersionXmlFileName))
            {
                doc = XDocument.Load(packageVersionXmlFileName);
                // Takes the name attribute of the first package element anywhere in the document.
                // First throws if there is no package element, and a missing attribute makes
                // .Value throw, so either exception leaves build.
                _instrumentName = doc.Descendants("package").First().Attribute("name").Value;
            }
            else
                _instrumentName = "Sonic";

            string exeFolderPath = Constants.ExecutableDirectory;

            // No separator is inserted, so the directory string must end with one. With the
            // fallback name the files are SonicCommon.xml and Sonic_4G.xml.
            string commonXmlFileName = exeFolderPath + _instrumentName + "Common.xml";
            string packageXmlFileName = exeFolderPath + _instrumentName + "_4G.xml";

            // Common definitions are added before package ones. A missing file is skipped
            // silently, so the collection can end up empty.
            if(File.Exists(commonXmlFileName))
                ReadParameterAndAddToCollection(commonXmlFileName);

            if (File.Exists(packageXmlFileName))
                ReadParameterAndAddToCollection(packageXmlFileName);

            // Runs even when neither file exists, so the resolution always follows the chosen
            // instrument name.
            UnitConversion.SetTerminatorResolution(_instrumentName);
            return _parameters;
        }

        public static string GetInstrumentName()
        {
            if (_parameters == null)
            {
                // Building here, rather than only reading the field, makes the returned name come
                // from PackageVersion.xml instead of the initial default.
                _parameters = new ParameterFactory().build();
            }
            return _instrumentName;
        }

        public static IParameterCollection GetParameters()
        {
            // Lazy creation: the first caller builds and stores the collection, and every later
            // call returns that same instance.
            return _parameters ?? ( _parameters = new ParameterFactory().build());
        }

        private void ReadParameterAndAddToCollection(string filename)
        {
            // Each type section below re-scans all Parameter elements and keeps those whose Type
            // text matches exactly; any other Type value is ignored. Doubles are added first, then
            // floats, ints, bools and enums. The queries are lazy, so a parse error surfaces
            // inside the foreach, after the earlier sections have already been added.
            XDocument doc = XDocument.Load(filename);

            #region double
            // Invariant culture means "0.5" parses as one half on any device locale. Every listed
            // child element must exist, because a missing one makes .Value throw.
            var doubleParams = from data in doc.Descendants("Parameter")
                           where data.Element("Type").Value == "double"
                           select new Parameter<double>()
                           {
                               Name = data.Element("Name").Value,
                               ParamType = typeof (double),
                               Terminator = ParseUnit(data.Element("Unit").Value),
                               DefaultVal = Convert.ToDouble(data.Element("Default").Value, CultureInfo.InvariantCulture),
                               Max = Convert.ToDouble(data.Element("Max").Value, CultureInfo.InvariantCulture),
                               Min = Convert.ToDouble(data.Element("Min").Value, CultureInfo.InvariantCulture),
                               MinStep = Convert.ToDouble(data.Element("MinStep").Value, CultureInfo.InvariantCulture),
                               NeedSave = Convert.ToBoolean(data.Element("NeedSave").Value),
                               NotifyHW = Convert.ToBoolean(data.Element("NotifyHW").Value),
                               CheckMaxMin = Convert.ToBoolean(data.Element("CheckMaxMin").Value)
                           };
            foreach (var param in doubleParams)
            {
                _parameters.Add(param.Name, param);
            }
            #endregion

            #region float
            // Floats are parsed as double and then narrowed, so 0.1, for example, is stored as the
            // nearest float.
            var floatParams = from data in doc.Descendants("Parameter")
                           where data.Element("Type").Value == "float"
                           select new Parameter<float>()
                           {
                               Name = data.Element("Name").Value,
                               ParamType = typeof(float),
                               Terminator = ParseUnit(data.Element("Unit").Value),
                               DefaultVal = (float)Convert.ToDouble(data.Element("Default").Value, CultureInfo.InvariantCulture),
                               Max = (float)Convert.ToDouble(data.Element("Max").Value, CultureInfo.InvariantCulture),
                               Min = (float)Convert.ToDouble(data.Element("Min").Value, CultureInfo.InvariantCulture),
                               MinStep = (float)Convert.ToDouble(data.Element("MinStep").Value, CultureInfo.InvariantCulture),
                               NeedSave = Convert.ToBoolean(data.Element("NeedSave").Value),
                               NotifyHW = Convert.ToBoolean(data.Element("NotifyHW").Value),
                               CheckMaxMin = Convert.ToBoolean(data.Element("CheckMaxMin").Value)
                           };
            foreach (var param in floatParams)
            {
                _parameters.Add(param.Name, param);
            }
            #endregion

            #region int
            // Int values use Convert.ToInt32 with the current culture and allow no fractional
            // part, so "1.5" throws a FormatException.
            var intParams = doc.Descendants("Parameter").Where(data => data.Element("Type").Value == "int")
                .Select(data => new Parameter<int>()
                {
                    Name = data.Element("Name").Value,
                    ParamType = typeof(int),
                    Terminator = ParseUnit(data.Element("Unit").Value),
                    DefaultVal = Convert.ToInt32(data.Element("Default").Value),
                    Max = Convert.ToInt32(data.Element("Max").Value),
                    Min = Convert.ToInt32(data.Element("Min").Value),
                    MinStep = Convert.ToInt32(data.Element("MinStep").Value),
                    NeedSave = Convert.ToBoolean(data.Element("NeedSave").Value),
                    NotifyHW = Convert.ToBoolean(data.Element("NotifyHW").Value),
                    CheckMaxMin = Convert.ToBoolean(data.Element("CheckMaxMin").Value)
                }
            );
            foreach (var param in intParams)
            {
                _parameters.Add(param.Name, param);
            }
            #endregion

            #region bool
            // Bool parameters read no Unit, Max, Min or MinStep and get the String terminator.
            // Convert.ToBoolean accepts only true or false, in any letter case, so "1" throws.
            var boolParams = from data in doc.Descendants("Parameter")
                         where data.Element("Type").Value == "bool"
                         select new Parameter<bool>
                         {
                             Name = data.Element("Name").Value,
                             ParamType = typeof(bool),
                             Terminator = Terminator.TerminatorType.String,
                             DefaultVal = Convert.ToBoolean(data.Element("Default").Value),
                             NeedSave = Convert.ToBoolean(data.Element("NeedSave").Value),
                             NotifyHW = Convert.ToBoolean(data.Element("NotifyHW").Value),
                             CheckMaxMin = Convert.ToBoolean(data.Element("CheckMaxMin").Value)
                         };

            foreach (var param in boolParams)
            {
                _parameters.Add(param.Name, param);
            }
            #endregion

            #region string
            // Type "enum" maps to a string parameter whose default is the raw Default text, with
            // the same fixed terminator and no limits.
            var stringParams = from data in doc.Descendants("Parameter")
                               where data.Element("Type").Value == "enum"
                               select new Parameter<string>()
                               {
                                   Name = data.Element("Name").Value,
                                   ParamType = typeof(string),
                                   Terminator = Terminator.TerminatorType.String,
                                   DefaultVal = data.Element("Default").Value,
                                   NeedSave = Convert.ToBoolean(data.Element("NeedSave").Value),
                                   NotifyHW = Convert.ToBoolean(data.Element("NotifyHW").Value),
                                   CheckMaxMin = Convert.ToBoolean(data.Element("CheckMaxMin").Value)
                               };
            foreach (var param in stringParams)
            {
                _parameters.Add(param.Name, param);
            }
            #endregion
        }

        /// <summary>
        /// Looks the unit up in TerminatorTypeString by exact, case-sensitive match and casts its
        /// position to the enum. That list must therefore stay in the same order as the enum's
        /// values: a unit at position 3 yields (TerminatorType)3. Units not in the list go to
        /// HandleSpecialUnit.
        /// </summary>
        private Terminator.TerminatorType ParseUnit(string unitStr)
        {
            if (Terminator.TerminatorTypeString.Contains(unitStr))
            {
                int index = Terminator.TerminatorTypeString.ToList().IndexOf(unitStr);
                return (Terminator.TerminatorType) index;
            }
            return HandleSpecialUnit(unitStr);
        }

        /// <summary>
        /// Maps three unit spellings that are absent from the list onto enum members; any other
        /// text becomes String.
        /// </summary>
        private Terminator.TerminatorType HandleSpecialUnit(string unitStr)
        {
            switch (unitStr)
            {
                case "Degree":
                    return Terminator.TerminatorType.Degree;
                case "GreekOmega":
                    return Terminator.TerminatorType.Ohm;
                case "Degree C":
                    return Terminator.TerminatorType.DegreeCelsius;
                    
            } 
            return Terminator.TerminatorType.String;
        }
    }
}
