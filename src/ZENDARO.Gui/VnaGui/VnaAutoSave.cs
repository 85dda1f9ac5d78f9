namespace ZENDARO.Gui.VnaGui
{
    public class VnaAutoSave : ApplicationAutoSave
    {
        /// <summary>
        /// Return file name.
        /// </summary>
        public override string Filename => GetAutoFileName();

        /// <summary>
        /// Start number for automatic file name, 
        /// according to its settings 
        /// </summary>
        public override int StartNumber { get; set; }

        /// <summary>
        /// Auto-save writes at once, using the name from GetAutoFileName.
        /// </summary>
        internal override void HandleAutoSave()
        {
            Save();
        }
    }
}
