/*
 * Runs the shared save and recall flow for setup files, and leaves the varying parts to subclass
 * hooks: the type string, extension rules, channel and system settings, recall checks and the view
 * that receives recalled data. Save checks the path, strips its extension and builds a header from
 * the current view's system log. It then writes one file holding header, channel and system
 * elements, or in single-trace mode one file per channel element with a ".trN" suffix. Recall
 * reads the file, checks the version string shape and the model number, then calls the hooks in
 * order. Save's path checks throw, but after them both Save and Recall log exceptions and return
 * false or null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.View;
using ApplicationEnum = ZENDARO.Core.View.CoreGuiEnum.ApplicationEnum;

namespace ZENDARO.SysServices.SaveRecall
{
    /// <summary>
    /// Base for setup save and recall. A file holds a Rendalor root element with a header and
    /// settings, plus a "GRAPH major.minor" version string, and is encrypted unless UseEncryption
    /// is cleared.
    /// </summary>
    public abstract class AbstractSaveRecall : ISaveRecall
    {
        #region Private Constants
        private const string RendalorTag = "Rendalor";
        /// <summary>
        /// With the numbers below, every saved file carries "GRAPH 6.0". On recall only this prefix
        /// and a single dot are checked; the numbers are never compared.
        /// </summary>
        private const string FileVersionString = "GRAPH ";

        private const int FileMajorNumber = 6;
        private const int FileMinorNumber = 0;
        #endregion

        #region Private Fields
        /// <summary>
        /// Set through SetSingleTraceMode; when true, Save writes one file per channel element
        /// instead of one combined file.
        /// </summary>
        private bool _singleTraceMode;
        #endregion

        #region Protected Properties
        protected IViewController ViewController;

        /// <summary>
        /// Read fresh from the controller on each access, so Save and Recall see whatever view is
        /// current at that moment.
        /// </summary>
        protected IView ViewObject
        {
            get
            {
                return ViewController.CurrentView;
            }
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Both writing and reading consult this flag, so it selects encrypted or plain content on
        /// both sides; the constructor sets it to true.
        /// </summary>
        internal bool UseEncryption { get; set; }

      
        #endregion

        #region Public Properties

        public Dictionary<CoreGuiEnum.ApplicationEnum, IAppSettingsSaveRecall> AppSaveRecall { get; set; }

        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// A null controller throws at once, because every save and recall path reads the current
        /// view through it.
        /// </summary>
        protected AbstractSaveRecall(IViewController viewController)
        {
            if(viewController == null)
            {
                throw new ArgumentNullException("viewController");
            }
            ViewController = viewController;
            UseEncryption = true;
        }
        #endregion

        #region Public Methods
        public abstract ISaveRecall Clone();

        public virtual bool Save(string path)
        {
            bool result = false;
            // An empty path or one ending in a backslash has no file name and is rejected before
            // any I/O.
            if (path.Length == 0 || path.EndsWith(@"\"))
            {
                throw new ArgumentException("Saving file failed because the file name is empty");
            }            
            // The directory must already exist; Save never creates it. A bare name such as "setup"
            // has an empty directory name and fails here.
            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                throw new ArgumentException("Saving file failed because " + path + " has an invalid path.");
            }
            // Drops the extension so the subclass can add its own: for example C:\Setups\run.1.cfg
            // becomes C:\Setups\run.1, and fileName becomes run.1.
            path = Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path);
            string fileName = Path.GetFileNameWithoutExtension(path);           
            // With no current view or system control, Save returns false without writing anything.
            if (ViewObject == null || ((ISystemView)ViewObject).SystemControl == null)
            {
                return false;
            }
            var systemControl = ((ISystemView)ViewObject).SystemControl as ISystemControl;
            if (systemControl == null || systemControl.SystemLog == null)
            {
                return false;
            }
            try
            {
                var headerObject = new SaveRecallHeader(systemControl.SystemLog, systemControl.GPSView);
                // The base version returns null; the data is only passed to the encrypted writer.
                byte[] legacyData = CreateLegacyData(path);
                

                // Each channel element becomes its own file without system settings. With path
                // C:\S\run and two elements, the files are C:\S\run.tr1 and C:\S\run.tr2 plus the
                // extension, and their headers are named run.tr1 and run.tr2. Result holds the
                // last file's outcome, and stays false when the list is empty.
                if (GetSingleTraceMode())
                {
                    // dumb receives the application reported by the subclass and selects the
                    // extension for every trace file.
                    ApplicationEnum dumb;
                    List<XElement> channelElementList = CreateSingleTraceElementChannelSettings(out dumb);
                    if (channelElementList.Count > 0)
                    {
                        int traceCount = 1;
                        foreach (XElement channelElement in channelElementList)
                        {
                            string traceStr = "tr" + traceCount;                            
                            string headerFileName = fileName + "." + traceStr;
                            string newPath = path + "." + traceStr + GetFileExtension(dumb);
                            XElement headerElement = headerObject.CreateElementHeader(headerFileName, GetFileTypeString());
                            var rootElement = new XElement(RendalorTag, headerElement, channelElement);
                            result = SaveFile(newPath, rootElement, legacyData, dumb);
                            ++traceCount;                            
                        }
                    }
                }
                else
                {
                    // In normal mode one file holds the header, the channel settings and the
                    // system settings, and the active application picks its extension.
                    XElement headerElement = headerObject.CreateElementHeader(fileName, GetFileTypeString());
                    ApplicationEnum activeApplication;
                    XElement channelElement = CreateElementChannelSettings(out activeApplication);
                    XElement systemElement = CreateElementSystemSettings();
                    var rootElement = new XElement(RendalorTag, headerElement, channelElement, systemElement);
                    string newPath = path + GetFileExtension(activeApplication);
                    result = SaveFile(newPath, rootElement, legacyData, activeApplication);
                }
            }
            catch(Exception e)
            {
                MessageCenter.Instance.LogDebugMessage(SourceEnum.SysService, e);
                result = false;
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return result;
        }

        /// <summary>
        /// Checks run in order: the file exists, the path contains a dot, the subclass accepts the
        /// extension. A dot only in a folder name passes the second check, and the empty extension
        /// is then left to VerifyFileExtension.
        /// </summary>
        protected XElement RecallXElementFromFile(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                throw new ArgumentException("Recalling file failed because " + path + " doesn't exist.");
            }
            if (!path.Contains('.'))
            {
                throw new ArgumentException("Recalling file failed because " + path + " doesn't have a file extension.");
            }
            string extension = Path.GetExtension(path);
            if (!VerifyFileExtension(extension))
            {
                throw new InvalidOperationException("Can't recall the requested file which has the extension of " + extension);
            }
            XElement element;
            string versionSting;
           

            // The same UseEncryption flag used when saving decides between a plain read and a
            // decrypting read; both return the stored version string.
            if (!UseEncryption)
            {
                element = EncryptDecryptUtility.GetContent(path, out versionSting);
            }
            else
            {
                
                element = EncryptDecryptUtility.GetDecryptedContent(path, out versionSting);

            }
           

            // The prefix may appear anywhere in the string, since Contains is used rather than a
            // start-of-string test.
            if (!versionSting.Contains(FileVersionString))
            {
                throw new InvalidDataException("The requested file has an invalid version string.");
            }
            // extract major.minor versions
            string versionDotNumber = versionSting.Remove(0, FileVersionString.Length);
            var dotArray = versionDotNumber.Split('.'); // must have a character '.'                                                                  
            // "GRAPH 6.0" leaves "6.0", which splits into two parts and passes; "GRAPH 6" or
            // "GRAPH 6.0.1" throws InvalidDataException.
            if (dotArray.Length != 2)
            {
                throw new InvalidDataException("The requested file has an invalid version string.");
            }
            return element;
        }

        /// <summary>
        /// Steps run in order: read and decrypt, check the model, check whether the active
        /// application allows the recall, restore channel settings, then system settings, then the
        /// header data. Any exception gives UnknownFailure and null.
        /// </summary>
        public virtual object Recall(string path, out SaveRecallMessage message)
        {
            try
            {
                // The message stays None on a full success unless a hook or the header step
                // changes it.
                message = SaveRecallMessage.None;
                XElement rootElement = RecallXElementFromFile(path);
                if (rootElement == null)
                {
                    message = SaveRecallMessage.UnknownFailure;
                    return null;
                }
                // A model mismatch is logged and reported before any settings are applied to the
                // view.
                if (!ValidateModelNumber(rootElement))
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.FileNotRecalled, MessageEnum.ModelMismatch);
                    message = SaveRecallMessage.ModelMismatch;
                    return null;
                }
                // The subclass supplies the target object; each later hook receives it and returns
                // the object to keep using.
                object recalledObj = GetRecalledView(ViewController);
                if (!CheckRecallAllowedForActiveApp(rootElement, ViewController, recalledObj))
                {
                    message = SaveRecallMessage.ActiveAppValidation;
                    return null;
                }
                recalledObj = RecallChannelSettings(rootElement, ViewController, recalledObj, ref message);

                // A null result from the channel hook ends the recall, with message left as that
                // hook set it.
                if (recalledObj == null)
                {
                    return null;
                }
                recalledObj = RecallSystemSettings(rootElement, recalledObj, ref message);

                // If the recalled object is not an ISystemView, this cast throws and the outer
                // catch reports UnknownFailure.
                var systemControl = ((ISystemView)recalledObj).SystemControl as ISystemControl;
                if (systemControl != null)
                {
                    ISystemLog systemLog = systemControl.SystemLog;
                    var headerObject = new SaveRecallHeader();

                    // A header that cannot be read still lets the recall succeed, but message is
                    // set to Header.
                    if (!headerObject.GetDataFromElementHeader(rootElement))
                    {
                        message = SaveRecallMessage.Header;
                    }

                    systemLog.ModelNumberProperty = headerObject.ModelNumber;
                    systemLog.BSPVersionProperty = headerObject.BSPVersion;
                    // Convert.ToInt32 throws on a serial number that is not numeric; the outer
                    // catch then turns the whole recall into UnknownFailure.
                    systemLog.ExternalSerialNumberProperty = Convert.ToInt32(headerObject.ExternalSerialNumber);
                    systemLog.ModelNumberProperty = headerObject.ModelNumber;
                    systemLog.OptionsInstalledProperty = headerObject.OptionsInstalled;
                    systemLog.PackageInfoProperty = headerObject.PackageInfo;
                }
                return recalledObj;
            }
            catch (Exception e)
            {
                MessageCenter.Instance.LogDebugMessage(SourceEnum.SysService, e);
                message = SaveRecallMessage.UnknownFailure;
                return null;
            }
        }

        public bool TryRecall(string path)
        {
           
            return true;
        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// The type string is written into each header, and the extension is picked from the active
        /// application on save and checked on recall.
        /// </summary>
        protected abstract string GetFileTypeString();
        protected abstract string GetFileExtension(ApplicationEnum activeApplication);
        protected abstract bool VerifyFileExtension(string ext);

        protected abstract XElement CreateElementChannelSettings(out ApplicationEnum activeApplication);
        protected abstract XElement CreateElementSystemSettings();

        /// <summary>
        /// Recall calls the three checks and hooks in this order: active-app check, channel
        /// settings, system settings; the channel hook may return null to stop.
        /// </summary>
        protected abstract object RecallChannelSettings(XElement rootElement, IViewController viewController, object recalledObj, ref SaveRecallMessage message);
        protected abstract object RecallSystemSettings(XElement rootElement, object recalledObj, ref SaveRecallMessage message);
        protected abstract bool CheckRecallAllowedForActiveApp(XElement rootElement, IViewController viewController, object recalledObj);
        public abstract object Preview(String path);
        public abstract object GetRecalledView(IViewController viewController);
     
        #endregion

        #region Channel - Single Trace Handler Methods
        /// <summary>
        /// The base returns an empty list, so in single-trace mode a subclass that does not
        /// override this writes no file and Save returns false.
        /// </summary>
        protected virtual List<XElement> CreateSingleTraceElementChannelSettings(out ApplicationEnum activeApplication)
        {
            activeApplication = ApplicationEnum.Spectrum; // make legacy firmware happy
            return new List<XElement>();
        }
        
        protected virtual byte[] CreateLegacyData(string fileName)
        {
            return null;
        }

        internal virtual void SetSingleTraceMode(bool isSingleTraceMode)
        {
            _singleTraceMode = isSingleTraceMode;
        }

        internal bool GetSingleTraceMode()
        {
            return _singleTraceMode;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds "GRAPH 6.0" from the constants; legacyData reaches only the encrypted writer.
        /// </summary>
        private bool SaveFile(string fullFileName, XElement element, byte[] legacyData, ApplicationEnum activeApplication)
        {
            string versionString = FileVersionString + FileMajorNumber + "." + FileMinorNumber;
            
            if (!UseEncryption)
            {
                return EncryptDecryptUtility.WriteContent(fullFileName, element, versionString);
            }
            return EncryptDecryptUtility.WriteEncryptedContent(fullFileName, element, versionString, legacyData);
        }

        /// <summary>
        /// Without a current view or system control the model check passes, so the recall goes
        /// ahead unchecked. The header parse result is ignored here; only the parsed model number
        /// is tested for compatibility with the instrument's.
        /// </summary>
        private bool ValidateModelNumber(XElement rootElement)
        {
            ISystemView systemObj = ViewController.CurrentView;
            if (systemObj == null)
            {
                return true;
            }
            var systemControl = (ISystemControl)systemObj.SystemControl;
            if (systemControl == null)
            {
                return true;
            }
            var headerObject = new SaveRecallHeader();

            headerObject.GetDataFromElementHeader(rootElement);

            return headerObject.ModelNumber.CompatibleTo(systemControl.SystemLog.ModelNumberProperty);
        }
        #endregion
    }
}
