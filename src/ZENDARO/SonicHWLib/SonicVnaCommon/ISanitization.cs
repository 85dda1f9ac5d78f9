/*
 * Declares a single operation, erasing the user partition, which reports success as a bool.
 */
namespace SonicHWLib.SonicVnaCommon
{
    public interface ISanitization
    {
        bool EraseUserPartition();
    }
}
