/*
 * Exposes a model's frequency limits and its factory calibration frequency and bandswitch lists as
 * read-only properties.
 */
namespace SonicHWLib.ModelConfiguration
{
    public interface IVnaConfiguration
    {
        ModelConfig ModelConfig { get; }

        int NumFactoryCalPoints { get; }

        double MinFrequency { get; }
        double MaxFrequency { get; }

        double[] FactoryCalFrequencyList { get; }
        double[] FactoryCalBandswitchFrequencyList { get; }
    }
}
