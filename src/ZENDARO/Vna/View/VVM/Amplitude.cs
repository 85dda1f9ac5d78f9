/*
 * Plain settable holder for readout resolution and reference impedance, marked with the
 * NotifyPropertyChanged attribute.
 */
namespace ZENDARO.Vna.View.VVM
{
	using ZENDARO.Core.CrossCutting;

	[NotifyPropertyChanged]
	public class Amplitude : IAmplitude
	{
		public int ReadoutResolution { get; set; }
		public int RefImpedance { get; set; }

	}
}
