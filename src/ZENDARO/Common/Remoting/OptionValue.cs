/*
 * Three levels of need for an option: none, optional or required.
 */
namespace ZENDARO.Common.Remoting
{
    internal enum OptionValue
    {
        None,
        Optional,
        Required
    }
}
