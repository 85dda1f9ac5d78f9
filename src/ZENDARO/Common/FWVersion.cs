/*
 * Parses a dotted version string into three integer parts and formats them back for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENDARO.Common
{
    /// <summary>
    /// Independently defined firmware version for the reader itself
    /// </summary>
    public class FWVersion : IFWVersion
    {
        public int Major
        {
            get { return _major; }
            internal set { _major = value; }
        }
        public int Minor
        {
            get { return _minor; }
            internal set { _minor = value; }
        }
        public int Build
        {
            get { return _build; }
            internal set { _build = value; }
        }
        private int _major;
        private int _minor;
        private int _build;
        public FWVersion(string fwVersion)
        {
            // Missing parts are padded with zero, so "2.1" gives Major 2, Minor 1, Build 0; parts
            // beyond the third are ignored.
            List<string> strs = fwVersion.Split('.').ToList();
            while (strs.Count < 3)
                strs.Add("0");
            // Convert.ToInt16 throws on non-numeric text or on values outside the 16-bit range, so
            // a bad string fails construction.
            Major = Convert.ToInt16(strs[0]);
            Minor = Convert.ToInt16(strs[1]);
            Build = Convert.ToInt16(strs[2]);
        }
        /// <summary>
        /// return a formatted version string displaying the major, minor and build
        /// </summary>
        public string ToDisplayString()
        {
            // Always shows three parts, so a version built from "2.1" prints as 2.1.0.
            return Major + "." + Minor + "." + Build;
        }
    }
}
