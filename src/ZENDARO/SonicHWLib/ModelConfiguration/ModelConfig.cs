/*
 * Lists the supported model configurations; the only one is a four-gigahertz model.
 */
namespace SonicHWLib.ModelConfiguration
{
    public enum ModelConfig
    {
        FourGHz,
    };
}
