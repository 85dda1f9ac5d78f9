/*
 * Amplitude view settings: integer readout resolution and reference impedance.
 */
namespace ZENDARO.Vna.View.VVM
{
    public interface IAmplitude
    {

        int ReadoutResolution { get; set; }


        int RefImpedance { get; set; }

    }
}
