namespace ZENDARO.SysServices.SaveRecall
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using ZENDARO.Common;
    using ZENDARO.Common.Extensions;
    using static ZENDARO.Core.MTEnum;
    using ZENDARO.Core.View;
    using static ZENDARO.Core.View.CoreGuiEnum;
    using ZENDARO.SysServices;
    using ZENDARO.VnaGui.View;
    using static ZENDARO.VnaGui.View.GuiEnum;
    using ApplicationEnum = ZENDARO.Core.View.CoreGuiEnum.ApplicationEnum;

    /// <summary>
    /// Used to save/recall the Analyzer Setup associated with the instrument firmware revision.
    /// </summary>
    internal class SaveRecallActiveSetup : AbstractSaveRecall, IAppSettingSaveRecallHandlers
    {
        #region Constructors and Destructor

        public SaveRecallActiveSetup(IViewController viewController)
            : base(viewController)
        {
            SetSingleTraceMode(false);
            // Starts empty; every application type that is saved or recalled must be registered
            // here first, otherwise the dictionary lookups throw KeyNotFoundException.
            AppSaveRecall = new Dictionary<ApplicationEnum, IAppSettingsSaveRecall>();
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Clone the current SaveRecall object.
        /// </summary>
        /// <returns> </returns>
        public override ISaveRecall Clone()
        {
            // Both the clone and this object write and read a header, so UseEncryption is carried
            // over to keep the clone's file handling the same.
            return new SaveRecallActiveSetup(ViewController) { UseEncryption = UseEncryption };
        }

        public override object Preview(string path)
        {
            return null; // there is no viewer per se for a calibration
        }
        #endregion

        /// <summary>
        /// Gets the file type string (no spaces) which will be used to construct the default filename.
        /// </summary>
        /// <returns>Returns the file type string (no spaces) which will be used to construct the default filename.</returns>
        protected override string GetFileTypeString()
        {
            return "Setup";
        }

        /// <summary>
        /// Verifies the file extension string.
        /// </summary>
        /// <param name="ext">The ext.</param>
        /// <returns></returns>
        protected override bool VerifyFileExtension(string ext)
        {
            // Matched case-insensitively so files named with upper-case extensions are still
            // accepted.
            return ext.Equals(SSConstants.FileExtensionStrings[1], StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the application extension string.
        /// </summary>
        /// <param name="activeApplication"></param>
        /// <returns> </returns>
        protected override string GetFileExtension(ApplicationEnum activeApplication)
        {
            return SSConstants.FileExtensionStrings[1];
        }

        /// <summary>
        /// Create a root channel settings element.
        /// </summary>
        /// <param name="activeAppType"></param>
        /// <returns> Each view (system and application) is responsible for returning an XElement containing
        /// an element for each piece of data that contributes to the view's representation
        /// e.g. element name, element value, etc. </returns>
        protected override XElement CreateElementChannelSettings(out ApplicationEnum activeAppType)
        {
            var systemView = ViewObject as ISystemView;
            IChannelCollection channelCollection = systemView.ChannelCollection;
            var rootElement = new XElement(
                "ChannelSettings",
                new XElement("ActiveChannel", channelCollection.ActiveChannel.ChannelNumber.ToString()),
                new XElement("ChannelLayout", channelCollection.ChannelLayout.ToString()),
                new XElement("NumberOfDisplayChannels", channelCollection.NumOfDisplayChannels.ToString()));
            var channelsElement = new XElement("Channels");

            // Write only the active channels 
            IChannel tmpChannel = channelCollection.ActiveChannel;
            IApplicationView tmpApp = tmpChannel.ApplicationCollection.ActiveApplication;
            var channelElement = new XElement("Channel", new XElement("ChannelNumber", tmpChannel.ChannelNumber.ToString()));
            var appsElement = new XElement("Applications", new XElement("ActiveApplication", tmpApp.ApplicationType.ToString()));
            // The registered handler for the active application type writes that application's
            // settings.
            XElement appElement = AppSaveRecall[tmpApp.ApplicationType].Save(tmpApp);
            appsElement.Add(appElement);

            channelElement.Add(appsElement);
            channelsElement.Add(channelElement);
            rootElement.Add(channelsElement);
            activeAppType = channelCollection.ActiveChannel.ApplicationCollection.ActiveApplication.ApplicationType;
            return rootElement;
        }

        /// <summary>
        /// Create a root system settings element.
        /// </summary>
        /// <returns>
        /// Each view (system and application) is responsible for returning an XElement containing
        /// an element for each piece of data that contributes to the view's representation
        /// e.g. element name, element value, etc.
        /// </returns>
        protected override XElement CreateElementSystemSettings()
        {
            var systemView = ViewObject as ISystemView;
            var systemControl = systemView.SystemControl as ISystemControl;
            return systemControl.ToXElement();
        }

        /// <summary>
        /// Recall the channel settings.
        /// </summary>
        /// <param name="rootElement">The XML root element from which to recall.</param>
        /// <param name="viewController"> </param>
        /// <param name="recalledObj"></param>
        /// <param name="message">The returned result of recalling.</param>
        /// <returns>Returns the view with the recalled information.</returns>
        protected override object RecallChannelSettings(XElement rootElement, IViewController viewController, object recalledObj, ref SaveRecallMessage message)
        {
            var recalledSystemView = recalledObj as ISystemView;
            var recalledSystemControl = recalledSystemView.SystemControl as ISystemControl;
            XElement channelElements = rootElement.Element("ChannelSettings");
            if (channelElements == null)
            {
                message = SaveRecallMessage.ChannelSettings;
                return null;
            }

            XElement channelsElement = channelElements.Element("Channels");
            if (channelsElement == null)
            {
                message = SaveRecallMessage.ChannelSettings;
                return null;
            }

            // There will only be one channel element as there is only one active app saved
            XElement channelElement = channelsElement.Element("Channel");
            if (channelElement == null)
            {
                message = SaveRecallMessage.ChannelSettings;
                return null;
            }

            XElement channelNumber = channelElement.Element("ChannelNumber");
            XElement applicationsElement = channelElement.Element("Applications");
            if (channelNumber == null || applicationsElement == null)
            {
                message = SaveRecallMessage.ChannelSettings;
                return null;
            }

            XElement appsElement = applicationsElement.Element("Application");
            if (appsElement == null)
            {
                message = SaveRecallMessage.ApplicationSettings;
                return null;
            }

            XElement activeAppType = applicationsElement.Element("ActiveApplication");
            if (activeAppType == null)
            {
                message = SaveRecallMessage.ApplicationSettings;
                return null;
            }

            // Parsed from the same text as the active channel below; this is the channel the
            // recalled application is attached to.
            var chanNum = channelNumber.Value.ToEnum<ChannelEnum>();
            IChannel channelView = recalledSystemView.ChannelCollection.Channels.Select(chanNum);

            XElement appTypeElement = appsElement.Element("ApplicationType");
            if (appTypeElement == null)
            {
                message = SaveRecallMessage.ApplicationSettings;
                return null;
            }

            object appView;
            ApplicationEnum appType = appTypeElement.Value.ToEnum<ApplicationEnum>();
            // An application already present on the channel is reused in place; otherwise a
            // default instance is recalled into and added.
            if (recalledSystemView.ChannelCollection.Channels.Select((int)chanNum).ApplicationCollection.Applications.Any(a => a.ApplicationType == appType))
            {
                appView = recalledSystemView.ChannelCollection.Channels.Select((int)chanNum).ApplicationCollection.Applications.Single(a => a.ApplicationType == appType);
            }
            else
            {
                appView = viewController.GetApplicationDefault(appType);
            }

            // Read from the running unit rather than the recalled view, so the match reflects the
            // hardware doing the recall.
            int tmpExtSerNum = ((ISystemControl)viewController.CurrentView.SystemControl).SystemLog.ExternalSerialNumberProperty;
            var extSerNum = new SaveRecallHeader();
            // The return value is ignored: without a header the external serial number stays empty
            // and the match below is false.
            extSerNum.GetDataFromElementHeader(rootElement);

            // Recall must be aware of the serial number difference at this point 
            AppSaveRecall[appType].IsExtSerialNumberMatch = string.CompareOrdinal(tmpExtSerNum.ToString(), extSerNum.ExternalSerialNumber) == 0;
            // Confirmation is requested only when the system is not in offline mode.
            bool confirmation = recalledSystemControl.SystemOperatingMode != OperationMode.OfflineMode;
            AppSaveRecall[appType].Recall(appsElement, appView, confirmation, ref message);

            // this should be the last step of recalling the application. At the end of each app recall routine,
            // the return value 'appView' points to the recalled app's View Object.
            viewController.AddApplication(channelView, appView as IApplicationView);

            // Restore the active application
            var activeApp = activeAppType.Value.ToEnum<ApplicationEnum>();       
            // Set after AddApplication so that the active application exists on the channel when
            // it is selected.
            channelView.ApplicationCollection.ActiveApplicationType = activeApp;
          
            // Set the active channel
            XElement activeChannel = channelElements.Element("ActiveChannel");

            if (activeChannel != null)
            {
                var chanIdx = activeChannel.Value.ToEnum<ChannelEnum>();

                // Out-of-range channel numbers are ignored, keeping the current active channel.
                if ((int)chanIdx < recalledSystemView.ChannelCollection.Channels.Count())
                {
                    recalledSystemView.ChannelCollection.ActiveChannelNumber = chanIdx;    
                }                
            }

            // recall Channel Layout
            recalledSystemView.ChannelCollection.ChannelLayout = channelElements.ElementToEnum("ChannelLayout", recalledSystemView.ChannelCollection.ChannelLayout);

            // recall Number of Display Channels
            recalledSystemView.ChannelCollection.NumOfDisplayChannels = channelElements.ElementToInt("NumberOfDisplayChannels", recalledSystemView.ChannelCollection.NumOfDisplayChannels);

            return recalledSystemView;
        }

        /// <summary>
        /// Recall root system settings (and all of their children).
        /// </summary>
        /// <param name="rootElement">The XML root element from which to recall.</param>
        /// <param name="view"> </param>
        /// <param name="message">The returned result of recalling.</param>
        /// <returns>Returns the message.</returns>
        protected override object RecallSystemSettings(XElement rootElement, object view, ref SaveRecallMessage message)
        {
            var systemView = view as ISystemView;
            var systemControl = (ISystemControl)systemView.SystemControl; // this was the system settings at the start of recall operation
            XElement sysControlElement = rootElement.Element("SystemControl");
            // The settings in place at the start of recall are passed in alongside the saved
            // element.
            systemView.SystemControl = sysControlElement.ToISystemControl(systemControl);
            return systemView;
        }

        /// <summary>
        /// this method must be called before full-succeed is reported
        /// it updates ViewController.CurrentView
        /// </summary>
        /// <param name="viewController"></param>
        /// <returns></returns>
        public override object GetRecalledView(IViewController viewController)
        {
            if(viewController == null)
            {
                throw new ArgumentNullException("viewController");
            }
            var cloneableView = viewController.CurrentView as ICloneable;
            // Cloned so the caller receives a copy independent of the live CurrentView.
            return cloneableView.Clone(); // gets the view object of current app, which has just gone thru Recall successfully
        }

        internal override void SetSingleTraceMode(bool isSingleTraceMode)
        {
            if(isSingleTraceMode)
            {
                // This handler only saves full setups; the constructor calls this with false.
                throw new Exception("Saving a single trace mode is not supported.");
            }
            base.SetSingleTraceMode(false);
        }

        
        /// <summary>
        /// Follows the same path and checks as RecallChannelSettings but only reads; null means the
        /// file lacks a required element, and chanNum then stays Ch1.
        /// </summary>
        protected XElement GetActiveApplicationElement(XElement rootElement, out ChannelEnum chanNum)
        {
            chanNum = ChannelEnum.Ch1;

            XElement channelElements = rootElement.Element("ChannelSettings");

            if (channelElements == null)
            {                 
                return null;
            }

            XElement channelsElement = channelElements.Element("Channels");

            if (channelsElement == null)
            {                 
                return null;
            }

            // There will only be one channel element as there is only one active app saved
            XElement channelElement = channelsElement.Element("Channel");

            if (channelElement == null)
            {                 
                return null;
            }

            XElement channelNumber = channelElement.Element("ChannelNumber");
            XElement applicationsElement = channelElement.Element("Applications");

            if (channelNumber == null || applicationsElement == null)
            {                 
                return null;
            }

            XElement appsElement = applicationsElement.Element("Application");

            if (appsElement == null)
            {                 
                return null;
            }

            XElement activeAppType = applicationsElement.Element("ActiveApplication");

            if (activeAppType == null)
            {                 
                return null;
            }

            chanNum = channelNumber.Value.ToEnum<ChannelEnum>();                                              
        
            return appsElement;
        }

        protected object GetAppliationViewObject(IViewController viewController, ChannelEnum chanNum, ApplicationEnum appType, object recalledObj)
        {
            var recalledSystemView = recalledObj as ISystemView;
            var channelView = recalledSystemView.ChannelCollection.Channels.Select(chanNum);

            object appView;
                        
            if (channelView.ApplicationCollection.Applications.Any(a => a.ApplicationType == appType))
            {
                appView = channelView.ApplicationCollection.Applications.Single(a => a.ApplicationType == appType);
            }
            else
            {
                appView = viewController.GetApplicationDefault(appType);
            }


            return appView;
        }

        /// <summary>
        /// Lets the active application's handler reject a file before any settings are applied; any
        /// missing element also refuses the recall.
        /// </summary>
        protected override bool CheckRecallAllowedForActiveApp(XElement rootElement, IViewController viewController, object recalledObj)
        {         
            ChannelEnum chanNum;
            XElement appsElement = GetActiveApplicationElement(rootElement, out chanNum);

            if (appsElement != null)
            {
                XElement appTypeElement = appsElement.Element("ApplicationType");

                if (appTypeElement != null)
                {
                    ApplicationEnum appType = appTypeElement.Value.ToEnum<ApplicationEnum>();
                    // Uses the same lookup as RecallChannelSettings so the check sees the same
                    // view the recall would write to.
                    object appView = GetAppliationViewObject(ViewController, chanNum, appType, recalledObj);

                    if (!AppSaveRecall[appType].RecallAllowed(appsElement, appView))
                    {
                        return false;
                    }

                }
                else // no application type found
                {
                    return false;
                }
            }
            else // no active application element
            {
                return false;
            }


            return true;
        }

    

    }
}
