/*
 * Runs a step-by-step test from an ett file. Entering the mode blocks user input, holds all
 * channels, checks and loads the file through the shared EttFileParser singleton, then resumes
 * channels and allows input again. Each MoveToNextStep event reads the next step, subscribes to
 * its InvokedEvent and asks the view to fire it. The invoked handler recalls a setup, saves a
 * result or sends SCPI commands, then may sleep. Query replies from the SCPI service are stored in
 * the parser's current memory location, and later commands read them as operands. Exiting
 * unsubscribes, deletes the temporary setup file and unloads the parser.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using ZENDARO.Core.Interfaces.SysServices.HidControl;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.VnaGui.View;
using IHidController = ZENDARO.Core.Interfaces.SysServices.HidControl.IHidController;
using File = System.IO.File;

namespace ZENDARO.Gui.Presenter
{
    public class EasyTestTool : IDisposable
    {
        /// <summary>
        /// Temporary file under Constants.TempDirectory that holds a setup step's contents for
        /// recall as a state file; it is deleted before each write and again on exit.
        /// </summary>
        private const string SetupStepfileName = "ettSetupStep.stp";
        /// <summary>
        /// Used as the file name whenever a save step has an empty FileName.
        /// </summary>
        private const string DefaultFileName = "default.ett";

        private readonly IPresenterEasyTestTool _view;
        private readonly ISystemLog _systemLog;
        private readonly IFile _file;
        /// <summary>
        /// Invoked on entering the mode, before verification; the finally block in LoadEttFile
        /// always invokes _resumeAllChannelsDelegate once loading ends, even when loading throws.
        /// </summary>
        private readonly Action _holdAllChannelsDelegate;
        private readonly Action _resumeAllChannelsDelegate;
        private readonly IHidController _hidController;
        /// <summary>
        /// Assigned from outside through SCPIService and may stay null; while it is null, SCPI
        /// steps are skipped and no query replies are recorded.
        /// </summary>
        private ZENDARO.Core.Interfaces.SysServices.ISCPIService _scpiService;

        /// <summary>
        /// Subscribes to three view events here; Dispose removes the same three handlers.
        /// </summary>
        internal EasyTestTool(IPresenterEasyTestTool view, IFile file, ISystemLog systemLog, Action holdAllChannelsDelegate, Action resumeAllChannelsDelegate, IHidController hidController)
        {
            _view = view;
            _systemLog = systemLog;
            _file = file;
            _hidController = hidController;
            view.EnteringEttModeEvent += SystemControlEnteringEttModeEvent;
            view.ExitingEttModeEvent += SystemControlExitingEttModeEvent;
            view.MoveToNextStepEvent += SystemControlMoveToNextStepEvent;
            _holdAllChannelsDelegate = holdAllChannelsDelegate;
            _resumeAllChannelsDelegate = resumeAllChannelsDelegate;
        }

        private void SystemControlMoveToNextStepEvent(object sender, EventArgs e)
        {
            // NextStep still refers to the previous step at this point, so a step in process
            // blocks a new read unless that step auto-advances.
            if (_view.StepInProcess && (!_view.NextStep.AutoAdvance))
            {
                return;
            }
            // Unhooks the previous step's InvokedEvent before NextStep is replaced, so an old step
            // cannot trigger handling a second time.
            ResetProcessState();
            _view.StepInProcess = true;
            
            // ReadNext may return null, which is why the subscription below is guarded; the view
            // is still asked to fire while the parser reports it is reading.
            _view.NextStep = EttFileParser.Instance.ReadNext();
            if (_view.NextStep != null)
            {
                _view.NextStep.InvokedEvent += NextStepInvokedEvent;
            }
            if (EttFileParser.Instance.InReadingState)
            {
                _view.FireNextStepEvent();
            }

            // Cleared once the fire request returns, whatever the step did.
            _view.StepInProcess = false;
        }

        /// <summary>
        /// Dispatches on which step interface the sender implements, checked in the order setup,
        /// save, SCPI, with only the first match handled. Any EttStep then sleeps on this thread
        /// when its delay is active; for example, DelayInSec 3 sleeps 3000 ms after the step's
        /// action.
        /// </summary>
        private void NextStepInvokedEvent(object sender, EventArgs e)
        {
            try
            {
                var setupStep = sender as IEttSetupStep;
                var saveStep = sender as IEttSaveStep;
                var scpiStep = sender as IEttSCPIStep;
                if (setupStep != null)
                {
                    HandleSetupStep(setupStep);
                }
                else if (saveStep != null)
                {
                    HandleSaveStep(saveStep);
                }
                else if (scpiStep != null && SCPIService != null)
                {
                    HandleSCPIStep(scpiStep);
                }
                var step = sender as EttStep;
                if (step != null)
                {
                    var ettStep = ((EttStep)sender);
                    if (ettStep.DelayActivated)
                    {
                        Thread.Sleep(ettStep.DelayInSec * 1000);
                    }
                    
                }

            }
            catch (Exception)
            {
                // Any exception from a handler or the delay ends up here and is shown as a message
                // box naming the step number; it is not rethrown.
                MessageCenter.Instance.ShowMessageBox("Execution Error",
                                                      "Error in execution of ett Step " + ((EttStep)sender).StepNumber +
                                                      ".",
                                                      0, new List<string> { "Dismiss" });
            }
        }

        /// <summary>
        /// Writes the step's setup text to the temporary file and recalls it as a state file
        /// through _file. Empty contents clear StepInProcess and return without any recall.
        /// </summary>
        private void HandleSetupStep(IEttSetupStep setupStep)
        {
            if (setupStep.SetupContents == String.Empty)
            {
                _view.StepInProcess = false;
                return;
            }

            // FileMode.CreateNew throws if the file already exists, so the stale copy is removed
            // first.
            if (File.Exists(Constants.TempDirectory + SetupStepfileName)) File.Delete(Constants.TempDirectory + SetupStepfileName);
            var fs = File.Open(Constants.TempDirectory + SetupStepfileName, FileMode.CreateNew);

            var content = Encoding.UTF8.GetBytes(setupStep.SetupContents);
            fs.Write(content, 0, content.Length);

            // Appends a four-byte Int32 zero after the UTF-8 text.
            content = BitConverter.GetBytes(0);
            fs.Write(content, 0, 4);

            // The stream is flushed and closed before _file is pointed at the path and Recall
            // reads it.
            fs.Flush();
            fs.Close();
            _file.FileType = FileType.State;
            _file.DirectoryPath = Constants.TempDirectory;
            _file.FileName = SetupStepfileName;
            _file.Recall();
        }

        private void HandleSaveStep(IEttSaveStep saveStep)
        {
            _file.FileType = saveStep.FileType;

            // A non-empty SaveResultPath takes precedence and is created if missing.
            if (_view.SaveResultPath != String.Empty)
            {
                _file.DirectoryPath = _view.SaveResultPath;
                if (!Directory.Exists(_file.DirectoryPath))
                {
                    Directory.CreateDirectory(_file.DirectoryPath);
                }
            }
            else
            {
                // Otherwise the session directory is created on the first save only and then
                // reused, because DefaultResultDirectory is reset only when entering the mode.
                if (_view.DefaultResultDirectory == String.Empty)
                {
                    CreateResultDirectory(_view.FullPath);
                }
                _file.DirectoryPath = _view.DefaultResultDirectory;
            }
            
            // _file.DirectoryPath already ends in a separator on the default path, and
            // Path.Combine is used for snapshots.
            _file.FileName = saveStep.FileName == string.Empty ? DefaultFileName : saveStep.FileName;
            // Manual saves only set up the path and name; screenshots take a snapshot, and other
            // types go through Save.
            if (!saveStep.IsManual)
            {
                if (saveStep.FileType == FileType.Screenshot)
                {
                    _file.QuickSnapShot(Path.Combine(_file.DirectoryPath, _file.FileName));
                }
                else
                {
                    _file.Save();
                }
            }
        }

        internal Core.Interfaces.SysServices.ISCPIService SCPIService
        {
            get { return _scpiService; }
            set
            {
                _scpiService = value;
            }
        }

        /// <summary>
        /// Stores each query reply at the parser's CurrentLocation, which HandleSCPIStep sets
        /// before sending a query. It is subscribed in BeginEttMode and Init, and removed on exit
        /// and in Dispose.
        /// </summary>
        private void ScpiServiceQueryResultReadyEvent(object sender, OneParamEventArg<string> e)
        {
            EttFileParser.Instance.SetCurrentMemoryValue(e.Arg1);
        }

        /// <summary>
        /// Sends each command in order. A query with a result location first points the parser's
        /// CurrentLocation at it, so the reply lands there. Param1, when present, is parsed and may
        /// be combined with a stored memory value. For example, Param1 "2.5" with OpData1 holding
        /// "4" and Operation1 multiply sends "CMD 10" followed by the terminator.
        /// </summary>
        private void HandleSCPIStep(IEttSCPIStep scpiStep)
        {
            var cmds = scpiStep.Commands;
            // Each command ends in a newline followed by a NUL character.
            var eol = "\n\0";
            foreach (var cmd in cmds)
            {
                if (cmd.IsQuery && cmd.Result != MemoryLocation.none)
                {
                    EttFileParser.Instance.CurrentLocation = cmd.Result;
                }
                if (!String.IsNullOrEmpty(cmd.Param1))
                {
                    // A non-numeric Param1 throws here; commands already sent in this loop stay
                    // sent, and the caller's catch shows the error box.
                    double val1 = Convert.ToDouble(cmd.Param1, CultureInfo.InvariantCulture.NumberFormat);
                    if (cmd.OpData1 != MemoryLocation.none && cmd.Operation1 != OperationEnum.none)
                    {
                        double val2 = Convert.ToDouble(EttFileParser.Instance.GetMemoryValue(cmd.OpData1), CultureInfo.InvariantCulture.NumberFormat);
                        // Operation values without a case leave val1 unchanged.
                        switch (cmd.Operation1)
                        {
                            case OperationEnum.add:
                                val1 += val2;
                                break;
                            case OperationEnum.subtract:
                                val1 -= val2;
                                break;
                            case OperationEnum.multiply:
                                val1 *= val2;
                                break;
                            case OperationEnum.divide:
                                val1 /= val2;
                                break;
                        }
                    }
                    // Invariant culture keeps a period as the decimal separator whatever the
                    // system culture is.
                    SendCommand(cmd.CommandStr + " " + val1.ToString(CultureInfo.InvariantCulture) + eol);
                }
                else
                {
                    SendCommand(cmd.CommandStr + eol);
                }
            }
        }

        private void SendCommand(String commandStr)
        {
            SCPIService.SendCommand(commandStr);
        }

        /// <summary>
        /// Reverses entry in this order: unsubscribe query replies, delete the temporary setup
        /// file, unload the parser, clear state, then pass the event's flag on to
        /// FireExitedEttModeEvent.
        /// </summary>
        private void SystemControlExitingEttModeEvent(object sender, OneParamEventArg<bool> e)
        {
            if (_scpiService != null)
            {
                _scpiService.QueryResultReadyEvent -= ScpiServiceQueryResultReadyEvent;
            }
            if (File.Exists(Constants.TempDirectory + SetupStepfileName)) File.Delete(Constants.TempDirectory + SetupStepfileName);

            EttFileParser.Instance.Unload();
            _view.InEttState = false;
            ResetProcessState();
            _view.FireExitedEttModeEvent(e.Arg1);

        }

        /// <summary>
        /// Builds the session directory as the file's directory, then its name without extension,
        /// then a timestamp subfolder. For example, a path of C:\tests\run.ett gives
        /// C:\tests\run\&lt;timestamp&gt;\. Backslashes are joined literally.
        /// </summary>
        private void CreateResultDirectory(string path)
        {
            var directory = Path.GetDirectoryName(path);
            var ettFileName = directory + "\\" + Path.GetFileNameWithoutExtension(path);
            if (!Directory.Exists(ettFileName))
            {
                Directory.CreateDirectory(ettFileName);
            }

            CultureInfo culture = CultureInfo.InvariantCulture;
            // The timestamp has weekday name, month name, day, year, hour, minute and second
            // separated by spaces, and the invariant culture gives English names.
            var sessionDirectory = ettFileName + "\\" + DateTime.Now.ToString("dddd MMMM dd yyyy HH mm ss", culture);
            if (!Directory.Exists(sessionDirectory))
            {
                Directory.CreateDirectory(sessionDirectory);
            }
            // The trailing backslash matters because HandleSaveStep assigns this value directly as
            // DirectoryPath.
            _view.DefaultResultDirectory = sessionDirectory + "\\";
        }

        /// <summary>
        /// Order matters here. Input is blocked and Escape is hooked before verification, so the
        /// checksum can be aborted. DefaultResultDirectory is cleared so the run gets a fresh
        /// session folder. FullPath is set before LoadEttFile because Load and
        /// CreateResultDirectory read it from the view.
        /// </summary>
        private void SystemControlEnteringEttModeEvent(object sender, OneParamEventArg<string> e)
        {
            _hidController.BlockUserInput();
            _hidController.EscapeClickedEvent += HidController_EscapeClickedEvent;
            ResetProcessState();
            _view.DefaultResultDirectory = String.Empty;
            _view.FullPath = e.Arg1;
            _holdAllChannelsDelegate.Invoke();
            LoadEttFile(e.Arg1);
        }

        private void HidController_EscapeClickedEvent(object sender, EventArgs e)
        {
            // Sets the parser's static abort flag; LoadEttFile clears it again before each
            // verification.
            EttFileParser.AbortChecksumCalculation = true;
        }

        /// <summary>
        /// Has two phases. The first verifies file integrity and then validates the header; a
        /// failure shows the error and fires an exit with false. The second loads the file. The
        /// finally block always resumes channels, unhooks Escape and re-enables input. The mode
        /// begins only if every step succeeded.
        /// </summary>
        private void LoadEttFile(string filepath)
        {
            MessageCenter.Instance.LogMessage(SourceEnum.Gui,
                                              MessageEnum.VerifyingEttFile);
            bool isSuccess;

            string errorTitle, errorMessage;
            try
            {
                // Cleared first so an Escape pressed during an earlier load does not abort this
                // one.
                EttFileParser.AbortChecksumCalculation = false;
                isSuccess = EttFileParser.VerifyEttFileIntegrity(filepath, out errorTitle, out errorMessage);
                if (isSuccess)
                {
                    isSuccess = ValidateEttFile(filepath, out errorTitle, out errorMessage);
                }
                if (!isSuccess)
                {
                    MessageCenter.Instance.ShowMessageBox(errorTitle, errorMessage, 5, new List<string> { "Dismiss" });
                    
                    _view.FireExitedEttModeEvent(false);
                }
            }
            catch (Exception ex)
            {
                MessageCenter.Instance.LogDebugMessage(SourceEnum.Gui, ex);
                MessageCenter.Instance.ShowMessageBox("easyTest Exception",
                                                      "Failed to verify the easyTest file.", 5,
                                                      new List<string> { "Dismiss" });
                isSuccess = false;
                _view.FireExitedEttModeEvent(false);
            }

            try
            {
                if (isSuccess)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.Processing);
                    // Load reads _view.FullPath, which the entering handler set to this same
                    // filepath.
                    if (EttFileParser.Instance.Load(_view.FullPath))
                    {
                        _view.FileName = EttFileParser.Instance.Header.Description;
                        // The header's save path is used only when the view has none, and it is
                        // resolved against the root directory that SuperTestFileParser derives
                        // from the file's location.
                        if (_view.SaveResultPath == String.Empty)
                        {
                            if (!String.IsNullOrEmpty(EttFileParser.Instance.Header.SaveFilePath))
                            {
                                var directoryInfo = new DirectoryInfo(_view.FullPath);
                                var rootDir = SuperTestFileParser.GetRootDirectory(directoryInfo);
                                _view.SaveResultPath = Path.Combine(rootDir, EttFileParser.Instance.Header.SaveFilePath);
                            }
                        }
                        _view.InEttState = true;
                        
                        MessageCenter.Instance.LogMessage(SourceEnum.Gui,
                                                          MessageEnum.ProcessingCompleted);
                    }
                    else
                    {
                        isSuccess = false;
                        MessageCenter.Instance.LogMessage(SourceEnum.Gui,
                                                          MessageEnum.CorruptedFile);
                        MessageCenter.Instance.ShowMessageBox("easyTest File Load Error",
                                                              "File " + _view.FullPath + " could not be loaded.", 0,
                                                              new List<string> { "Dismiss" });
                    }
                }
                else
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.Gui,
                                                      MessageEnum.CorruptedFile);
                }
            }
            finally
            {
                _resumeAllChannelsDelegate.Invoke();
                _hidController.EscapeClickedEvent -= HidController_EscapeClickedEvent;
                _hidController.AllowUserInput();
            }

            if (isSuccess)
            {
                BeginEttMode();
            }
        }

        /// <summary>
        /// Subscribes to query replies before firing the entered event, so replies to commands sent
        /// in the first steps are recorded.
        /// </summary>
        private void BeginEttMode()
        {
            if (_scpiService != null)
            {
                _scpiService.QueryResultReadyEvent += ScpiServiceQueryResultReadyEvent;
            }
            _view.InEttState = true;
            _view.FireEnteredEttModeEvent();
        }

        /// <summary>
        /// Returns false with a title and message at the first failed check, in this order:
        /// unreadable header, model mismatch, frequency range, then application modes. It reads the
        /// model from the SystemLog property, which must be set beforehand.
        /// </summary>
        private bool ValidateEttFile(string filepath, out string errorTitle, out string errorMessage)
        {
            var header = EttFileParser.ReadHeader(filepath);
            var isSuccess = false;
            if (header == null)
            {
                errorTitle = "Unrecognized Header Format";
                errorMessage = "File " + filepath + " is not supported by " + SystemLog.ModelNumberProperty + ".";
                return false;
            }

            // Here isSuccess marks a mismatch. It is true when the model is compatible with S331L
            // and the family is not Sonic, or when the model is S820E and the family is not
            // KittyHawk, and true leads to rejection.
            if (SystemLog.ModelNumberProperty.CompatibleTo(ModelEnum.S331L.ToString()) &&
                header.FirmwareFamily != InstrumentEnum.Sonic.ToString())
            {
                isSuccess = true;
            }
            else if (SystemLog.ModelNumberProperty == ModelEnum.S820E.ToString() && header.FirmwareFamily != InstrumentEnum.KittyHawk.ToString())
            {
                isSuccess = true;
            }

            if (isSuccess)
            {
                errorTitle = "Model Mismatch";
                errorMessage = "File " + filepath + " is not supported by " + SystemLog.ModelNumberProperty + ".";
                return false;
            }


            // The range check is skipped when either frequency is zero. For example, a file
            // covering 1E6 to 6E9 on an instrument whose minimum is 2E6 is rejected, and the
            // message reads 1 to 6000MHz against 2 to the instrument's maximum.
            if (header.StartFreq != 0 && header.StopFreq != 0)
            {
                if (header.StartFreq < SystemConfigurable.MinSystemFreq || header.StopFreq > SystemConfigurable.MaxSystemFreq)
                {
                    errorTitle = "Frequency Mismatch";
                    errorMessage =
                        "Frequency Min and/or Max values in file " + filepath +
                        " exceed instrument frequency range.\n   " +
                        "Frequency Range in File: " + (header.StartFreq / 1E6) + " to " + (header.StopFreq / 1E6) + "MHz\n" +
                        "Instrument Frequency Range: " + (SystemConfigurable.MinSystemFreq / 1E6) + " to " + (SystemConfigurable.MaxSystemFreq / 1E6) + "MHz";
                    return false;
                }
            }
            // Each mode is cast to ApplicationBitMask and looked up; a disabled application
            // rejects the file, and any exception from the lookup is logged and also rejects it.
            foreach (var mode in header.SupportedModes)
            {
                try
                {
                    if (!SystemConfigurable.AvailableApplications[(ApplicationBitMask)mode].IsEnabled)
                    {
                        errorTitle = "Application Mode Mismatch";
                        errorMessage = "Application mode (#" + mode + ") in file " + filepath +
                            " is not supported by " + SystemLog.ModelNumberProperty + ".";
                        return false;
                    }
                }
                catch (Exception e)
                {
                    errorTitle = "Supported Modes Exception";
                    errorMessage = "Application mode (#" + mode + ") in file " + filepath +
                            " is not supported by " + SystemLog.ModelNumberProperty + ".";
                    MessageCenter.Instance.LogDebugMessage(SourceEnum.Gui, e);
                    return false;
                }
            }

            errorTitle = String.Empty;
            errorMessage = String.Empty;
            return true;
        }

        /// <summary>
        /// Removes the view and query handlers and unhooks the current step; the HID controller is
        /// not touched here.
        /// </summary>
        public void Dispose()
        {
            _view.EnteringEttModeEvent -= SystemControlEnteringEttModeEvent;
            _view.ExitingEttModeEvent -= SystemControlExitingEttModeEvent;
            _view.MoveToNextStepEvent -= SystemControlMoveToNextStepEvent;
            if (_scpiService != null)
            {
                _scpiService.QueryResultReadyEvent -= ScpiServiceQueryResultReadyEvent;
            }
            ResetProcessState();
        }

        /// <summary>
        /// When the view is no longer in ett state, it asks the view to abort and returns;
        /// otherwise it subscribes to query replies again.
        /// </summary>
        public void Init()
        {
            ResetProcessState();
            if (!_view.InEttState)
            {
                _view.AbortEttMode();
                return;
            }

            if (_scpiService != null)
            {
                _scpiService.QueryResultReadyEvent += ScpiServiceQueryResultReadyEvent;
            }
        }

        /// <summary>
        /// Clears the in-process flag and unhooks the current step's InvokedEvent, but leaves
        /// NextStep itself in place.
        /// </summary>
        private void ResetProcessState()
        {
            _view.StepInProcess = false;
            if (_view.NextStep != null)
            {
                _view.NextStep.InvokedEvent -= NextStepInvokedEvent;
            }
        }

        internal ISystemLog SystemLog { get; set; }

        
    }
}
