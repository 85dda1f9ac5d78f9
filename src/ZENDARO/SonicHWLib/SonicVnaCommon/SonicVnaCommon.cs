/*
 * Defines a description/reading pair, three gain-ranging mode codes, and YaffsIO, which mounts,
 * unmounts and erases named partitions by sending control codes to a device driver. YaffsIO is a
 * lazy singleton whose private constructor opens the driver once into a static handle. A failed
 * open leaves that handle zero and is not reported. Mount and Unmount send the name as characters,
 * while both erase paths pack it into a YAF_IoctlArg and send 528 bytes. CloseInstance zeroes the
 * handle but keeps the instance, so Instance does not reopen the driver afterwards.
 */
using System;
using SonicHWLib.DebugOutput;
using Microsoft.Win32.SafeHandles;
using PInvoke;
using ZENDARO.Common;

namespace SonicHWLib.SonicVnaCommon
{
    public class clsADCMonItem
    {
        private string description;
        private string reading;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Reading
        {
            get { return reading; }
            set { reading = value; }
        }

        public clsADCMonItem(string Description, string Reading)
        {
            description = Description;
            reading = Reading;
        }
    }

    public class SonicCommon
    {
        public const byte GAIN_RANGING_AUTO_MODE = 0;
        public const byte GAIN_RANGING_NORMAL_MODE = 1;
        public const byte GAIN_RANGING_SENSITIVE_MODE = 2;
    }

    #region YaffsIO
    public class YaffsIO : ISonicYaffs,ISanitization
    {
        #region Constants
        private const int MAX_PATH = 260;
        private const string YAFFS_DRIVER_NAME = "YAF1:";
        private const int YAFFS_DEVICE_NAME_MAX = 261;
        #endregion         

        #region Data Members
        /// <summary>
        /// These codes use the Windows CTL_CODE layout: device type 34 at bit 16, the function
        /// number at bit 2, and method and access 0. That gives mount 0x00222000, unmount
        /// 0x00222004 and erase 0x00222008.
        /// </summary>
        private uint IOCTL_YAF_MOUNT_VOLUME = ((UInt32)(((34) << 16) | (((2048)) << 2) | (0)));                 // Mount volume
        private uint IOCTL_YAF_UNMOUNT_VOLUME = ((UInt32)(((34) << 16) | (((2049)) << 2) | (0)));               // Unmount volume
        private uint IOCTL_YAF_ERASE_VOLUME = ((UInt32)(((34) << 16) | (((2050)) << 2) | (0)));   			// Erase volume

        private static IntPtr m_hYAFFS = IntPtr.Zero;
        #endregion Data Members

        #region Constructors
        private static YaffsIO _instance = null;

        private YaffsIO()
        {
            GetHandleToDriver(YAFFS_DRIVER_NAME, ref m_hYAFFS);
        }

