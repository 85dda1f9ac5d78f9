using System;
using OpenNETCF.WindowsCE;

namespace ZENDARO.Gui.Common.Forms.Dialogs
{
    /// <summary>
    /// The physical memory figures the memory status window shows, in megabytes rounded to one
    /// decimal: the total, the part in use and the part still free.
    /// </summary>
    public static class MemoryStatus
    {
        private const float BytesPerMegabyte = 1024f * 1024f;

        public static void GetAvailableMemory(out float total, out float used, out float free)
        {
            var totalBytes = (float)MemoryManagement.TotalPhysicalMemory;
            var freeBytes = (float)MemoryManagement.AvailablePhysicalMemory;

            total = ToMegabytes(totalBytes);
            free = ToMegabytes(freeBytes);
            used = ToMegabytes(totalBytes - freeBytes);
        }

        private static float ToMegabytes(float bytes)
        {
            return (float)Math.Round(bytes / BytesPerMegabyte, 1);
        }
    }
}
