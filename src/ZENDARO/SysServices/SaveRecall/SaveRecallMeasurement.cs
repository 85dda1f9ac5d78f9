/*
 * Saves and recalls measurement setup files for the application that is active on the active
 * channel. Each application's own settings are handed to a handler looked up in AppSaveRecall by
 * application type. Saving writes a ChannelSettings element that always names Ch1 and one display
 * channel, and a SystemControl element that holds a base64 PNG from ImageSetup and the sensor ID.
 * Recall walks the same element path, takes the target application view from the recalled system
 * view or gets a default one, lets the handler fill it, and then adds it to the channel and makes
 * it active. Preview decodes only the embedded image.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Xml.Linq;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.ImageHelper;
using ZENDARO.Core.Interfaces.SysServices.SaveRecall;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.View;

#endregion

namespace ZENDARO.SysServices.SaveRecall
{
    public class SaveRecallMeasurement : AbstractSaveRecall, IAppSettingSaveRecallHandlers
    {
        /// <summary>
        /// AppSaveRecall starts empty, so a handler must be added for each application type before
        /// it can be saved or recalled. ImageSetup defaults to PNG with no caption and normal
        /// colours.
        /// </summary>
        public SaveRecallMeasurement(IViewController viewController) : base(viewController)
        {
            AppSaveRecall = new Dictionary<CoreGuiEnum.ApplicationEnum, IAppSettingsSaveRecall>();
            ImageSetup = new SaveRecallImage
            {
                ColorScheme = ImageColorSchemeEnum.Normal,
                ImageType = ImageFormat.Png,
                ImageNoteType = ImageNoteTypeEnum.None,
            };
        }

        public override ISaveRecall Clone()
        {
            // The copy has the same view controller and encryption flag, but its constructor gives
            // it a new empty AppSaveRecall and a new ImageSetup, so no handlers carry over.
            return new SaveRecallMeasurement(ViewController) { UseEncryption = UseEncryption };
        }
        protected override string GetFileTypeString()
        {
            return "Measurement";
        }

        /// <summary>
        /// The extension follows the mode, so a setup file's extension shows which mode wrote it.
        /// Every mode not listed here shares the VnaMeasurement extension.
        /// </summary>
        protected override string GetFileExtension(CoreGuiEnum.ApplicationEnum activeApplication)
        {
            switch (activeApplication)
            {
                case CoreGuiEnum.ApplicationEnum.Vna:
                    return SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.SVnaMeasurement];
                case CoreGuiEnum.ApplicationEnum.HiAccuracyPM:
                    return SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.HiPmMeasurement];                    
                case CoreGuiEnum.ApplicationEnum.PowerMeter:
                    return SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.PmMesaurement];
                case CoreGuiEnum.ApplicationEnum.VVM:
                    return SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.VVMMeasurement];

                default:
                    return SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.VnaMeasurement];
            }
        }

        protected override bool VerifyFileExtension(string ext)
        {
            // Accepts exactly the five extensions GetFileExtension can return, ignoring case; for
            // example an upper-case form of the VVM extension still matches.
            return ext.Equals(SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.SVnaMeasurement],
                StringComparison.OrdinalIgnoreCase) || ext.Equals(SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.VnaMeasurement],
                StringComparison.OrdinalIgnoreCase) || ext.Equals(SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.HiPmMeasurement],
                StringComparison.OrdinalIgnoreCase)
                || ext.Equals(SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.PmMesaurement],
                StringComparison.OrdinalIgnoreCase)
                || ext.Equals(SSConstants.FileExtensionStrings[(int)SSEnum.FileExtensionEnum.VVMMeasurement],
                StringComparison.OrdinalIgnoreCase);
        }
       
        /// <summary>
        /// Only its Image is read here; its format, colour scheme and caption settings do not
        /// affect the embedded PNG.
        /// </summary>
        public IImageFile ImageSetup { get; set; }

        /// <summary>
        /// Legacy data comes from the active application's handler alone; a missing handler raises
        /// KeyNotFoundException naming the application type.
        /// </summary>
        protected override byte[] CreateLegacyData(string fileName)
        {
            var setup = ((ISystemView) ViewObject).ChannelCollection;
            var activeChannel = setup.ActiveChannel;
            var activeApp = activeChannel.ApplicationCollection.ActiveApplication;
            if (!AppSaveRecall.ContainsKey(activeApp.ApplicationType))
            {
                throw new KeyNotFoundException("AppSaveRecall missing " + activeApp.ApplicationType);
            }
            var saveRecall = AppSaveRecall[activeApp.ApplicationType];
            return saveRecall.SaveLegacyData(activeApp, fileName);
        }

        /// <summary>
        /// Only the active application of the active channel is written, so the file always claims
        /// Ch1 and a single display channel. The real channel number is not stored. The out
        /// value tells the caller which extension to use.
        /// </summary>
        protected override XElement CreateElementChannelSettings(out CoreGuiEnum.ApplicationEnum activeApplication)
        {
            var setup = ((ISystemView) ViewObject).ChannelCollection;
            var activeChannel = setup.ActiveChannel;
            var activeApp = activeChannel.ApplicationCollection.ActiveApplication;
            if (!AppSaveRecall.ContainsKey(activeApp.ApplicationType))
            {
                throw new KeyNotFoundException("AppSaveRecall missing " + activeApp.ApplicationType);
            }
            var saveRecall = AppSaveRecall[activeApp.ApplicationType];
            // RecallChannelSettings looks for an Application element with an ApplicationType child
            // next to ActiveApplication, so the handler's output must have that shape to be
            // recalled.
            var appInfo = saveRecall.Save(activeApp);

            var channelSettings =
                new XElement("ChannelSettings",
                    new XElement("ActiveChannel", ChannelEnum.Ch1.ToString()),
                    new XElement("ChannelLayout", setup.ChannelLayout.ToString()),
                    new XElement("NumberOfDisplayChannels", "1"),
                    new XElement("Channels",
                        new XElement("Channel",
                            new XElement("ChannelNumber", ChannelEnum.Ch1.ToString()),
                            new XElement("Applications",
                                new XElement("ActiveApplication", activeApp.ApplicationType.ToString()),
                                    appInfo
                                )
                            )
                        )
                    );
            activeApplication = activeApp.ApplicationType;
            return channelSettings;
        }

        protected override XElement CreateElementSystemSettings()
        {
            var systemView = ViewObject as ISystemView;
            var systemControl = systemView.SystemControl as ISystemControl;
            // The preview image goes in before the sensor ID; RecallImagePreview reads DataBitmap
            // back from this element.
            var xElement = new XElement("SystemControl",
                CreateImageElement(), new XElement("SensorID", systemControl.GetSensorID()));
            return xElement;
        }

        /// <summary>
        /// Builds one ChannelSettings element per element that the handler's SaveMultiples returns,
        /// each naming Ch1. Each handler element goes straight under Channel, with no Applications
        /// wrapper, and a missing handler raises the dictionary's KeyNotFoundException.
        /// </summary>
        protected override List<XElement> CreateSingleTraceElementChannelSettings(
            out CoreGuiEnum.ApplicationEnum activeApplication)
        {
            var channels = ((ISystemView) ViewObject).ChannelCollection;
            var channel = channels.ActiveChannel;
            var application = channel.ApplicationCollection.ActiveApplication;
            var listElement = AppSaveRecall[application.ApplicationType].SaveMultiples(application);
            // If SaveMultiples returns three elements, the result holds three ChannelSettings
            // elements in the same order.
            var channelSettingsList = listElement.Select(elem => new XElement("ChannelSettings",
                    new XElement("ActiveChannel", ChannelEnum.Ch1.ToString()),
                    new XElement("ChannelLayout", channels.ChannelLayout.ToString()),
                    new XElement("NumberOfDisplayChannels", "1"),
                    new XElement("Channels",
                        new XElement("Channel",
                            new XElement("ChannelNumber", ChannelEnum.Ch1.ToString()),
                            elem)))).ToList();

            activeApplication = application.ApplicationType;
            return channelSettingsList;
        }

        /// <summary>
        /// Reads the layout written by CreateElementChannelSettings. Any missing structural element
        /// sets ChannelSettings, and a missing application element sets ApplicationSettings.
        /// Either way it returns null before the live view is touched.
        /// </summary>
        protected override object RecallChannelSettings(XElement rootElement, IViewController viewController,
            object recalledObj,
            ref SaveRecallMessage message)
        {
            var systemView = recalledObj as ISystemView;
            var systemControl = systemView.SystemControl as ISystemControl;

            var channelSettings = rootElement.Element("ChannelSettings");
            if (channelSettings == null)
            {
                message = SaveRecallMessage.ChannelSettings;
                return null;
            }

            var channels = channelSettings.Element("Channels");
            if (channels == null)
            {
                message = SaveRecallMessage.ChannelSettings;
                return null;
            }

            var channel = channels.Element("Channel");
            if (channel == null)
            {
                message = SaveRecallMessage.ChannelSettings;
                return null;
            }

            var channelNumberElement = channel.Element("ChannelNumber");
            var applicationsElement = channel.Element("Applications");

            if (channelNumberElement == null || applicationsElement == null)
            {
                message = SaveRecallMessage.ChannelSettings;
                return null;
            }

            var applicationElement = applicationsElement.Element("Application");
            if (applicationElement == null)
            {
                message = SaveRecallMessage.ApplicationSettings;
                return null;
            }
            var activeApplicationElement = applicationsElement.Element("ActiveApplication");
            if (activeApplicationElement == null)
            {
                message = SaveRecallMessage.ApplicationSettings;
                return null;
            }
         
            var chanNum = channelNumberElement.Value.ToEnum<ChannelEnum>();
            // The channel number read from the file picks the channel in the recalled view; files
            // written by this class always hold Ch1.
            var channelHandle = systemView.ChannelCollection.Channels.Select(chanNum);

            var appTypeElement = applicationElement.Element("ApplicationType");
            if (appTypeElement == null)
            {
                message = SaveRecallMessage.ApplicationSettings;
                return null;
            }
           
            var appType = appTypeElement.Value.ToEnum<CoreGuiEnum.ApplicationEnum>();
            object appViewObject;
            // The channel's existing application of that type is reused when there is one;
            // otherwise the controller supplies a default. Single throws if the channel holds two
            // applications of the same type.
            if (systemView.ChannelCollection.Channels.Select((int)chanNum).ApplicationCollection.Applications.Any(a => a.ApplicationType == appType))
            {
                appViewObject = systemView.ChannelCollection.Channels.Select((int)chanNum).ApplicationCollection.Applications.Single(a => a.ApplicationType == appType);
            }
            else
            {
                appViewObject = viewController.GetApplicationDefault(appType);
            }

            // The handler is told whether the live external serial number matches the one in the
            // file header; the match is exact and case-sensitive, so "AB12" and "ab12" do not
            // match.
            var unsavableSettings = systemControl.SystemLog.ExternalSerialNumberProperty;
            var systemControlElement = new SaveRecallHeader();
            systemControlElement.GetDataFromElementHeader(rootElement);
            AppSaveRecall[appType].IsExtSerialNumberMatch
                = string.CompareOrdinal(unsavableSettings.ToString(),
                    systemControlElement.ExternalSerialNumber) == 0;
            
            // The flag passed on is true whenever the operating mode is anything other than
            // MANUAL.
            var isManualCalMode = systemControl.SystemOperatingMode != GuiEnum.OperationMode.MANUAL;
            // The handler fills appViewObject and may change message; the method goes on and
            // returns systemView whatever message the handler sets.
            AppSaveRecall[appType].Recall(applicationElement, appViewObject, isManualCalMode, ref message);

            //We must add application before active application, 
            //because if adding application will set active application if this is the first application of that type
            viewController.AddApplication(channelHandle, (IApplicationView)appViewObject);
           
            var activeApplicationType = activeApplicationElement.Value.ToEnum<CoreGuiEnum.ApplicationEnum>();
         
            channelHandle.ApplicationCollection.ActiveApplicationType = activeApplicationType;

            systemView.ChannelCollection.ActiveChannelNumber = chanNum;
            // The recalled view's current layout and display count are passed as the fallback
            // values for these reads.
            systemView.ChannelCollection.ChannelLayout = channelSettings.
                ElementToEnum("ChannelLayout", systemView.ChannelCollection.ChannelLayout);
            systemView.ChannelCollection.NumOfDisplayChannels = channelSettings
                .ElementToInt("NumberOfDisplayChannels", systemView.ChannelCollection.NumOfDisplayChannels);

            return systemView;
        }

        /// <summary>
        /// Returns the view unchanged; the image and sensor ID written by
        /// CreateElementSystemSettings are not restored.
        /// </summary>
        protected override object RecallSystemSettings(XElement rootElement, object view,
            ref SaveRecallMessage message)
        {
            return view;
        }

        /// <summary>
        /// Always encodes PNG, whatever ImageSetup.ImageType is. With the default SaveRecallImage
        /// setup, reading Image takes a screen capture when no bitmap is held, and that bitmap
        /// stays cached because only its Save releases it.
        /// </summary>
        internal XElement CreateImageElement()
        {
            var image = ImageSetup.Image;
            // CDATA keeps the base64 text as it is inside the XML.
            var dataByteArray = Convert.ToBase64String(ImageExtension.ImageToByteArray(image, ImageFormat.Png));
            return new XElement("DataBitmap", new XCData(dataByteArray));
        }

        /// <summary>
        /// read panel png image from file, don't recall settings
        /// </summary>
        public override object Preview(string path)
        {
            // Any failure, such as an unreadable file, a bad XML structure or bad base64, gives
            // null instead of an exception.
            try
            {
                var rootElement = RecallXElementFromFile(path);
                if (rootElement == null)
                {
                    return null;
                }
                return RecallImagePreview(rootElement);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the PNG bytes written by CreateImageElement, or null when SystemControl or
        /// DataBitmap is missing. Bad base64 throws FormatException, which Preview catches.
        /// </summary>
        private byte[] RecallImagePreview(XElement rootElement)
        {
            var systemSettingsElement = rootElement.Element("SystemControl");
            if (systemSettingsElement == null)
            {
                return null;
            }

            var dataStringElement = systemSettingsElement.Element("DataBitmap");
            if (dataStringElement == null)
            {
                return null;
            }
            return Convert.FromBase64String(dataStringElement.Value);
        }

        /// <summary>
        /// DataBitmap is looked for as a direct child of the element passed in, so the
        /// SystemControl element has to be passed rather than the document root. view is replaced
        /// by the decoded bytes only when DataBitmap is present; otherwise it is left as it was.
        /// </summary>
        internal void RecallImageElement(XElement rootElement, ref object view)
        {
            if (rootElement.Element("DataBitmap") != null)
            {
                var streamByte = Convert.FromBase64String(rootElement.Element("DataBitmap").Value);
                view = streamByte;
            }
        }

        /// <summary>
        /// Performs the same structural checks as RecallChannelSettings but reports no message.
        /// chanNum stays Ch1 unless the whole path is present.
        /// </summary>
        protected XElement GetActiveApplicationElement(XElement rootElement, out ChannelEnum chanNum)
        {
            // Set before any early return so the out value is always assigned.
            chanNum = ChannelEnum.Ch1;
            var channelSettings = rootElement.Element("ChannelSettings");
            if (channelSettings == null)
            {
                return null;
            }

            var channels = channelSettings.Element("Channels");
            if (channels == null)
            {
                return null;
            }

            var channel = channels.Element("Channel");
            if (channel == null)
            {
                return null;
            }

            var channelNumberElement = channel.Element("ChannelNumber");
            var applicationsElement = channel.Element("Applications");

            if (channelNumberElement == null || applicationsElement == null)
            {
                return null;
            }

            var applicationElement = applicationsElement.Element("Application");
            if (applicationElement == null)
            {
                return null;
            }
            var activeApplicationElement = applicationsElement.Element("ActiveApplication");
            if (activeApplicationElement == null)
            {
                return null;
            }
            chanNum = channelNumberElement.Value.ToEnum<ChannelEnum>();
            return applicationElement;
        }

        /// <summary>
        /// Does the same lookup as RecallChannelSettings: the application of that type in the
        /// chosen channel, or else a default from the given controller.
        /// </summary>
        protected object GetAppliationViewObject(IViewController viewController, ChannelEnum chanNum, 
            CoreGuiEnum.ApplicationEnum appType, object recalledObj)
        {
            var systemView = recalledObj as ISystemView;
            var channelHandle = systemView.ChannelCollection.Channels.Select(chanNum);

            object appViewObject;
            if (channelHandle.ApplicationCollection.Applications.Any(a => a.ApplicationType == appType))
            {
                appViewObject =
                    channelHandle.ApplicationCollection.Applications.Single(a => a.ApplicationType == appType);
            }
            else
            {
                appViewObject = viewController.GetApplicationDefault(appType);
            }
            return appViewObject;
        }

        /// <summary>
        /// Returns false when the element path or ApplicationType is missing or the handler
        /// refuses. The view object is looked up with the ViewController property, not the
        /// viewController parameter.
        /// </summary>
        protected override bool CheckRecallAllowedForActiveApp(XElement rootElement, IViewController viewController, object recalledObj)
        {
            ChannelEnum chanNum;
            var applicationElement = GetActiveApplicationElement(rootElement, out chanNum);
            if (applicationElement != null)
            {
                var appTypeElement = applicationElement.Element("ApplicationType");
                if (appTypeElement != null)
                {
                    var appType = appTypeElement.Value.ToEnum<CoreGuiEnum.ApplicationEnum>();
                    var appViewObject = GetAppliationViewObject(ViewController, chanNum, appType, recalledObj);
                    // A missing handler for appType raises KeyNotFoundException rather than
                    // returning false.
                    var allowed = AppSaveRecall[appType].RecallAllowed(applicationElement, appViewObject);
                    if (!allowed)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Recall works on whatever CurrentView.Clone returns rather than on CurrentView itself; a
        /// null controller throws ArgumentNullException.
        /// </summary>
        public override object GetRecalledView(IViewController viewController)
        {
            if (viewController == null)
            {
                throw new ArgumentNullException("viewController");
            }
            return viewController.CurrentView.Clone();
        }

    }
}
