/*
 * Holds the settable S2P type of an S2P file.
 */
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Core.Interfaces.SysServices.SaveRecall
{
    public interface IS2PFile
    {
        S2PType S2PType { get; set; }
   }
}
