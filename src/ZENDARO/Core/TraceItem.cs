/*
 * Keeps a shared table of ten debug text slots, each with a visibility flag, created on first use
 * by DebugStr.Instance. The WriteString overloads either fill a slot by index or send a line
 * straight to the console or debug output. Clear empties every slot but keeps the slots.
 */
using System.Collections.Generic;

namespace ZENDARO.Core
{
    public class TraceItem
    {
        public string Text { get; set; }
        public bool IsOn { get; set; }
    }

    public class DebugStr
    {
        private static List<TraceItem> items;

        public static IEnumerable<TraceItem> Instance()
        {
            if (items == null)
            {
                items = new List<TraceItem>();
                // Indexes 0 to 9 are the only ones WriteString stores.
                for (int i = 0; i < 10; i++)
                {
                    items.Add(new TraceItem { IsOn = false, Text = "" });
                }                
            }

            return items;
        }

        public static void WriteString(string content, int index)
        {
            // Called first so the list exists before it is indexed.
            Instance();
            // Indexes past the end are ignored. A negative index reaches the list indexer, which
            // throws ArgumentOutOfRangeException.
            if (index > items.Count - 1) return;
            items[index].Text = content;
            items[index].IsOn = true;
        }

        public static void WriteString(string content, int index, bool isShow)
        {
            Instance();
            if (index > items.Count - 1) return;
            items[index].Text = content;
            // Unlike the two-argument overload, the caller chooses whether the slot is shown.
            items[index].IsOn = isShow;
        }

        /// <summary>
        /// Where a debug line goes: the console, or the debug output.
        /// </summary>
        public enum OutputType
        {
            Console,
            Debug
        }

        /// <summary>
        /// Writes directly and leaves the slot table untouched.
        /// </summary>
        public static void WriteString(string content, OutputType output)
        {
            if (output == OutputType.Console)
                System.Console.WriteLine(content);
            else
                System.Diagnostics.Debug.WriteLine(content);
        }

        public static void Clear()
        {
            Instance();
            foreach (var item in items)
            {
                item.Text = "";
                item.IsOn = false;
            }
        }
    }
}
