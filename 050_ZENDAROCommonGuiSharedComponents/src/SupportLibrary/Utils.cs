using System.Windows.Forms;
using ZENDARO.Core.LogManagement;

namespace ZENDARO.CommonGui.SharedComponents.SupportLibrary
{
    public class Utils
    {
        public Utils() { }
    }
}
