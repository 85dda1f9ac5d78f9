/*
 * Holds one process-wide string-to-int map, null until something assigns it.
 */
using System.Collections.Generic;
using System.Windows.Forms;

internal sealed class ExtensionCache {
    internal static Dictionary<string, int> Entries;
}
