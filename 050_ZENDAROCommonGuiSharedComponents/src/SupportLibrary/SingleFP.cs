using System.Windows.Forms;

using Microsoft.CompactFramework.Design.Data;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;

namespace ZENDARO.CommonGui.SharedComponents.SupportLibrary
{
    /// <summary>
    /// Fixed-point scalar built from a raw int or copied from another SingleFP.
    /// </summary>
    public class SingleFP
    {
        public SingleFP(int f) { }
        public SingleFP(SingleFP singleFP) { }
    }
}
