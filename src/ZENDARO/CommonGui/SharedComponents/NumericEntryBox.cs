/*
 * A WinForms Form with a label, a data Binding, an EnterClicked flag, a terminator prefix and
 * type, and a PropertyChanged event. It overrides Dispose(bool).
 */
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Terminator;
using ZENDARO.Core.Containers;
using ZENDARO.Core.LogManagement;
using System.ComponentModel;
using System.Windows.Forms;
using ZENDARO.Core.Interface.FormFactor;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class NumericEntryBox : Form
    {
        public Binding DataBinding { set { } }
        public bool EnterClicked { set { } }
        public string Label { set { } }

        public event PropertyChangedEventHandler PropertyChanged;
        public TerminatorPrefix TerminatorPrefix { set { } }
        public TerminatorType TerminatorType { set { } }
        protected override void Dispose(bool disposing) { }
    }
}
