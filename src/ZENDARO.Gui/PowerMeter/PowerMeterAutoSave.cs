/*
 * Auto-save handler for the power meter: its file name is recomputed by GetAutoFileName on every
 * read, and HandleAutoSave simply calls Save.
 */
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.PowerMeter.View;

namespace ZENDARO.Gui.PowerMeter
{
    public class PowerMeterAutoSave : ApplicationAutoSave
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
