using System;
using System.Runtime.InteropServices;

namespace ZENDARO.Gui.Common.Utilities
{
    /// <summary>
    /// Wraps PlaySound from coredll.dll. The return value is ignored, so a sound that fails to play
    /// gives the caller no sign.
    /// </summary>
    public class Sounds
    {
        #region Constants

        /// <summary>
        /// The values follow PlaySound's SND_ constants. Each call combines one source flag
        /// (filename or memory) with SYNC or ASYNC.
        /// </summary>
        [Flags]
        private enum SoundFlags
        {
            /// <summary>play synchronously (default)</summary>
            SND_SYNC = 0x0000,
            /// <summary>play asynchronously</summary>
            SND_ASYNC = 0x0001,
            /// <summary>silence (!default) if sound not found</summary>
            SND_NODEFAULT = 0x0002,
            /// <summary>pszSound points to a memory file</summary>
            SND_MEMORY = 0x0004,
            /// <summary>loop the sound until next sndPlaySound</summary>
            SND_LOOP = 0x0008,
            /// <summary>don't stop any currently playing sound</summary>
            SND_NOSTOP = 0x0010,
            /// <summary>don't wait if the driver is busy</summary>
            SND_NOWAIT = 0x00002000,
            /// <summary>name is a registry alias</summary>
            SND_ALIAS = 0x00010000,
            /// <summary>alias is a predefined id</summary>
            SND_ALIAS_ID = 0x00110000,
            /// <summary>name is file name</summary>
            SND_FILENAME = 0x00020000,
            /// <summary>name is resource name or atom</summary>
            SND_RESOURCE = 0x00040004,
        }
        #endregion

        [DllImport("coredll.dll", EntryPoint = "PlaySound", SetLastError = true)]
        private static extern int WinCEPlaySound(string szSound, IntPtr hModule, int flags);

        
        /// <summary>
        /// Imports the same entry point again, taking a byte array, so a whole sound image held in
        /// memory can be passed with SND_MEMORY.
        /// </summary>
        [DllImport("CoreDll.DLL", EntryPoint = "PlaySound", SetLastError=true)]
        private static extern int WinCE_PlaySoundBytes(byte[] szSound, IntPtr hMod, int flags);

        /// <summary>
        /// Screenshot sound image, kept pinned so asynchronous playback can read it after the call returns.
        /// </summary>
        private static byte[] screenShotSound;
        private static GCHandle screenShotSoundHandle;

        public static void ScreenShotBeep()
        {
            if (screenShotSound == null)
            {
                byte[] sound = ZENDARO.Gui.Properties.Resources.camera1;
                screenShotSoundHandle = GCHandle.Alloc(sound, GCHandleType.Pinned);
                screenShotSound = sound;
            }
            WinCE_PlaySoundBytes(screenShotSound, IntPtr.Zero, (int)SoundFlags.SND_MEMORY|(int)SoundFlags.SND_ASYNC);
        }

        public static void VoiceBeep()
        {
            // Only VoiceBeep blocks until the sound has finished.
            WinCEPlaySound("\\Windows\\Voicbeep", IntPtr.Zero, (int)SoundFlags.SND_FILENAME | (int)SoundFlags.SND_SYNC);
        }

        public static void Beep()
        {
            WinCEPlaySound("\\Windows\\default", IntPtr.Zero, (int)SoundFlags.SND_FILENAME | (int)SoundFlags.SND_ASYNC);
        }

        public static void ErrorBeep()
        {
            WinCEPlaySound("\\Windows\\critical", IntPtr.Zero, (int)SoundFlags.SND_FILENAME | (int)SoundFlags.SND_ASYNC);
        }

        public static void EndOfSweep()
        {
            WinCEPlaySound("\\Windows\\EndOfSweep", IntPtr.Zero, (int)SoundFlags.SND_FILENAME | (int)SoundFlags.SND_ASYNC);
        }


        /// <summary>
        /// With sync true the call returns after playback ends; otherwise it returns at once.
        /// </summary>
        public static void Play(string filename, bool sync)
        {
            int flags = (int)SoundFlags.SND_FILENAME | (int)SoundFlags.SND_ASYNC;
            if (sync)
            {
                // SND_SYNC is 0, so choosing sync just drops the ASYNC bit.
                flags = (int)SoundFlags.SND_FILENAME | (int)SoundFlags.SND_SYNC;
            }
            WinCEPlaySound(filename, IntPtr.Zero, flags);
        } // Play

        public static void Play(byte[] stream, bool sync)
        {
            int flags = (int)SoundFlags.SND_MEMORY| (int)SoundFlags.SND_ASYNC;
            if (sync)
            {
                flags = (int)SoundFlags.SND_MEMORY| (int)SoundFlags.SND_SYNC;
            }
            WinCE_PlaySoundBytes(stream, IntPtr.Zero, flags);
        } // Play
    }
}
