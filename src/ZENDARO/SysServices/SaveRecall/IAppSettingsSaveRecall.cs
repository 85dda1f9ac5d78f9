namespace ZENDARO.SysServices.SaveRecall
{
    using System.Collections.Generic;
    using System.Xml.Linq;
    using Core.Interfaces.SysServices.SaveRecall;
    using static SSEnum;

    /// <summary>
    /// Saves and recalls one application's setup as XML, or as legacy bytes through SaveLegacyData.
    /// </summary>
    public interface IAppSettingsSaveRecall : IAppSaveRecall
    {
        /// <summary>
        /// Controls whether the user cal kit is written with the setup.
        /// </summary>
        bool EnableUserCalKitSave { get; set; }

        /// <summary>
        /// Reports whether the user cal kit was included in the save.
        /// </summary>
        bool UserCalKitSaved { get; }

        bool IsExtSerialNumberMatch { get; set; }

        /// <summary>
        /// Produces the setup in the legacy byte format for the given file name.
        /// </summary>
        byte[] SaveLegacyData(object appView, string fileName);

        /// <summary>
        /// Returns an XElement which contains the mode data
        /// </summary>
        /// <returns>XElement</returns>
        XElement Save(object appView);

        /// <summary>
        /// Returns a list of XElements where each member represents the mode data
        /// </summary>
        /// <returns>List of XElement</returns>
        List<XElement> SaveMultiples(object appView);

        /// <summary>
        /// Recalls mode setup data with a given file name and XElement
        /// </summary>
        /// <param name="appElem">XElement containing the setup data</param>
        /// <param name="recalledObject">Object to which setup data is to be recalled</param>
        /// <param name="debugEnabled">Indicates whether debug setting is enabled</param>
        /// <param name="message">Return message if any</param>
        void Recall(XElement appElem, object recalledObject, bool debugEnabled, ref SaveRecallMessage message);


        /// <summary>
        /// Returns whether the Xelement and the app view are compatible
        /// </summary>
        /// <param name="appElem">XElement containing the setup data to be recalled</param>
        /// <param name="recalledObject">Object to which setup data is to be recalled</param>
        /// <returns>Indicates whether the Xelement and the app view are compatible</returns>
        bool RecallAllowed(XElement appElem, object recalledObject);
    }
}
