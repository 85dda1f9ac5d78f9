// Stand-in for OpenNETCF.Enum2 (Smart Device Framework), the Compact Framework's missing Enum
// members: each forwards to System.Enum.
using System;
using System.Linq;

namespace OpenNETCF
{
    public static class Enum2
    {
        public static string[] GetNames(Type enumType)
        {
            return Enum.GetNames(enumType);
        }

        public static Enum[] GetValues(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<Enum>().ToArray();
        }

        public static object Parse(Type enumType, string value)
        {
            return Enum.Parse(enumType, value);
        }

        public static object Parse(Type enumType, string value, bool ignoreCase)
        {
            return Enum.Parse(enumType, value, ignoreCase);
        }
    }
}