        public static YaffsIO Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new YaffsIO();
                }
                return _instance;
            }
        }
        #endregion Constructors

        #region Interface Methods
        /// <summary>
        /// Zeroing the handle after closing makes a second call do nothing.
        /// </summary>
        public void CloseInstance()
        {
            if (m_hYAFFS != IntPtr.Zero)
            {
                cPInvoke.CloseHandle(m_hYAFFS);
                m_hYAFFS = IntPtr.Zero;
            }
        }

        public bool Mount(string partitionName)
        {
            char[] partitionCharString = partitionName.ToCharArray();
            int bufferSize = partitionCharString.Length;
            // The size passed is the name's character count, not a byte count.
            bool bRet = WinCE_IO.WinCEWrite(m_hYAFFS, IOCTL_YAF_MOUNT_VOLUME, partitionCharString, ref bufferSize);

            return bRet;
        }


        public bool Unmount(string partitionName)
        {
            char[] partitionCharString = partitionName.ToCharArray();
            int bufferSize = partitionCharString.Length; ;
            bool bRet = WinCE_IO.WinCEWrite(m_hYAFFS, IOCTL_YAF_UNMOUNT_VOLUME, partitionCharString, ref bufferSize);

            return bRet;
        }

        /// <summary>
        /// &amp;&amp; stops at a failed unmount, so nothing is erased in that case; on success the
        /// partition is left unmounted.
        /// </summary>
        public bool ErasePartition(string partitionName)
        {
            return (Unmount(partitionName) && Erase(partitionName));
        }

        /// <summary>
        /// Only the force path remounts after erasing. The non-force path leaves the partition
        /// unmounted, and any failed step returns false.
        /// </summary>
        public bool ErasePartition(string partitionName, bool force)
        {
            bool retVal = false;

            if (Unmount(partitionName))
            {
                if (force)
                {
                    if (ForceErase(partitionName))
                    {
                        retVal = Mount(partitionName);
                    }
                }
                else
                {
                    retVal = Erase(partitionName);
                }
            }
            return retVal;
        }

        private bool Erase(string partitionName)
        {
            char[] partitionCharString = partitionName.ToCharArray();
            // new zero-fills the struct, so the characters after the name are 0; the name must fit
            // in the 261-character buffer.
            YAF_IoctlArg myVolume = new YAF_IoctlArg();
            unsafe
            {
                int i = 0;
                foreach (char c in partitionCharString)
                {
                    myVolume.volumeName[i] = c;
                    i++;
                }
                myVolume.value = 1;
                int size = 528;
                byte[] byteVolume = new byte[size];
            
                int j;
                YAF_IoctlArg* ptrData = &myVolume;
                byte* dataPtr = (byte*)ptrData;

                // Copies the struct's first 528 bytes into a managed array and then sets the last
                // of them to 1 before sending.
                for (j = 0; j < size; j++)
                {
                    byteVolume[j] = *(dataPtr);
                    dataPtr++;
                }
                // set force erase flag
                byteVolume[527] = 1;
                return WinCE_IO.WinCEWrite(m_hYAFFS, IOCTL_YAF_ERASE_VOLUME, ref byteVolume, ref size);
            }
        }
        private unsafe bool ForceErase(string partitionName)
        {
            char[] partitionCharString = partitionName.ToCharArray();
            YAF_IoctlArg myVolume = new YAF_IoctlArg();

            int i = 0;
            foreach (char c in partitionCharString)
            {
                myVolume.volumeName[i] = c;
                i++;
            }
            // Unlike Erase, value is 0 here, and the struct is sent in place through a pointer
            // rather than as a byte copy.
            myVolume.value = 0;
            IntPtr dataPtr = new IntPtr(&myVolume);
            int size = 528;
            return WinCE_IO.WinCEWrite(m_hYAFFS, IOCTL_YAF_ERASE_VOLUME, dataPtr, ref size);
        }


        /// <summary>
        /// Runs the force path on "User": unmount, then ForceErase, then mount again.
        /// </summary>
        public bool EraseUserPartition()
        {
            const bool forceErase = true;

            return ErasePartition("User", forceErase);
        }
        #endregion Interface Methods

        #region Helper Methods

        private bool GetHandleToDriver(string driverName, ref IntPtr handle)
        {
            uint desiredAccess = 3;
            ShareMode shareMode = ShareMode.FILE_SHARE_READ | ShareMode.FILE_SHARE_WRITE;
            CreationDisposition creationDisp = CreationDisposition.OPEN_EXISTING;
            const uint flagsAndAttributes = 128;


            handle = cPInvoke.CreateFile(driverName, desiredAccess, (uint)(shareMode), IntPtr.Zero, (uint)(creationDisp), flagsAndAttributes, IntPtr.Zero);
            // INVALID_HANDLE_VALUE is normalized to zero so that the zero checks elsewhere cover
            // failed opens.
            if (handle == cPInvoke.INVALID_HANDLE_VALUE)
            {
                handle = IntPtr.Zero;
            }
            return (handle != IntPtr.Zero);
        }
        #endregion Helper Methods

        #region YAF_IoctlArg
        /// <summary>
        /// Argument layout sent to the driver: 261 inline chars followed by a 64-bit value.
        /// </summary>
        public struct YAF_IoctlArg
        {
            public unsafe fixed char volumeName[YAFFS_DEVICE_NAME_MAX];
            public ulong value;
        }
        #endregion YAF_IoctlArg
    }

    #endregion YaffsIO
}
