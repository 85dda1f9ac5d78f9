// Stand-in for OpenNETCF.IO.DriveInfo (Smart Device Framework). On Windows CE a drive is a store
// at the top of the one tree, named like "USB", "\USB" or "Storage Card"; here it is the folder of
// that name at the root (where MONO_IOMAP puts "\USB\..."), and its free space is that of the
// file system that holds the folder. A drive whose folder does not exist is not ready: its
// constructor throws DirectoryNotFoundException, an IOException.
using System.IO;
using System.Linq;

namespace OpenNETCF.IO
{
    public class DriveInfo
    {
        private readonly System.IO.DriveInfo _volume;

        public DriveInfo(string driveName)
        {
            RootDirectory = new DirectoryInfo("/" + driveName.Replace('\\', '/').Trim('/'));
            if (!RootDirectory.Exists)
                throw new DirectoryNotFoundException("The drive " + driveName + " is not ready.");
            _volume = System.IO.DriveInfo.GetDrives()
                .Where(d => (RootDirectory.FullName.TrimEnd('/') + "/").StartsWith(d.RootDirectory.FullName.TrimEnd('/') + "/"))
                .OrderByDescending(d => d.RootDirectory.FullName.Length)
                .First();
        }

        public DirectoryInfo RootDirectory { get; private set; }

        public long AvailableFreeSpace
        {
            get { return _volume.AvailableFreeSpace; }
        }

        // The stores: each folder at the root (a stick plugged in is "\USB" whether or not a
        // device is mounted there).
        public static DriveInfo[] GetDrives()
        {
            return Directory.GetDirectories("/").Select(d => new DriveInfo(d)).ToArray();
        }
    }
}
