using System.Windows.Forms;

using Microsoft.CompactFramework.Design.Data;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;

namespace ZENDARO.CommonGui.SharedComponents.SupportLibrary
{
    public class MathFP
    {
        public MathFP(){}
    }
}
