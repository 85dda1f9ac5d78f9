// Stand-in for OpenNETCF.ToolHelp.ProcessEntry (Smart Device Framework): the running processes,
// read from /proc. A process's name is its program's file name: for a program run by Mono (whose
// own name is "mono") that is the first .exe on its command line, so ZENDARO.Gui.exe is found
// under its own name.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace OpenNETCF.ToolHelp
{
    public class ProcessEntry
    {
        private readonly string _exeFile;

        private ProcessEntry(uint processId, string exeFile)
        {
            ProcessID = processId;
            _exeFile = exeFile;
        }

        public uint ProcessID { get; private set; }

        public static ProcessEntry[] GetProcesses()
        {
            var entries = new List<ProcessEntry>();
            foreach (var dir in Directory.GetDirectories("/proc"))
            {
                uint pid;
                if (!uint.TryParse(Path.GetFileName(dir), out pid)) continue;
                try
                {
                    var args = File.ReadAllText(Path.Combine(dir, "cmdline")).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                    var names = args.Select(a => a.Substring(a.LastIndexOfAny(new[] { '/', '\\' }) + 1)).ToArray();
                    var exe = names.Length == 0 ? File.ReadAllText(Path.Combine(dir, "comm")).Trim()
                              : names[0].StartsWith("mono") ? names.FirstOrDefault(n => n.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)) ?? names[0]
                              : names[0];
                    entries.Add(new ProcessEntry(pid, exe));
                }
                catch (IOException)
                {
                    // The process ended while the list was read.
                }
            }
            return entries.ToArray();
        }

        public void Kill()
        {
            Process.GetProcessById((int)ProcessID).Kill();
        }

        public override string ToString()
        {
            return _exeFile;
        }
    }
}
