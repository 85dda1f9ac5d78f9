/*
 * Supplies auto-save for the vector voltmeter. Filename is recomputed by GetAutoFileName on each
 * read, StartNumber is a plain stored value, and HandleAutoSave only calls Save.
 */
using System.Windows.Forms;
using ZENDARO.Core;
using ZENDARO.Core.Interfaces;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Forms;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.DisplayControl;

namespace ZENDARO.Gui.VectorVoltMeter
{
    public  class VVMAutoSave : ApplicationAutoSave
    {
        public override string Filename
        {
            get
            {
                return GetAutoFileName();
            }
        }

        public override int StartNumber { get; set; }

        internal override void HandleAutoSave()
        {
            Save();
        }
    }
}
