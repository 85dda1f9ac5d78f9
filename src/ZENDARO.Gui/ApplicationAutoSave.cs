/*
 * Builds numbered auto-save file names and saves through the shared file view. A name is made from
 * the prefix, an optional date, the StartNumber counter and the extension. Save copies Filename,
 * DirectoryPath and FileType into the view, then hooks the view's completion and failure events.
 * Whichever event fires unhooks both handlers, and only completion advances the counter so the
 * next name differs. Subclasses supply Filename, StartNumber and HandleAutoSave.
 */
using System;
using ZENDARO.Builder;
using ZENDARO.Gui.Common;
using ZENDARO.VnaGui.View;
using FileType = ZENDARO.SysServices.SSEnum.FileType;

namespace ZENDARO.Gui
{
    public abstract class ApplicationAutoSave : IAutoSaveSettings
    {
        public abstract string Filename { get; }
        public abstract int StartNumber { get; set; }
        abstract internal void HandleAutoSave();
        
        public bool IsAutoSave { get; set; }

        #region Properties

        public string DirectoryPath { get; set; }

        public string FilenamePrefix { get; set; }

        public string FilenameExtension { get; set; }

        public bool IncludeDate { get; set; }

        public FileType FileType { get; set; }

        public IDialogsManager DialogMngr { get; set; }

        #endregion Properties

        #region Methods


        /// <summary>
        /// Get the auto generated Filename.
        /// </summary>
        /// <returns>Return the Auto generated Filename.</returns>
        internal string GetAutoFileName()
        {
            string fname;
            if (IncludeDate)
            {
                // The date is written as ddMMyyyy, so it is always eight digits, and StartNumber
                // is zero-padded to at least four digits. For example, prefix "Run", StartNumber 7
                // and extension ".xlsx" give "Run_<date>_0007.xlsx".
                fname = string.Format("{0}_{1}_{2:D4}{3}", FilenamePrefix,
                                      DateTime.Today.ToString("ddMMyyyy"), StartNumber, FilenameExtension);
            }
            else
            {
                // Without the date, the same inputs give "Run_0007.xlsx"; a counter of 12345 keeps
                // all five digits.
                fname = string.Format("{0}_{1:D4}{2}", FilenamePrefix, StartNumber, FilenameExtension);
            }
            return fname;
        }

        internal IFile FileView
        {
            get
            {
                return ServiceFactory.GetInstance().GetView().File;
            }
        }

        internal void Save()
        {
            // If either value is null the call returns quietly: nothing is written to the view and
            // no event is hooked.
            if (Filename != null && DirectoryPath != null)
            {
                FileView.FileName = Filename;
                // A backslash is appended here, so DirectoryPath is expected without a trailing
                // separator; "C:\\Data" becomes "C:\\Data\\".
                FileView.DirectoryPath = DirectoryPath + "\\";
                FileView.FileType = FileType;
                // Both handlers are added on every Save call, and both are removed by whichever
                // event fires first.
                FileView.SaveCompletedEvent += FileViewSaveCompletedEvent;
                FileView.SaveFailedEvent +=FileViewSaveFailedEvent;
                FileView.Save();
            }
        }

        private void FileViewSaveFailedEvent(object sender, EventArgs e)
        {
            FileView.SaveCompletedEvent -= FileViewSaveCompletedEvent;
            FileView.SaveFailedEvent -= FileViewSaveFailedEvent;

        }

        private void FileViewSaveCompletedEvent(object sender, EventArgs e)
        {
            FileView.SaveCompletedEvent -= FileViewSaveCompletedEvent;
            FileView.SaveFailedEvent -= FileViewSaveFailedEvent;
            // The counter moves only after a successful save, so a failed save leaves the same
            // number for the next attempt.
            StartNumber++;
        }

        #endregion Methods
    }
}
