using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using ZENDARO.Core.Interfaces.SysServices;
using ZENDARO.Core.Interfaces.SysServices.SaveRecall;
using ZENDARO.Core.View;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.SysServices.SaveRecall
{
    /// <summary>
    ///  Handles the Save Recall feature.
    /// </summary>
    public class SaveRecallHandler : ISaveRecallHandler
    {
        /// <summary>
        /// The dictionary passed in is kept as is, not copied, so later registrations change the
        /// caller's dictionary too; a null dictionary makes the Set methods do nothing.
        /// </summary>
        public SaveRecallHandler(Dictionary<SSEnum.FileType, ISaveRecall> handler)
        {
            Handlers = handler;
        }

        public Dictionary<SSEnum.FileType, ISaveRecall> Handlers { get; private set; }

        /// <summary>
        /// Sets the file handler.
        /// </summary>
        /// <param name="fileType">Type of the file.</param>
        /// <param name="handler">The handler.</param>
        internal void SetSaveRecallHandler(FileType fileType, ISaveRecall handler)
        {
            // With no dictionary there is nothing to register into, so the call is ignored instead
            // of throwing.
            if (Handlers == null)
            {
                return;
            }

            // Registering a file type a second time replaces the earlier handler rather than
            // failing on a duplicate key.
            if (!Handlers.ContainsKey(fileType))
            {
                Handlers.Add(fileType, handler);
            }
            else
            {
                Handlers[fileType] = handler;
            }
        }

        /// <summary>
        /// Sets the app save recall handlers.
        /// </summary>
        /// <param name="fileType">Type of the file.</param>
        /// <param name="appHandlers">The app handlers.</param>
        internal void SetAppHandlers(FileType fileType, Dictionary<CoreGuiEnum.ApplicationEnum, IAppSaveRecall> appHandlers)
        {
            // App handlers attach to an existing file handler, so the file type must be registered
            // first; otherwise the whole call is ignored.
            if (Handlers == null || !Handlers.ContainsKey(fileType))
            {
                return;
            }

            // Each app handler is tried as settings, then S2P, then text; the first kind whose
            // interfaces match both the file handler and the app handler takes it, and a handler
            // matching none is dropped.
            foreach (var recall in appHandlers)
            {
                if (SetAppSettingsHandler(fileType, recall.Key, recall.Value))
                {
                    
                }
                else if (SetAppS2PHandler(fileType, recall.Key, recall.Value))
                {
                    
                }
                else
                {
                    SetAppTextHandler(fileType, recall.Key, recall.Value);    
                }
            }
        }

        /// <summary>
        /// Sets the application settings handler.
        ///  Settings need to be handled differently as they are a custom object.
        /// </summary>
        /// <param name="fileType">Type of the file.</param>
        /// <param name="app">The app.</param>
        /// <param name="appHandler">The app handler.</param>
        private bool SetAppSettingsHandler(FileType fileType, CoreGuiEnum.ApplicationEnum app, IAppSaveRecall appHandler)
        {
            // Both casts must succeed: the file handler must accept settings recalls and the app
            // handler must provide one.
            var handler = Handlers[fileType] as IAppSettingSaveRecallHandlers;
            var saveRecall = appHandler as IAppSettingsSaveRecall;
            if (handler != null && saveRecall != null)
            {
                // The first handler registered for an app wins; later ones for the same app are
                // ignored, but true is still returned so no other kind is tried.
                if (!handler.AppSaveRecall.ContainsKey(app))
                {
                    handler.AppSaveRecall.Add(app, saveRecall);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rule as the settings case, for S2P file handlers and app handlers.
        /// </summary>
        private bool SetAppS2PHandler(FileType fileType, CoreGuiEnum.ApplicationEnum app, IAppSaveRecall appHandler)
        {
            var handler = Handlers[fileType] as IAppS2PSaveRecallHandler;
            var saveRecall = appHandler as IAppS2PSaveRecall;
            if (handler != null && saveRecall != null)
            {
                if (!handler.AppSaveRecall.ContainsKey(app))
                {
                    handler.AppSaveRecall.Add(app, saveRecall);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Last fallback; its result is not used, so an app handler that matches no kind is
        /// silently skipped.
        /// </summary>
        private bool SetAppTextHandler(FileType fileType, CoreGuiEnum.ApplicationEnum app, IAppSaveRecall appHandler)
        {
            var handler = Handlers[fileType] as IAppTextSaveRecallHandler;
            var saveRecall = appHandler as IAppTextSaveRecall;
            if (handler != null && saveRecall != null)
            {
                if (!handler.AppSaveRecall.ContainsKey(app))
                {
                    handler.AppSaveRecall.Add(app, saveRecall);
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Determines whether this instance can recall the specified object from a file.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="fileType">Type of the file.</param>
        public bool TryRecall(string path, FileType fileType)
        {
            // An unregistered file type is a caller error and throws rather than returning false.
            if (Handlers.ContainsKey(fileType))
            {
                var handler = Handlers[fileType];
                return handler.TryRecall(path);
            }
            throw new ArgumentException("file type not handled");
        }

        /// <summary>
        /// Recalls the specified object from a file.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="fileType">Type of the file.</param>
        /// <param name="message">Contains exception message in case of an exception</param>
        public object Recall(string path, FileType fileType, out SaveRecallMessage message)
        {
            if (Handlers.ContainsKey(fileType))
            {
                var handler = Handlers[fileType];
                return handler.Recall(path, out message);
            }
            throw new ArgumentException("file type not handled");
        }

        /// <summary>
        /// Saves the specified object to a file.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="fileType">Type of the file.</param>
        public bool Save(string path, FileType fileType)
        {
            if (!Handlers.ContainsKey(fileType))
            {
                throw new ArgumentException("file type not handled");
            }
            var handler = Handlers[fileType];
            return handler.Save(path);
        }

        /// <summary>
        /// Only measurement setups and screen captures can be previewed; any other type throws even
        /// if it has a handler.
        /// </summary>
        public object Preview(string path, FileType fileType, ImageFormat imageType)
        {
            if (Handlers.ContainsKey(fileType))
            {
                if (fileType == FileType.Measurement || fileType == FileType.Image)
                {
                    var handler = Handlers[fileType];
                    // The image format is set only on image handlers; it is stored on the handler,
                    // so it also applies to later previews until set again.
                    var image = handler as SaveRecallImage;
                    if (image != null) image.ImageType = imageType;
                    return handler.Preview(path);
                }                
            }
            throw new ArgumentException("file type not handled");
        }

        public IImageFile ImageSetup { get; set; }
        public IImageFile MeasurementSetup { get; set; }        
        public IS2PFile S2PSetup { get; set; }
        public ITextFile TextSetup { get; set; }
    }
}
