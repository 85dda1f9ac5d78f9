using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

namespace ZENDARO.Common.Utilities
{
    public class Constants
    {
        public const double LightSpeed = 299792458;
        public const double DielConstAir = 1.000649;
        public const int BacklightIdleTimeoutDefault = 180; // 180 seconds, or 3 minutes

        /// <summary>
        /// Every path constant below is this prefix plus a literal. Because they are const, the
        /// joined strings are fixed when compiled and copied into each assembly that uses them, so
        /// changing the prefix means rebuilding those assemblies too.
        /// </summary>
        public const String RootDirectory = "";

        // NOTE: Do *NOT* change the names of the below directory paths
        // CR# DMY0000004948 
        // CR# DMY0000004949

        // Directory structure
        public const String CdROMDirectory = RootDirectory + "\\CDROM Drive";
        public const String ApplicationDirectory = RootDirectory + "\\User\\";
        public const String ImageDirectory = RootDirectory + "\\cpl\\";
        public const String BootloaderDirectory = RootDirectory + "\\lolo";
        public const String SystemDirectory = RootDirectory + "\\YAFFS_PART1\\";
        /// <summary>
        /// UsbDirectory and Usb2Directory have no trailing backslash, but UsbDir and Usb2Dir below
        /// name the same folders with one, so pick the form that matches how a file name is
        /// appended.
        /// </summary>
        public const String UsbDirectory = RootDirectory + "\\USB";
        public const String Usb2Directory = RootDirectory + "\\USB2";

        public const String UsbDir = RootDirectory + "\\USB\\";
        public const String Usb2Dir = RootDirectory + "\\USB2\\";
        public const String FactoryDir = RootDirectory + "\\User\\Factory\\";
        public const String CustomDir = RootDirectory + "\\User\\Custom\\";
        public const String InternalDir = RootDirectory + "\\User\\Internal\\";
        public const String EventLogDir = RootDirectory + "\\User\\EventLog\\";
        public const String DebugDir = RootDirectory + "\\User\\DebugData\\";
        public const String CrashDumpDir = RootDirectory + "\\User\\EventLog\\CrashDump\\";
        /// <summary>
        /// Joins the system partition folder, a model folder literal and HTML. S33LRootDirectory
        /// and FWUpdateHtmlDir repeat the same literal, so a change must be made in all three.
        /// </summary>
        public const String HelpFaqDirectory = RootDirectory + "\\YAFFS_PART1\\" + "S331L" + "\\HTML";
        public const String RegistryDir = RootDirectory + "\\YAFFS_PART1\\YAFFS_PART1\\Hive";
        /// <summary>
        /// The verbatim string has the same text as the escaped suffix of ImageDirectory, so both
        /// name one folder.
        /// </summary>
        public const String PackageInfoDir = RootDirectory + @"\cpl\";

        /// <summary>
        /// Maps each FileNameEnum value to its file name, and all six values have an entry. The
        /// field is static and writable, so every caller shares the same dictionary instance.
        /// </summary>
        public static Dictionary<FileNameEnum, string> CustomFileNames = new Dictionary<FileNameEnum, string>
        {
            {FileNameEnum.KeyboardSettings,"KeyboardSettings.xml"},
            {FileNameEnum.CableList,"cablelist.txt"},
            {FileNameEnum.ShortcutInfo, "ShortcutIconInfo.xml"},
            {FileNameEnum.WaveguideList, "WaveguideList.txt"},
            {FileNameEnum.KeyboardSettingsKorean,"KeyboardSettings.ko-KR.xml"},
            {FileNameEnum.UserCalKits,"UserCalKit.xml"}
        };

        public const String Option401MinimumSWVersion = "1.16";

        // Instrument abbreviations that :INSTrument[:SELect]? answers.
        public const String VNA = "VNA";
        public const String FL = "FL";
        public const String ZC = "ZC";
        public const String ZT = "ZT";
        /// <summary>
        /// ImageDirectory already ends in a backslash, so the file name is appended without a
        /// separator.
        /// </summary>
        public const String FpgaCompatibilityFileName = ImageDirectory + "FpgaCompatibility.xml";
        public const String InstallIdFileName = "InstallID.iid";

        // Attributes of a command element of an Easy Test Tool SCPI step
        public const String CMD = "cmd";
        /// <summary>
        /// XML attribute names are case-sensitive, so these must match the step file exactly, for
        /// example the capital D in opData1.
        /// </summary>
        public const String PARAM1 = "param1";
        public const String OPDATA1 = "opData1";
        public const String OPERATION1 = "operation1";
        public const String RESULT = "result";


