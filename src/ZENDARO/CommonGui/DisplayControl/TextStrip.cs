namespace ZENDARO.CommonGui.DisplayControl
{
    /// <summary>
    /// Holds properties of a strip in the display
    /// </summary>
    public class TextStrip
    {
        /// <summary>
        /// Indicates if the strip is visible or not
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Indicates the fraction height of the strip in the display
        /// </summary>
        public float Size { get; set; }
    }
}
