/*
 * Hands out one shared SolidBrush per Color, creating it on first request and reusing it from a
 * static table afterward.
 */
using System.Drawing;
using System.Collections;

internal sealed class BrushCache2
{

    private static Hashtable brushes = new Hashtable();
    public static SolidBrush GetBrush(Color color)
    {
        if (brushes[color] != null)
        {
            return (SolidBrush)brushes[color];
        }
        else
        {
            SolidBrush sb = new SolidBrush(color);
            // The brush is shared by every caller asking for this color, so callers must not
            // dispose it.
            brushes[color] = sb;
            return sb;
        }
    }
    public static void ClearCache()
    {
        // Drops the cached brushes without disposing them.
        brushes.Clear();
    }
}