        //Upgrade Directory
        public static string UsbUpdateDir;

        // Folders of a firmware update below UsbUpdateDir: the system files (a folder name) and
        // the user guide and FAQ files.
        public const String FWUpdateSysDir = "sys";
        /// <summary>
        /// Unlike FWUpdateSysDir, this is a relative path that starts with a backslash, so it fits
        /// onto a base path that has no trailing one.
        /// </summary>
        public const String FWUpdateHtmlDir = "\\sys\\S331L\\HTML";

        /// <summary>
        /// CodeBase is a URI string, not a plain path, and it belongs to the assembly that holds
        /// this class, not necessarily the entry executable.
        /// </summary>
        public static string ExecutablePath
        {
            get
            {
                var execAssembly = Assembly.GetExecutingAssembly();
                return execAssembly.GetName().CodeBase;
            }
        }

        public static string ExecutableDirectory
        {
            get
            {
                string path = ExecutablePath;
                if (path.StartsWith("file:///"))
                {
                    path = new Uri(ExecutablePath).LocalPath;
                }
                // GetDirectoryName drops the file name and its last separator, so a backslash is
                // added back: C:\App\Main.exe gives C:\App\.
                return Path.GetDirectoryName(path) + "\\";
            }
        }

        /// <summary>
        /// Each directory getter from here on checks, creates if absent and returns the path. The
        /// check runs on every read, so every access touches the file system.
        /// </summary>
        public static string EventLogDirectory
        {
            get
            {
                if (!Directory.Exists(EventLogDir))
                {
                    // CreateDirectory also creates any missing parent folders.
                    Directory.CreateDirectory(EventLogDir);
                }

                return EventLogDir;
            }
        }

        public static string InstaCalDirectory
        {
            get
            {
                // Reading FactoryDirectory first makes sure the factory folder exists.
                string instaCalDir = FactoryDirectory + "InstaCal\\";

                if (!Directory.Exists(instaCalDir))
                {
                    Directory.CreateDirectory(instaCalDir);
                }

                return instaCalDir;
            }
        }

        public static string SaveSettingDirectory
        {
            get
            {
                string saveSettingDirectory = FactoryDirectory + "Serialization\\";
                if (!Directory.Exists(saveSettingDirectory))
                {
                    Directory.CreateDirectory(saveSettingDirectory);
                }
                return saveSettingDirectory;
            }
        }

        public static string FactoryDirectory
        {
            get
            {
                if (!Directory.Exists(FactoryDir))
                {
                    Directory.CreateDirectory(FactoryDir);
                }

                return FactoryDir;
            }
        }

        public static string CustomDirectory
        {
            get
            {
                if (!Directory.Exists(CustomDir))
                {
                    Directory.CreateDirectory(CustomDir);
                }

                return CustomDir;
            }
        }

        public static string InternalDirectory
        {
            get
            {
                if (!Directory.Exists(InternalDir))
                {
                    Directory.CreateDirectory(InternalDir);
                }

                return InternalDir;
            }
        }

        public static string ScreenShotDirectory
        {
            get
            {
                string screenShotDirectory = InternalDirectory + "ScrnShots\\";
                if (!Directory.Exists(screenShotDirectory))
                {
                    Directory.CreateDirectory(screenShotDirectory);
                }
                return screenShotDirectory;
            }
        }

        // adding below code to create S33L or S820E directory

        public static string S33LRootDirectory
        {
            get
            {
                string currentPath = SystemDirectory + "S331L" + "\\";
                if (!Directory.Exists(currentPath))
                {
                    Directory.CreateDirectory(currentPath);
                }
                return currentPath;
            }
        }

        public static string S820ERootDirectory
        {
            get
            {
                string currentPath = SystemDirectory + "S820E" + "\\";
                if (!Directory.Exists(currentPath))
                {
                    Directory.CreateDirectory(currentPath);
                }
                return currentPath;
            }
        }

        public static string DebugDirectory
        {
            get
            {
                if (!Directory.Exists(DebugDir))
                {
                    Directory.CreateDirectory(DebugDir);
                }

                return DebugDir;
            }
        }

        public static string TempDirectory
        {
            get
            {
                // This is a subfolder of the factory folder, not the system temporary directory.
                string curDir = FactoryDirectory + "Temp" + "\\";
                if (!Directory.Exists(curDir))
                {
                    Directory.CreateDirectory(curDir);
                }

                return curDir;
            }
        }

        public static string EasyTestToolDirectory
        {
            get
            {
                string directory = InternalDirectory + "EasyTestTool\\";
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                return directory;
            }
        }

    }

}
