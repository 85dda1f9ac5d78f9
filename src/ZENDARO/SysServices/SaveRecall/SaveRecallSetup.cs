namespace ZENDARO.SysServices.SaveRecall
{
    using System;
    using System.Linq;
    using System.Xml.Linq;    
    using ZENDARO.Core.View;
    using static ZENDARO.Core.MTEnum;
    using ZENDARO.VnaGui.View;
    using ZENDARO.Configurable;
    using ZENDARO.Common.Extensions;

    /// <summary>
    /// A class for getting the Setup file
    /// </summary>
    public class SaveRecallSetup : AbstractSaveRecall, IAppSettingSaveRecallHandlers
    {

        #region construction

        /// <summary>
        /// The class construction
        /// </summary>
        /// <param name="viewController">view controller for the Setup file</param>
        public SaveRecallSetup(IViewController viewController)
            : base(viewController)
        {
            // A setup file always holds the whole instrument, so single trace mode is turned off
            // from the start.
            SetSingleTraceMode(false);

            // Filled elsewhere with one handler per application type; save and recall index it
            // directly, so a type with no entry throws KeyNotFoundException.
            this.AppSaveRecall = new System.Collections.Generic.Dictionary<CoreGuiEnum.ApplicationEnum, IAppSettingsSaveRecall>();
        }

        /// <summary>
        /// Creates a clone of this object
        /// </summary>
        /// <returns></returns>
        public override ISaveRecall Clone()
        {
            // Only the encryption flag is carried over; the handler dictionary starts empty in the
            // clone.
            return new SaveRecallSetup(ViewController) 
            {
                UseEncryption = this.UseEncryption 
            };
        }

        #endregion

        #region implementation

        /// <summary>
        /// returns file type 
        /// </summary>
        protected override string GetFileTypeString()
        {
            return "Setup";
        }

        /// <summary>
        /// returns file extension string
        /// </summary>
        protected override string GetFileExtension(CoreGuiEnum.ApplicationEnum activeApplication)
        {
            // The extension is the same for every application, so the active application is
            // ignored.
            return SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.Setup];
        }

        /// <summary>
        /// verifies if this extension is valid for this save recall mode
        /// </summary>
        /// <param name="ext">the extention extracted from the file path</param>
        /// <returns>true if valid</returns>
        protected override bool VerifyFileExtension(string ext)
        {
            // The comparison ignores case, so an upper-case extension typed by a user is still
            // accepted.
            return ext.Equals(SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.Setup],
                               StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// creates the settings element for the setup (channels and applications)
        /// </summary>
        /// <returns></returns>
        protected override XElement CreateElementChannelSettings(out CoreGuiEnum.ApplicationEnum activeApplication)
        {
            IChannelCollection channelCollection = ((ISystemView)(object)this.ViewObject).ChannelCollection;

            // Active channel, layout and display count are written before the channel list; recall
            // reads them after the channels are rebuilt.
            XElement channelSettings = new XElement("ChannelSettings", new object[]
                {
                    new XElement("ActiveChannel", channelCollection.ActiveChannel.ChannelNumber.ToString()),
                    new XElement("ChannelLayout", channelCollection.ChannelLayout.ToString()),
                    new XElement("NumberOfDisplayChannels", channelCollection.NumOfDisplayChannels.ToString())
                });


            XElement channels = new XElement("Channels");

            foreach (IChannel channel in channelCollection.Channels)
            {
                // create a channel element and save the channel with its applications
                XElement channelAppType = new XElement("Channel", new XElement("ChannelNumber", channel.ChannelNumber.ToString()));

                XElement apps = new XElement("Applications", new XElement("ActiveApplication", channel.ApplicationCollection.ActiveApplicationType.ToString()));

                // Only the first application in a channel that actually saves a user cal kit keeps
                // the save enabled; later ones are told not to save it, so a channel stores the
                // kit at most once.
                bool isUserCalKitSaved = false;

                foreach (IApplicationView app in channel.ApplicationCollection.Applications)
                {
                    // This flag is set on a shared handler before every call, so a value left over
                    // from a previous channel never carries into this one.
                    AppSaveRecall[app.ApplicationType].EnableUserCalKitSave = !isUserCalKitSaved;

                    XElement app2 = AppSaveRecall[app.ApplicationType].Save(app);

                    // The handler reports afterwards whether it saved the kit; an application
                    // without a user kit leaves the flag false, so the next one may still save it.
                    if (AppSaveRecall[app.ApplicationType].UserCalKitSaved) isUserCalKitSaved = true;

                    apps.Add(app2);
                }

                channelAppType.Add(apps);

                channels.Add(channelAppType);
            }

            channelSettings.Add(channels);
            
            // set up active application
            activeApplication = channelCollection.ActiveChannel.ApplicationCollection.ActiveApplication.ApplicationType;

            return channelSettings;
        }

        /// <summary>
        /// creates the settings element for the system (defines by System class)
        /// </summary>
        /// <returns></returns>
        protected override XElement CreateElementSystemSettings()
        {
            var view = this.ViewObject as ISystemView;

            var systemControl = (view.SystemControl as ISystemControl);

            var setting = systemControl.ToXElement();

            return setting;
        }

        /// <summary>
        /// recalls / configures the view for the channel part
        /// </summary>
        /// <param name="rootElement">the channel xml element to be recalled</param>
        /// <param name="viewController">the view controller </param>
        /// <param name="recalledObj">the system object that needs to be recalled</param>
        protected override object RecallChannelSettings(XElement rootElement, IViewController viewController, object recalledObj, ref SaveRecallMessage message)
        {
            var sysView = recalledObj as ISystemView;

            XElement rootChannelSetting = rootElement.Element("ChannelSettings");

            // A file without ChannelSettings is not a setup file; the view comes back unchanged
            // and the message reports the channel settings.
            if (rootChannelSetting == null)
            {
                message = SaveRecallMessage.ChannelSettings;
                return sysView;
            }

            var channels = rootChannelSetting.Element("Channels");
            if (channels == null)
            {
                message = SaveRecallMessage.ChannelSettings;
                return sysView;
            }

            var channleAppSettings = channels.Elements("Channel");
            foreach (var channleApp in channleAppSettings)
            {
                var chNumber = channleApp.Element("ChannelNumber");
                var appsElem = channleApp.Element("Applications");
                // A malformed channel entry aborts the whole recall with null, after the channels
                // before it have already been rebuilt.
                if (chNumber == null || appsElem == null) return null;

                var activeAppElem = appsElem.Element("ActiveApplication");
                if (activeAppElem == null) return null;

                var apps = appsElem.Elements("Application");

                // The channel number is parsed as a ChannelEnum and used to pick the channel to
                // fill; the applications below are added to it.
                var channel = sysView.ChannelCollection.Channels.Select(chNumber.Value.ToEnum<ChannelEnum>());

                foreach (var appElem in apps)
                {
                    var appTypeElem = appElem.Element("ApplicationType");
                    // An application entry without a type is skipped rather than failing the
                    // channel.
                    if (appTypeElem == null) continue;

                    var appType = appTypeElem.Value.ToEnum<CoreGuiEnum.ApplicationEnum>();
                    // Each application starts from its default view, so settings missing from the
                    // file keep their defaults.
                    var appView = viewController.GetApplicationDefault(appType);

                    // The serial number check is forced to pass for setup recall.
                    AppSaveRecall[appType].IsExtSerialNumberMatch = true;

                    AppSaveRecall[appType].Recall(appElem, appView, false, ref message);

                    // add the application to the channel
                    viewController.AddApplication(channel, appView);
                }

                CoreGuiEnum.ApplicationEnum recalledActiveApp = activeAppElem.Value.ToEnum<CoreGuiEnum.ApplicationEnum>();
                // Set after all applications are added so that the active type names an
                // application already in the channel.
                channel.ApplicationCollection.ActiveApplicationType = recalledActiveApp;
            }

            // active channel
            var activeChannelElement = rootChannelSetting.Element("ActiveChannel");
            if (activeChannelElement != null)
            {
                var ch = activeChannelElement.Value.ToEnum<ChannelEnum>();

                // An active channel number past the last existing channel is ignored and the
                // current active channel stays; for example with 2 channels only values 0 and 1
                // are accepted.
                if ((int)ch < sysView.ChannelCollection.Channels.Count())
                {
                    sysView.ChannelCollection.ActiveChannelNumber = ch;
                }
            }

            // layout
            sysView.ChannelCollection.ChannelLayout = rootChannelSetting.ElementToEnum<CoreGuiEnum.DisplayLayout>("ChannelLayout", sysView.ChannelCollection.ChannelLayout);
            // Layout and display count fall back to the current values when the element is missing
            // or unreadable.
            sysView.ChannelCollection.NumOfDisplayChannels = rootChannelSetting.ElementToInt("NumberOfDisplayChannels", sysView.ChannelCollection.NumOfDisplayChannels);

            return sysView;
        }

        /// <summary>
        /// recalls / configures the view for the system part
        /// </summary>
        /// <param name="rootElement">the system xml element to be recalled</param>
        /// <param name="view">the system view </param>
        protected override object RecallSystemSettings(XElement rootElement, Object view, ref SaveRecallMessage message)
        {
            // The current system control is the base, so only values found in the file are
            // overwritten.
            var tempVSystemControl = this.ViewController.GetSystemControlDefault() as ISystemControl;
            var systemView = view as ISystemView;

            // If SystemControl is missing this is null and the extension returns the base
            // unchanged.
            var systemSettingsEle = rootElement.Element("SystemControl");

            // Assigns the default (current) to the system settings

            systemView.SystemControl = systemSettingsEle.ToISystemControl(tempVSystemControl);

            return systemView;
        }

        /// <summary>
        /// sets the singleTraceMode flag
        /// </summary>
        /// <param name="isSingleTraceMode"></param>
        internal override void SetSingleTraceMode(bool isSingleTraceMode)
        {
            if (isSingleTraceMode)
            {
                // Asking for single trace mode always throws; a setup never saves a single trace.
                throw new Exception("Saving a single trace mode is not supported.");
            }

            base.SetSingleTraceMode(false);
        }

        /// <summary>
        /// returns the preview of this object
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public override object Preview(string path)
        {
            // Setup files have no preview; callers get null.
            return null;
        }

        /// <summary>
        /// for setup files, overwrite the base method since we will never prevent the recall 
        /// when the active app is blocked
        /// </summary>
        protected override bool CheckRecallAllowedForActiveApp(XElement rootElement, 
                                                        IViewController viewController, 
                                                        object recalledObj)
        {
            // we will never prevent the recall 
            return true;
        }

        /// <summary>
        /// gets the recalled view
        /// </summary>
        /// <returns></returns>
        public override object GetRecalledView(IViewController viewController)
        {
            // Recall builds on a blank view, so channels and applications come only from the file.
            return viewController.BlankView;
        }

        #endregion

    }

    #region Extensions
    /// <summary>
    /// an extensions to this class that can be shared with setup app saves
    /// </summary>
    public static class SystemSaveRecallExtension
    {
        /// <summary>
        /// Used for saving Systems Parameters
        /// </summary>
        /// <param name="source">Control class</param>
        /// <returns>xml element</returns>
        public static XElement ToXElement(this ISystemControl source)
        {
            // Element names must match the names read in ToISystemControl; renaming one makes that
            // setting fall back to its current value on recall.
            XElement setting = new XElement("SystemControl",
                                            source.RemoteTimeOut.ToXElement("RemoteTimeout"),
                                            new XElement("Volume", source.Volume.ToString()),
                                            new XElement("AudioOut", source.AudioOutput.ToString()),
                                            new XElement("LCDBrightness", source.LCDBrightness.ToString()),
                                            new XElement("SkinType", source.SkinType.ToString()),
                                            new XElement("ColorScheme", source.ColorScheme.ToString()),
                                            new XElement("LanguageChoice", source.LanguageChoice.ToString()),
                                            new XElement("CaptureArea", source.File.ScreenCaptureSetup.AreaSelection.ToString()),
                                            new XElement("CaptureColor", source.File.ScreenCaptureSetup.ColorMode.ToString()),
                                            new XElement("CaptureLabel", source.File.ScreenCaptureSetup.LabelLocation.ToString()),
                                            new XElement("SortOrder", source.File.SortOrder.ToString()),
                                            new XElement("SortType", source.File.SortType.ToString()),
                                            source.WarningTemperature.ToXElement("WarningTemperatureTag"),
                                            source.ShutDownTemperature.ToXElement("ShutDownTemperature"),
                                            new XElement("EnableCursor", source.HidController.EnableCursor),
                                            new XElement("EnableTouchPanel", source.HidController.EnableTouchPanel),
                                            new XElement("CursorWrapAround", source.HidController.IsCursorWrapAround),
                                            new XElement("OperatingMode", source.SystemOperatingMode.ToString()));
            return setting;
        }

        /// <summary>
        /// Used for recalling Systems Parameters
        /// </summary>
        /// <param name="source">XML element</param>
        /// <param name="obj">System control (additional parameter for structure, auto reassign when found xml match)</param>
        /// <returns>System control class</returns>
        public static ISystemControl ToISystemControl(this XElement source, ISystemControl obj)
        {
            // A file without a system section leaves every system setting as it is.
            if (source == null) return obj;

            obj.RemoteTimeOut = source.ElementToValueStr("RemoteTimeout", obj.RemoteTimeOut);
            obj.Volume = source.ElementToInt("Volume", obj.Volume);
            obj.AudioOutput = source.ElementToEnum<CoreGuiEnum.OnOffStatus>("AudioOut", obj.AudioOutput);
            obj.LCDBrightness = source.ElementToInt("LCDBrightness", obj.LCDBrightness);
            obj.SkinType = source.ElementToEnum<GuiEnum.SkinType>("SkinType", obj.SkinType);
            obj.ColorScheme = source.ElementToEnum<GuiEnum.ColorScheme>("ColorScheme", obj.ColorScheme);
            // With the F4Language option installed the language is always English, whatever the
            // file holds.
            obj.LanguageChoice = SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.F4Language) ? GuiEnum.LanguageChoice.English :
                source.ElementToEnum<GuiEnum.LanguageChoice>("LanguageChoice", obj.LanguageChoice);
            obj.File.ScreenCaptureSetup.AreaSelection = source.ElementToEnum<GuiEnum.AreaSelection>("CaptureArea", obj.File.ScreenCaptureSetup.AreaSelection);
            obj.File.ScreenCaptureSetup.ColorMode = source.ElementToEnum<GuiEnum.ColorMode>("CaptureColor", obj.File.ScreenCaptureSetup.ColorMode);
            obj.File.ScreenCaptureSetup.LabelLocation = source.ElementToEnum<GuiEnum.LabelLocation>("CaptureLabel", obj.File.ScreenCaptureSetup.LabelLocation);
            obj.File.SortOrder = source.ElementToEnum<GuiEnum.SortOrder>("SortOrder", obj.File.SortOrder);
            obj.File.SortType = source.ElementToEnum<GuiEnum.SortType>("SortType", obj.File.SortType);
            obj.WarningTemperature = source.ElementToValueStr("WarningTemperatureTag", obj.WarningTemperature);
            obj.ShutDownTemperature = source.ElementToValueStr("ShutDownTemperature", obj.ShutDownTemperature);
            obj.HidController.EnableCursor = source.ElementToBoolean("EnableCursor", obj.HidController.EnableCursor);
            obj.HidController.EnableTouchPanel = source.ElementToBoolean("EnableTouchPanel", obj.HidController.EnableTouchPanel);
            obj.HidController.IsCursorWrapAround = source.ElementToBoolean("CursorWrapAround", obj.HidController.IsCursorWrapAround);
            obj.SystemOperatingMode = source.ElementToEnum<GuiEnum.OperationMode>("OperatingMode", obj.SystemOperatingMode);

            return obj;
        }
    }
    #endregion
}
