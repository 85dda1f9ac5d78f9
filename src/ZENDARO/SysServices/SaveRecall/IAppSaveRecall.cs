namespace ZENDARO.SysServices.SaveRecall
{
    using ZENDARO.Core.Interfaces.SysServices.SaveRecall;
    using static SSEnum;

    /// <summary>
    /// Base for per-application save/recall handlers, each tied to one file type.
    /// </summary>
    public interface IAppSaveRecall
    {
        /// <summary>
        /// Retrieves the file type being handled by the Recall Type
        /// </summary>
        FileType FileType { get; }
    }
}
