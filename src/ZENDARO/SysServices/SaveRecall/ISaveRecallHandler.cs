namespace ZENDARO.SysServices.SaveRecall
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using ZENDARO.Core.Interfaces.SysServices.SaveRecall;
    using static SSEnum;

    /// <summary>
    /// Entry point for saving and recalling files by path and FileType. Save and TryRecall report
    /// failure through their bool result. Recall returns an object and reports mismatches through
    /// SaveRecallMessage, so callers must check that message as well as the result. A message of
    /// None means success with nothing to report. The cal values tell whether the existing or setup
    /// calibration was kept, cleared, ignored or recalled. Preview returns null when a file has no
    /// preview. ImageSetup, MeasurementSetup, S2PSetup and TextSetup hold the per-format options
    /// the handler applies to each file type.
    /// </summary>
    public interface ISaveRecallHandler
    {
        /// <summary>
        /// Saves the State file
        /// </summary>
        /// <param name="path">The path to save the file to</param>
        /// <param name="fileType">The type of file to be stored</param>
        /// <returns>TRUE if the file was saved w/o error, FALSE if it was not</returns>
        bool Save(string path, FileType fileType);

        /// <summary>
        /// Recalls the specified file
        /// </summary>
        /// <param name="path">The path to save the file to</param>
        /// <param name="fileType">The type of file to be recalled</param>
        /// <param name="message">Message associated with the Save</param>
        /// <returns>The Image, if present</returns>
        object Recall(string path, FileType fileType, out SaveRecallMessage message);

        /// <summary>
        /// Attempts to recall and apply the state
        /// </summary>
        /// <param name="path">The path to save the file to</param>
        /// <param name="fileType">The type of file to be saved</param>
        /// <returns>True if the file was recalled w/o error, 
        /// False if it was not, though it should raise an exception
        /// if there are any exceptions during the Recall</returns>
        bool TryRecall(string path, FileType fileType);

        /// <summary>
        /// Returns the image of the specified file
        /// </summary>
        /// <param name="path">The path to save the file to</param>
        /// <param name="fileType">The type of file to be previewed</param>
        /// <param name="imageType">The type of the image to be previewed</param>
        /// <returns>A preview of the file type, or NULL if no preview is available
        /// </returns>
        object Preview(string path, FileType fileType, ImageFormat imageType);

        /// <summary>
        /// Gets or sets the image setting
        /// </summary>
        IImageFile ImageSetup { get; set; }

        /// <summary>
        /// Gets or sets the Measurement setting
        /// </summary>
        IImageFile MeasurementSetup { get; set; }

        /// <summary>
        /// Gets or sets the S2P file type setting
        /// </summary>
        IS2PFile S2PSetup { get; set; }

        /// <summary>
        /// Gets or sets the Text file setting.
        /// </summary>
        ITextFile TextSetup { get; set; }
    }

    /// <summary>
    /// This return message is used by IVnaSaveRecallConfig and 
    /// IVVMSaveRecallConfig
    /// </summary>
    public enum SaveRecallMessage
    {
        /// <summary>
        /// Success without anything to punt
        /// </summary>
        None,

        /// <summary>
        /// Model Mismatch
        /// </summary>
        ModelMismatch,

        /// <summary>
        /// Mismatch in Active Channel/Application
        /// </summary>
        ActiveAppValidation,

        /// <summary>
        /// Mismatch between Channel Settings
        /// </summary>
        ChannelSettings,

        /// <summary>
        /// Mismatch in Application Settings
        /// </summary>
        ApplicationSettings,

        /// <summary>
        /// General failure in Header
        /// </summary>
        Header,

        /// <summary>
        /// Unknown failure
        /// </summary>
        UnknownFailure,

        /// <summary>
        /// Keeping existing system calibration
        /// </summary>
        KeepingExistingCal,

        /// <summary>
        /// Clearing existing system calibration
        /// </summary>
        ClearingExistingCal,

        /// <summary>
        /// An incompatible setup cal was present and has been ignored
        /// </summary>
        IgnoredSetupCal,

        /// <summary>
        /// A compatible setup cal was present and has been recalled
        /// </summary>
        RecalledSetupCal,
        CalRecalledAndSortingRequired,
        CalRecalledPriorValuesReturned,
        FixedFrequency,
        FrequencyChanged,
        PresetUserCalWarning,
        UserCalDeleted,
        ValidCalActivationAndCompensationSuggestion,
        ValidCalibration,

        /// <summary>
        /// A VIP image could not be loaded
        /// </summary>
        LoadVipImageFailed,

        /// <summary>
        /// A VIP setup (vipi) file could not be loaded
        /// </summary>
        LoadVipSetupFailed,

        /// <summary>
        /// Recall notices the GUI reports: the setup changed the source power or the number of
        /// ports, a backup of low-bandwidth settings was recalled, the calibration algorithm is
        /// being recalled.
        /// </summary>
        SourcePowerChanged,
        NumberOfPortsChanged,
        LowBandwidthSettingBackupSettingRecalled,
        RecallingCalibrationAlgo,

        /// <summary>
        /// The calibration file the setup names is missing
        /// </summary>
        CalFileMissing
    }

    /// <summary>
    /// This interface provides options to turn on/off applicable
    /// settings for S2P Save and Recall
    /// </summary>
    public interface IVVMSaveRecallConfig
    {
        /// <summary>
        /// Gets or Sets the configuration that whether the data
        /// will be saved with the state.
        /// </summary>
        bool IncludeData { get; set; }

        /// <summary>
        /// Gets or Sets the configuration that whether the cal set
        /// will be saved with the state.
        /// </summary>
        bool IncludeRFCal { get; set; }

        /// <summary>
        /// Gets or Sets the configuration that whether the user cal kit
        /// will be saved with the state
        /// </summary>
        bool IncludeUserCalKit { get; set; }
    }

    /// <summary>
    /// This interface provides options to turn on/off applicable 
    /// settings for State Save and Recall
    /// </summary>
    public interface IVnaSaveRecallConfig
    {
        /// <summary>
        /// Gets or Sets the configuration that whether the data 
        /// will be saved with the state.
        /// </summary>
        bool IncludeData { get; set; }

        /// <summary>
        /// Gets or Sets the configuration that whether the cal set
        /// will be saved with the state.
        /// </summary>
        bool IncludeRFCal { get; set; }

        /// <summary>
        /// Gets or Sets the configuration that whether the memory 
        /// buffer will be saved with the state
        /// </summary>
        bool IncludeMemoryBuffer { get; set; }

        /// <summary>
        /// Gets or Sets the configuration that whether the single trace 
        /// mode will be saved with the state
        /// </summary>
        bool SingleTraceMode { get; set; }

        /// <summary>
        /// Gets or Sets the configuration that whether the user cal kit
        /// will be saved with the state
        /// </summary>
        bool IncludeUserCalKit { get; set; }
    }
}
