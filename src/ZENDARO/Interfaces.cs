/*
 * Declares a record-reading contract and a four-byte color struct.
 */
using System.Windows.Forms;

interface IThemeable {
    void ReadRecord(out ItemBase2 item, int index, ItemBase owner, bool flag);
}

struct BlendFunction {
    public byte Red;
    public byte Green;
    public byte Blue;
    public byte Alpha;
}
