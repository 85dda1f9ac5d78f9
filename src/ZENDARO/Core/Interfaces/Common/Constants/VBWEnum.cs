/*
 * Three VBW settings; Full is first and so is the default.
 */
namespace ZENDARO.Core.Interfaces.Common.Constants
{
    public enum VBWEnum
    {
        Full,
        FourKHz,
        TwoHundredsKHz
    }
}
