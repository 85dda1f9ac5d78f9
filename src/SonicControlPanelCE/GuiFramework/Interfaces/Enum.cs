/*
 * Parses a string into enum type T, ignoring case.
 */
using System;

namespace GuiFramework.Interfaces
{
    public static class Enum<T>
    {
        public static T Parse(string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }
    }
}
