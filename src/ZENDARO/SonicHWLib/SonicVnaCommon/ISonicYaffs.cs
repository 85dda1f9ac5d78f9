/*
 * Declares mounting, unmounting and erasing partitions by name, plus releasing the instance when
 * done.
 */
namespace SonicHWLib.SonicVnaCommon
{
    public interface ISonicYaffs
    {
        bool Mount(string partitionName);

        bool Unmount(string partitionName);

        bool ErasePartition(string partitionName);

        bool ErasePartition(string partitionName, bool force);

        void CloseInstance();
    }
}
