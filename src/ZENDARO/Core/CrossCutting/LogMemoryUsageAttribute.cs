/*
 * Wraps the methods it is applied to with trace output. It writes the method name, then memory
 * figures from OpenNETCF MemoryManagement before and after the call, then an end marker.
 */
using System;
using PostSharp.Aspects;
using System.Diagnostics;
using OpenNETCF.WindowsCE;

namespace ZENDARO.Core.CrossCutting
{
    [Serializable]
    public sealed class LogMemoryUsageAttribute : MethodInterceptionAspect
    {
        /// <summary>
        /// The Earlier of .NET CF of Memory management library does not have memory sensing.
        /// Have to use P/Inovke. The libary below supports memory sensing.
        /// .Net CF 3.5 does have sensing routines.
        /// </summary>


        public void CheckMemory()
        {
            // Each value is read once into a local, so all lines of output come from the same
            // reading.
            var Total_Physical_Memory = MemoryManagement.TotalPhysicalMemory;
            var Memory_Load = MemoryManagement.MemoryLoad;
            var Avail_Physical_Memory = MemoryManagement.AvailablePhysicalMemory;
            var Program_Memory = MemoryManagement.SystemProgramMemory;
            var Storage_Memory = MemoryManagement.SystemStorageMemory;

            // Subtracts available from total and divides by 1024; e.g. 67,108,864 total and
            // 16,777,216 available gives 49,152.
            var Used = (Total_Physical_Memory - Avail_Physical_Memory) / 1024;
            Trace.WriteLine("Total Physical Memory KB = " + Total_Physical_Memory / 1024);
            Trace.WriteLine("Memory Load % = " + Memory_Load);
            Trace.WriteLine("Avail. Physical Memory KB = " + Avail_Physical_Memory / 1024);
            Trace.WriteLine("Total Used Physical Memory KB  = " + Used);
            Trace.WriteLine("Program Memory KB = " + Program_Memory);
            Trace.WriteLine("Storage Memory KB = " + Storage_Memory);
        }

        public override void OnInvoke(MethodInterceptionArgs args)
        {
            // Memory is read on each side of Proceed, so the two blocks show the change caused by
            // the call; the end line adds a newline to separate entries.
            Trace.WriteLine("Begin ++++++++++++ " + args.Method.Name);
            CheckMemory();
            args.Proceed();
            CheckMemory();
            Trace.WriteLine("End -------------- " + args.Method.Name + "\n");
        }

       
    }

    
}
