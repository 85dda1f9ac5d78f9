/*
 * Drives system-wide reset and erase operations across every channel and its applications, using
 * the IHamSystem for partition erasure and OS restart requests. A reset holds all sweeps, presets
 * each application, holds again and then raises ResetCompletedEvent. The erase helpers clear fixed
 * directories and return true even when the directory is missing. Factory files are copied into a
 * timestamped debug archive before they are cleared, and that archive path is kept in a field so a
 * later event-log erase can move logs into the same folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ZENDARO.Common.DebugTool;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Generic;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.Channels;
using ZENDARO.Core.Ham;
using ZENDARO.Core.StateMachine;
using ZENDARO.ObjectContainer;

namespace ZENDARO.Core
{
    public class SystemControl : ISystemControl
    {
        /// <summary>
        /// Backing field for SweepingPort; no other member reads it.
        /// </summary>
        private MTEnum.PortNumberEnum sweepingPort;
        /// <summary>
        /// Set only by BackupFactoryFilesForDebug to the latest timestamped archive folder, and
        /// read by BackupEventLogFilesForDebug to decide where event logs go.
        /// </summary>
        private string _achieveDir;

        internal IHamSystem HamSystem { get; set; }

        #region ISystemControl Members

        public IChannelCollection ChannelCollection { get; internal set; }
        public bool InitializationPhase { get; set; }
        public bool IsBlankFrequency { get; set; }
        public bool IsNiDeviceCtrl { get; set; }
        public bool IsPresetPending { get; set; }
        #endregion

        #region ISystemControl Members


        public MTEnum.PortNumberEnum SweepingPort
        {
            get { return sweepingPort; }
            set { sweepingPort = value; }
        }

        #endregion

        #region ISystemControl Members


        public void ExitApplication()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region ISystemControl Members

        public void Reset()
        {
            // Sweeps are held before the presets and again after them, so every application ends
            // held once all presets have run.
            HoldAllChannels();
            foreach (var channel in ChannelCollection)
            {
                foreach (var app in channel.ApplicationCollection)
                {
                    app.Preset();
                }
            }
            HoldAllChannels();

            ResetCompletedEvent.Fire(this, false);
        }

        #endregion

        #region ISystemControl Members

        public void FactoryDefault()
        {
            DebugOutput.WriteLine("--FactoryDefault--", CategoryEnum.System);

            HoldAllChannels();
            foreach (var channel in ChannelCollection)
            {
                foreach (var app in channel.ApplicationCollection)
                {
                    app.Preset();
                }
            }

            HoldAllChannels();
            // Erasing factory files first archives them, then clears the folder.
            EraseFactoryFiles();
            RestoreRegistryDefaults();

            ResetCompletedEvent.Fire(this, true);
        }

        #endregion

        #region ISystemControl Members

        /// <summary>
        /// Only erases the user partition and the registry hive folder; unlike the other resets, it
        /// neither holds channels nor raises ResetCompletedEvent.
        /// </summary>
        public void MasterReset()
        {
            EraseUserPartition();
            EraseRegistryFiles();
        }

        #endregion

        #region ISystemControl Members

        /// <summary>
        /// Conditions are applied in a fixed order. AllAbove triggers an OS restart request
        /// but the remaining steps still run. EraseAllUserPatition takes precedence over the custom
        /// and user erase flags.
        /// </summary>
        public void Reset(IList<MTEnum.ResetCondition> conditions)
        {
            // A null list throws here. With AllAbove, ResetCompletedEvent fires twice: once from
            // this FactoryDefault, then again from FactoryDefault with ResetSystemParams or from
            // the plain Reset (false) without it.
            if (conditions.Contains(MTEnum.ResetCondition.AllAbove))
            {
                EraseUserPartition();
                FactoryDefault();
                HamSystem.TriggerOSRestart();
            }
            if (conditions.Contains(MTEnum.ResetCondition.EraseAllUserPatition))
            {
                EraseUserPartition();
            }
            else
            {
                // Reached only without EraseAllUserPatition; both flags may apply together, custom
                // files first.
                if (conditions.Contains(MTEnum.ResetCondition.EraseCustomFiles))
                {
                    EraseCustomFiles();
                }
                if (conditions.Contains(MTEnum.ResetCondition.EraseUserFiles))
                {
                    EraseUserFiles();
                }
            }
            // Each branch raises ResetCompletedEvent once: true via FactoryDefault, false via the
            // plain Reset.
            if (conditions.Contains(MTEnum.ResetCondition.ResetSystemParams))
            {
                FactoryDefault();
            }
            else
            {
                // Without ResetSystemParams, a plain reset runs and the factory files are still
                // erased, so factory files are erased on every path.
                Reset();
                EraseFactoryFiles();
            }
            // Checked last, so the restart request comes after every erase and reset step; if
            // AllAbove is also present, TriggerOSRestart is called twice.
            if (conditions.Contains(MTEnum.ResetCondition.ApplicationRestart))
            {
                HamSystem.TriggerOSRestart();
            }
        }
        #endregion

        public bool EraseRegistryFiles()
        {
            // Returns true whether or not the hive folder existed, so the result never reports
            // failure.
            if (Directory.Exists(@"\YAFFS_PART1\YAFFS_PART1\Hive"))
            {
                var directoryInfo = new DirectoryInfo(@"\YAFFS_PART1\YAFFS_PART1\Hive");
                directoryInfo.RemoveHidden();
                directoryInfo.RemoveReadOnly();
                directoryInfo.Clear();
            }
            return true;
        }

        public void RestoreRegistryDefaults()
        {
            // Both idle settings receive the same value.
            IdleTimeOut.SetPowerACUserIdle(180);
            IdleTimeOut.SetPowerBatUserIdle(180);
        }

        public bool EraseFactoryFiles()
        {
            // The backup must come before the clear because it copies from the folder about to be
            // erased; it also sets _achieveDir for a later EraseEventLogs.
            BackupFactoryFilesForDebug();
            if (Directory.Exists(@"\User\Factory\"))
            {
                new DirectoryInfo(@"\User\Factory\").Clear();
            }
            return true;
        }

        public bool EraseUserFiles()
        {
            if (Directory.Exists(@"\User\Internal\"))
            {
                new DirectoryInfo(@"\User\Internal\").Clear();
            }
            return true;
        }

        /// <summary>
        /// Erase User\Custom directory
        /// </summary>
        public bool EraseCustomFiles()
        {
            if (Directory.Exists(@"\User\Custom\"))
            {
                new DirectoryInfo(@"\User\Custom\").Clear();
            }
            // Defaults are recreated even when the folder did not exist, and the cable and
            // waveguide lists are reloaded from them.
            CreateDefaultCustomFiles();
            return true;
        }

        public bool EraseEventLogs()
        {
            // Logs are moved into the archive only when an earlier factory-file erase left
            // _achieveDir pointing at an existing folder; otherwise they are only cleared.
            BackupEventLogFilesForDebug();
            if (Directory.Exists(@"\User\EventLog\"))
            {
                new DirectoryInfo(@"\User\EventLog\").Clear();
            }
            return true;
        }

        private void BackupFactoryFilesForDebug()
        {
            // Any exception is swallowed, so a failed backup does not stop the erase that follows.
            try
            {
                // Invariant culture gives English day and month names on any device locale, so
                // archive folder names stay consistent.
                string dateString = DateTime.Now.ToString("dddd MMMM dd yyyy HH mm ss", CultureInfo.InvariantCulture);
                this._achieveDir = Constants.DebugDirectory + "Archieves\\";
                if (Directory.Exists(_achieveDir))
                {
                    var directories = new DirectoryInfo(_achieveDir).GetDirectories();
                    // The archive limit is checked only when the archive root already exists.
                    if (directories.Length >= 5)
                    {
                        directories.RemoveOldest();
                    }
                }
                // _achieveDir is set to the new timestamped folder even when there are no factory
                // files to copy, so EraseEventLogs may find that folder missing and skip the move.
                this._achieveDir = _achieveDir + dateString + "\\";
                if (Directory.Exists(@"\User\Factory\"))
                {
                    new DirectoryInfo(@"\User\Factory\").CopyContents(_achieveDir);
                }
            }
            catch (Exception)
            {
            }
        }

        private void BackupEventLogFilesForDebug()
        {
            try
            {
                if (Directory.Exists(@"\User\EventLog\") && _achieveDir != string.Empty && Directory.Exists(_achieveDir))
                {
                    // The whole EventLog folder is moved, then recreated empty so the Clear in
                    // EraseEventLogs still finds it.
                    Directory.Move(@"\User\EventLog\", _achieveDir + "EventLog\\");
                    Directory.CreateDirectory(@"\User\EventLog\");
                }
            }
            catch (Exception)
            {
            }
        }

        public bool EraseUserPartition()
        {
            try
            {
                // An exception from the partition erase returns false and skips the debug log
                // line.
                this.HamSystem.EraseUserPartition();

                DebugOutput.WriteLine("--EraseUserFiles--", CategoryEnum.System);
            }
            catch (Exception)
            {
                return false;
            }

            // Without an exception, success is judged by the folders being gone afterwards, not by
            // the HamSystem call itself.
            return !Directory.Exists(@"\User\") && !Directory.Exists(@"\User\Internal\");
        }

        private void CreateDefaultCustomFiles()
        {
            // Each default file is copied from the executable folder only if it exists there;
            // missing defaults are skipped silently.
            foreach (KeyValuePair<FileNameEnum, string> customFile in Constants.CustomFileNames)
            {
                string originalPath = Constants.ExecutableDirectory + customFile.Value;
                string destinationPath = @"\User\Custom\" + customFile.Value;

                if (File.Exists(originalPath))
                {
                    new FileInfo(originalPath).CopyToNormal(destinationPath, false);
                }
            }
            // The lists are reloaded only when their files actually landed in the custom folder.
            string destFile = @"\User\Custom\" + Constants.CustomFileNames[FileNameEnum.CableList];
            if (File.Exists(destFile))
            {
                CableList.Instance.LoadCustomCableList();
            }
            destFile = @"\User\Custom\" + Constants.CustomFileNames[FileNameEnum.WaveguideList];
            if (File.Exists(destFile))
            {
                WaveguideList.Instance.LoadCustomWaveguideList();
            }
        }

        /// <summary>
        /// Holds every application in every channel, active or not, unlike ResumeAllChannels.
        /// </summary>
        public void HoldAllChannels()
        {
            foreach (var channel in ChannelCollection)
            {
                foreach (var app in channel.ApplicationCollection)
                {
                    app.HoldSweep();
                }
            }
        }

        public void ResumeAllChannels()
        {
            foreach (var channel in ChannelCollection)
            {
                foreach (var app in channel.ApplicationCollection)
                {
                    // Only the channel's active application resumes, so inactive ones stay held.
                    if (app.ApplicationType == channel.ActiveApplicationType)
                    {
                        app.ResumeSweep();
                    }
                }
            }
        }

        public void StartApplication()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Raised by Reset with false and by FactoryDefault with true.
        /// </summary>
        public event EventHandler<OneParamEventArg<bool>> ResetCompletedEvent;
    }
}
