namespace ZENDARO.VnaApp.CalKits {
    /// <summary>
    /// Thru model for a reciprocal thru standard. Line loss is given at the reference frequency.
    /// </summary>
    public interface IThruRecipModel : ICalModel {
        /// <summary>
        /// Impedance
        /// </summary>
        double Impedance { get; set; }
        /// <summary>
        /// Line Loss
        /// </summary>
        double LineLoss { get; set; }
        /// <summary>
        /// Reference frequency
        /// </summary>
        double RefFreq {  get; set; }
    }
}
