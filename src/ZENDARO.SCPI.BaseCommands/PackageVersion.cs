using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZENDARO.Common.Utilities;

namespace ZENDARO.SCPI.BaseCommands
{
    /// <summary>
    /// The numbers of the installed software package: the version attribute ("major.minor.debug")
    /// of the package element in \cpl\PackageVersion.xml, read when asked; 0 for a number the file
    /// does not give (no file, no attribute, fewer parts).
    /// </summary>
    public static class PackageVersion
    {
        private const string PackageVersionFile = "PackageVersion.xml";

        public static int MajorVersionNumber
        {
            get { return GetVersionNumber(0); }
        }

        public static int MinorVersionNumber
        {
            get { return GetVersionNumber(1); }
        }

        public static int DebugVersionNumber
        {
            get { return GetVersionNumber(2); }
        }

        private static int GetVersionNumber(int index)
        {
            var path = Constants.PackageInfoDir + PackageVersionFile;
            if (!File.Exists(path))
            {
                return 0;
            }

            var version = XDocument.Load(path).Descendants("package").First().Attribute("version");
            var parts = version == null ? new string[0] : version.Value.Split('.');
            int number;
            return index < parts.Length && Int32.TryParse(parts[index], out number) ? number : 0;
        }
    }
}
