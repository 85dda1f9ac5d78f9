// Stand-in: the encoded string table this lookup reads is not in the tree and is not decoded
// here; the lookup answers the key's own text.
// Its callers: 055 RoundComboBox (EvreRex.ComboBox), ComboBoxHost and ImageResources (global,
// now EvreRex.ComboBoxInternals).
namespace EvreRex.ComboBoxInternals
{
    internal static class ResourceKeyResolver
    {
        public static string GetString(int key)
        {
            return key.ToString();
        }
    }
}
