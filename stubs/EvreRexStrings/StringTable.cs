// Stand-in: the encoded string table this lookup reads is not in the tree and is not decoded
// here; the lookup answers the key's own text.
// Its callers: 053 MonthCalendar (EvreRex.MonthCalendar) and TickTimer (global, now EvreRex.MonthCalendarInternals).
namespace EvreRex.MonthCalendarInternals
{
    internal static class StringTable
    {
        public static string GetString(int key)
        {
            return key.ToString();
        }

        public static string vx(int key)
        {
            return key.ToString();
        }
    }
}
