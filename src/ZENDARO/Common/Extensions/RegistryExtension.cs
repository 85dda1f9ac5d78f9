/*
 * Reads and writes a fixed table of named registry values, each tied to a subkey and a value kind,
 * and saves or restores them through an XML file. The public wrappers look the name up in
 * RegistryCollection and call a private helper that opens the subkey and closes it in finally. The
 * wrappers turn any exception into a false result. Network values take an adapter name, which is
 * prefixed to their subkey under comm. CreateRegistryFile writes the values flagged
 * SaveRecallNeeded to RegistryFilePath, and SetRegistryFromFile later writes them back under
 * LocalMachine and deletes the file.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENDARO.Common.Extensions
{
    public static class RegistryExtension
    {
        /// <summary>
        /// The path is rooted at the top of the file system, not relative to the working directory,
        /// and both file methods use it.
        /// </summary>
        public const string RegistryFilePath = @"\User\Registry.xml";
        public const string RegistryBackupFilePath = @"\User\RegistryBackup.xml";

        /// <summary>
        /// Name of the XML root element; CreateRegistryFile writes it and SetRegistryFromFile looks
        /// every entry up beneath it.
        /// </summary>
        private const string RegistryRoot = @"RegistryInfo";

        /// <summary>
        /// Lookup by value name, where each key equals its Name. SaveRecallNeeded decides whether
        /// the file methods save and restore the value, and ValueKind decides how the saved text is
        /// converted back. The four network entries hold only the tail of their subkey, which
        /// GetNetworkSubKey completes.
        /// </summary>
        public static readonly Dictionary<string, RegistryItem> RegistryCollection = new Dictionary<string, RegistryItem>(12)
        {
            { "AutoDST", new RegistryItem { Name = "AutoDST", SubKey = @"Software\Microsoft\Clock", ValueKind = RegistryValueKind.DWord, SaveRecallNeeded = true } }
            ,{ "ACUserIdle", new RegistryItem { Name = "ACUserIdle", SubKey = @"System\CurrentControlSet\Control\Power\Timeouts", ValueKind = RegistryValueKind.DWord, SaveRecallNeeded = true } }
            ,{ "CalDataValid", new RegistryItem { Name = "CalDataValid", SubKey = @"HARDWARE\DEVICEMAP\TOUCH", ValueKind = RegistryValueKind.DWord, SaveRecallNeeded = false } }
            ,{"BattUserIdle", new RegistryItem { Name = "BattUserIdle", SubKey = @"System\CurrentControlSet\Control\Power\Timeouts", ValueKind = RegistryValueKind.DWord, SaveRecallNeeded = true } }
            ,{"HeadlessMode", new RegistryItem { Name = "HeadlessMode", SubKey = @"HARDWARE", ValueKind = RegistryValueKind.DWord, SaveRecallNeeded = false } }
            ,{"Cursor", new RegistryItem { Name = "Cursor", SubKey = @"System\\GDI\\Drivers", ValueKind = RegistryValueKind.DWord, SaveRecallNeeded = true } }
            ,{"TouchEnabled", new RegistryItem { Name = "TouchEnabled", SubKey = @"HARDWARE\\DEVICEMAP\\TOUCH", ValueKind = RegistryValueKind.DWord, SaveRecallNeeded = true } }
            ,{"IpAddress", new RegistryItem { Name = "IpAddress", SubKey = @"\\Parms\\Tcpip", ValueKind = RegistryValueKind.MultiString, SaveRecallNeeded = true } }
            ,{"SubnetMask", new RegistryItem { Name = "SubnetMask", SubKey = @"\\Parms\\Tcpip", ValueKind = RegistryValueKind.MultiString, SaveRecallNeeded = true } }
            ,{"DefaultGateway", new RegistryItem { Name = "DefaultGateway", SubKey = @"\\Parms\\Tcpip", ValueKind = RegistryValueKind.MultiString, SaveRecallNeeded = true } }
            ,{"EnableDHCP", new RegistryItem { Name = "EnableDHCP", SubKey = @"\\Parms\\Tcpip", ValueKind = RegistryValueKind.DWord, SaveRecallNeeded = true } }
            ,{"MACAddress", new RegistryItem { Name = "MACAddress", SubKey = @"Drivers\\EthernetMAC", ValueKind = RegistryValueKind.Binary, SaveRecallNeeded = false } } //This value should be different per device
        };

        public static bool IsRegistered(string key)
        {
            return RegistryCollection.ContainsKey(key);
        }

        /// <summary>
        /// Sets or Create a new registry key at RegistryCollection path
        /// </summary>
        /// <param name="key">Needs to be in RegistryCollection</param>
        /// <param name="value">The value of the registy key</param>
        /// <returns></returns>
        public static bool SetOrCreateRegistry(this RegistryKey machine, string key, object value)
        {
            // Returns true only after the value is written. An unknown name gives false without
            // touching the registry, and a failure while opening, creating or writing also gives
            // false.
            try
            {
                if (RegistryCollection.ContainsKey(key))
                {
                    // Uses the table's SubKey as it stands, so for network names the adapter path
                    // is not added; SetNetworkRegistry builds that path.
                    SetOrCreateRegistry(machine, key, RegistryCollection[key].SubKey, value, RegistryCollection[key].ValueKind);
                    return true;
                }

            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Sets an existing registry key at RegistryCollection path
        /// </summary>
        /// <param name="key">Needs to be in RegistryCollection</param>
        /// <param name="value">The value of the registy key</param>
        /// <returns></returns>
        public static bool SetRegistry(this RegistryKey machine, string key, object value)
        {
            try
            {
                if (RegistryCollection.ContainsKey(key))
                {
                    // Unlike SetOrCreateRegistry, this never creates the subkey: if the subkey is
                    // missing, the helper throws and the catch below returns false.
                    return SetRegistry(machine, key, RegistryCollection[key].SubKey, value, RegistryCollection[key].ValueKind);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Return the value in the registry key at RegistryCollection path
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool GetRegistry(this RegistryKey machine, string key, out object value)
        {
            // value is null on every false return, including an unknown name.
            value = null;
            try
            {
                if (RegistryCollection.ContainsKey(key))
                {
                    value = GetRegistry(machine, key, RegistryCollection[key].SubKey);
                    // A missing subkey and a missing value both yield null, so true means a value
                    // was actually read.
                    return value != null;
                }
            }
            catch (Exception)
            {
                return false;
            }
            value = null;
            return false;
        }

        /// <summary>
        /// Sets the value to the corresponding registry key at RegistryCollection path
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool SetNetworkRegistry(this RegistryKey machine, string key, string tcpipName, object value)
        {
            try
            {
                if (RegistryCollection.ContainsKey(key))
                {
                    // The subkey is built as comm, then tcpipName, then the table's tail; the
                    // value kind still comes from the table.
                    return SetRegistry(machine, key, GetNetworkSubKey(key, tcpipName), value, RegistryCollection[key].ValueKind);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Gets the value from the corresponding registry key at RegistryCollection path
        /// </summary>
        /// <param name="key"></param>
        /// <param name="tcpipName"></param>
        /// <param name="value">The value of the key path</param>
        /// <returns>The value in string format</returns>
        public static bool GetNetworkRegistry(this RegistryKey machine, string key, string tcpipName, out string value)
        {
            try
            {
                if (RegistryCollection.ContainsKey(key))
                {
                    var temp = GetRegistry(machine, key, GetNetworkSubKey(key, tcpipName));
                    // Normalises the stored value to one string. A multi-string gives its first
                    // entry, a DWORD gives its decimal text, and anything else is cast. A binary
                    // value or an empty array therefore throws, and the method returns false.
                    if (temp is string[])
                    {
                        value = ((string[])temp)[0];
                    }
                    else if (temp is int)
                    {
                        value = Convert.ToString(temp);
                    }
                    else
                        value = (string)temp;

                    return value != null;
                }
            }
            catch (Exception)
            {
                value = null;
                return false;
            }
            value = null;
            return false;
        }

        #region private methods

        /*  Private helper methods */

        private static string GetNetworkSubKey(string key, string tcpipName)
        {
            // Example: key IpAddress with tcpipName ETH0 gives the text comm\\ETH0 followed by the
            // table's tail \\Parms\\Tcpip. An unregistered key yields an empty string.
            if (RegistryCollection.ContainsKey(key))
                return @"comm\\" + tcpipName + RegistryCollection[key].SubKey;

            return String.Empty;
        }


        /// <summary>
        /// Opens the subkey for writing, creates it when absent, then writes the value. Exceptions
        /// reach the caller after the key is closed.
        /// </summary>
        private static void SetOrCreateRegistry(RegistryKey root, string key, string subKey, object value, RegistryValueKind kind)
        {
            RegistryKey reg = null;
            try
            {
                reg = root.OpenSubKey(subKey, true);
                if (reg == null)
                    reg = root.CreateSubKey(subKey);

                reg.SetValue(key, value, kind);
            }
            finally
            {
                if (reg != null)
                    reg.Close();
            }

        }


        private static bool SetRegistry(RegistryKey root, string key, string subKey, object value, RegistryValueKind kind)
        {
            RegistryKey reg = null;

            try
            {
                // A missing subkey leaves reg null, so SetValue throws; finally still runs and the
                // exception reaches the public wrapper.
                reg = root.OpenSubKey(subKey, true);
                reg.SetValue(key, value, kind);

                return true;
            }
            finally
            {
                if (reg != null)
                    reg.Close();
            }
        }


        private static object GetRegistry(RegistryKey root, string key, string subKey)
        {
            RegistryKey reg = null;

            try
            {
                // Opened read-only; a missing subkey returns null rather than throwing.
                reg = root.OpenSubKey(subKey, false);

                if (reg == null)
                    return null;

                return reg.GetValue(key);

            }

            finally
            {
                if (reg != null)
                    reg.Close();
            }
        }


        private static System.Xml.Linq.XElement CreateRegistryElement(string key, string path, object value)
        {
            // Multi-string values are stored as one comma-joined text so ToValueObject can split
            // them back. Other values use XElement's own text conversion, so a DWORD becomes its
            // decimal digits.
            var rv = new System.Xml.Linq.XElement(key, value is string[] ? string.Join(",", (string[])value) : value);
            // The SubKey attribute records the path actually read, including any adapter prefix;
            // SetRegistryFromFile skips elements that lack it.
            if (RegistryCollection.ContainsKey(key))
                rv.Add(new System.Xml.Linq.XAttribute("SubKey", path));

            return rv;
        }

        //Do the best you can to match the value, make sure you pass the corret value about their type in this function
        //or manually
        private static object ToValueObject(this string val, string key)
        {
            // Turns the stored text back into the type the registry expects; a MultiString comes
            // back split on commas.
            if (RegistryCollection.ContainsKey(key))
            {
                // Example: for EnableDHCP the text 1 becomes the int 1, and for IpAddress the text
                // a,b becomes a two-item array. Other kinds come back as the raw text, and an
                // unregistered key gives an empty string.
                switch (RegistryCollection[key].ValueKind)
                {
                    case RegistryValueKind.MultiString:
                        return val.Split(',');

                    case RegistryValueKind.DWord:
                        return Convert.ToInt32(val);

                    default: //String
                        return val;
                }
            }

            return string.Empty;
        }

        #endregion


        #region  File operations


        /// <summary>
        /// These four names are the table entries whose subkey is only a tail that needs an adapter
        /// prefix.
        /// </summary>
        public static bool IsNetworkRegistry(string key)
        {
            return key == "IpAddress" 
                || key == "SubnetMask" 
                || key == "DefaultGateway" 
                || key =="EnableDHCP";
        }

        /*  File Operations  */

        public static void SetRegistryFromFile()
        {
            // With no file there is nothing to restore, and nothing is written.
            if (!System.IO.File.Exists(RegistryFilePath)) return;

            var xd = System.Xml.Linq.XDocument.Load(RegistryFilePath);

            foreach (var kv in RegistryCollection)
            {
                // Only flagged entries are read back, matching what CreateRegistryFile writes.
                if (!kv.Value.SaveRecallNeeded) continue;
                var el = xd.Element(RegistryRoot).Element(kv.Key);
                if (el == null)
                {
                    continue;
                }
                var path = el.Attribute("SubKey");
                if (path != null)
                {
                    // Writes under LocalMachine to the path saved in the file, creating the subkey
                    // when needed. An exception here stops the loop and leaves the file in place.
                    SetOrCreateRegistry(Registry.LocalMachine, kv.Key, path.Value, el.Value.ToValueObject(kv.Key), RegistryCollection[kv.Key].ValueKind);
                }
            }

            // The file is deleted only after every entry was written, so a saved file is applied
            // once.
            System.IO.File.Delete(RegistryFilePath);
        }

        public static void CreateRegistryFile(string tcpipName)
        {
            var root = new System.Xml.Linq.XElement(RegistryRoot);

            foreach (var kvPair in RegistryCollection)
            {
                //Only saves this value if it's necessary
                if (!kvPair.Value.SaveRecallNeeded) continue;
                string subKey;
                // Without an adapter name, the network entries are read from their bare table
                // tail.
                if (IsNetworkRegistry(kvPair.Key) && !string.IsNullOrEmpty(tcpipName))
                {
                    subKey = GetNetworkSubKey(kvPair.Key, tcpipName);
                }
                else
                    subKey = kvPair.Value.SubKey;

                RegistryKey reg = null;

                try
                {
                    reg = Registry.LocalMachine.OpenSubKey(subKey, false);

                    // Subkeys or values that are missing are left out.
                    if (reg == null) continue;
                    var regValue = reg.GetValue(kvPair.Key);
                    if (regValue == null) continue;
                    root.Add(CreateRegistryElement(kvPair.Key, subKey, regValue));
                }
                finally
                {
                    if (reg != null) reg.Close();
                }
            }

            var xd = new System.Xml.Linq.XDocument(root);
            // Any earlier file is overwritten; flagged entries whose subkey or value was missing
            // are simply absent from it.
            xd.Save(RegistryFilePath);
        }

        public static void RemoveRegistryFile()
        {
            if (System.IO.File.Exists(RegistryFilePath))
                System.IO.File.Delete(RegistryFilePath);
        }

        #endregion
    }
}
