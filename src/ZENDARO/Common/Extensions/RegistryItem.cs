/*
 * Plain data for one registry value: name, subkey, kind and save/recall flag.
 */
using Microsoft.Win32;

namespace ZENDARO.Common.Extensions
{
    public struct RegistryItem
    {
        public string Name;
        public string SubKey;
        public RegistryValueKind ValueKind;
        public bool SaveRecallNeeded;
    }
}
