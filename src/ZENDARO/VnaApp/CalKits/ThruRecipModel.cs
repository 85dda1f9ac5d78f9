/*
 * Describes a thru standard by adding impedance, line loss and reference frequency to a
 * calibration model; impedance starts at 50.
 */
namespace ZENDARO.VnaApp.CalKits {
    internal class ThruRecipModel : CalModel, IThruRecipModel {
        internal ThruRecipModel() : base() {
            Impedance = 50.0;
        }

		internal ThruRecipModel (double offsetLength)
			: base ()
		{
			Impedance = 50.0;
			Length = offsetLength;
		}

		public double Impedance { get; set; }
		public double LineLoss { get; set; }
		public double RefFreq { get; set; }
    }
}
