using System;

namespace ZENDARO.VnaApp.SaveRecall
{
    /// <summary>
    /// Contract for an object that stores itself to a file; FileExtension is an instance member, so
    /// finding it by reflection needs an instance and not only the type.
    /// </summary>
    public interface ISaveRecall
    {
        /// <summary>
        /// Gets the file extension for this caldata object. Reflection using this call must be done on an instance of the object
        /// </summary>
        string FileExtension { get; }
        
        /// <summary>
        /// Saves the specified object to file with the specified file extension based on the object declaration
        /// </summary>
        /// <param name="path">path to the object file</param>
        void Save(string path);
        
        /// <summary>
        /// Recalls the object from file with the file extension based on the object declaration
        /// </summary>
        /// <param name="path">path to the object file</param>
        /// <returns></returns>
        object Recall(string path);

        /// <summary>
        /// This event is raised when the cal data completes a recall from file
        /// </summary>
        event EventHandler RecallCompletedEvent;

        /// <summary>
        /// This event is raised when the cal data completes a save to file
        /// </summary>
        event EventHandler SaveCompletedEvent;
    }

    /// <summary>
    /// Saves and recalls by path with an explicit file type, unlike ISaveRecall, where the object
    /// itself fixes its extension.
    /// </summary>
    public interface ISaveRecallHandler
    {
        /// <summary>
        /// Saves the specified object to file with the specified file extension
        /// </summary>
        /// <param name="path">path to the object file</param>
        void Save(string path, ZENDARO.SysServices.SSEnum.FileType fileType);
        
        /// <summary>
        /// Recalls the object from file with the specified file extension
        /// </summary>
        /// <param name="path">path to the object file</param>
        /// <param name="fileType">file type to the object file</param>
        /// <returns></returns>
        object Recall(string path, ZENDARO.SysServices.SSEnum.FileType fileType);

        /// <summary>
        /// This event is raised when the handler completes a recall from file
        /// </summary>
        event EventHandler RecallCompletedEvent;

        /// <summary>
        /// This event is raised when the handler completes a save to file
        /// </summary>
        event EventHandler SaveCompletedEvent;
    }
}
