// Stand-in for OpenNETCF.WindowsCE.MemoryManagement (Smart Device Framework): the memory figures
// in bytes (MemoryLoad in percent), read from /proc/meminfo. Figures past int.MaxValue read as
// int.MaxValue. The RAM that tmpfs holds stands for Windows CE's storage memory.
using System;
using System.IO;
using System.Linq;

namespace OpenNETCF.WindowsCE
{
    public static class MemoryManagement
    {
        public static int TotalPhysicalMemory
        {
            get { return Bytes("MemTotal"); }
        }

        public static int AvailablePhysicalMemory
        {
            get { return Bytes("MemAvailable"); }
        }

        public static int MemoryLoad
        {
            get { return (int)(100 - 100 * Kilobytes("MemAvailable") / Kilobytes("MemTotal")); }
        }

        public static int SystemProgramMemory
        {
            get { return ToInt(Kilobytes("MemTotal") - Kilobytes("Shmem")); }
        }

        public static int SystemStorageMemory
        {
            get { return Bytes("Shmem"); }
        }

        public static int TotalVirtualMemory
        {
            get { return Bytes("CommitLimit"); }
        }

        public static int AvailableVirtualMemory
        {
            get { return ToInt(Math.Max(0, Kilobytes("CommitLimit") - Kilobytes("Committed_AS"))); }
        }

        private static int Bytes(string field)
        {
            return ToInt(Kilobytes(field));
        }

        private static int ToInt(long kilobytes)
        {
            return (int)Math.Min(int.MaxValue, kilobytes * 1024);
        }

        // A line of /proc/meminfo reads like "MemTotal:       16318756 kB".
        private static long Kilobytes(string field)
        {
            var line = File.ReadAllLines("/proc/meminfo").First(l => l.StartsWith(field + ":"));
            return long.Parse(line.Split(new[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries)[1]);
        }
    }
}
