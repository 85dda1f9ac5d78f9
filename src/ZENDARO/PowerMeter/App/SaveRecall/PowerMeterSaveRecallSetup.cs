using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.PowerMeter.View;

namespace ZENDARO.PowerMeter.App.SaveRecall
{
    /// <summary>
    /// Saves and recalls only the instrument settings, never the measured power.
    /// </summary>
    internal class PowerMeterSaveRecallSetup : IAppSettingsSaveRecall
    {
        #region Constructor

        /// <summary>
        ///     Constructs an instance & initializes the SaveRecall variables.
        /// </summary>
        internal PowerMeterSaveRecallSetup()
        {
            // Files written by this class are tagged as setup files.
            FileType = FileType.Setup;
        }

        #endregion Constructor

        #region IAppSetupSaveRecall Members

        public FileType FileType { get; private set; }
        public bool EnableUserCalKitSave { get; set; }
        public bool UserCalKitSaved { get; private set; }

        /// <summary>
        ///     Serialized Application XElement does not contain data.
        /// </summary>
        public bool IncludeData { get; private set; }

        void SetProperties()
        {
            // Set to false so that setup files never contain a Power element.
            IncludeData = false;
        }
        #endregion IAppSetupSaveRecall Members


        /// <summary>
        ///     Flag indicating if serial# is match
        /// </summary>
        public bool IsExtSerialNumberMatch { get; set; }

        /// <summary>
        /// No legacy format is produced here, so this always returns null.
        /// </summary>
        public byte[] SaveLegacyData(object appView, string fileName)
        {
            return null;
        }

        /// <summary>
        ///     Sets values in the saveRecall members for Configure function to use & then returns
        ///     an XElement that streams out current power meter instrument state.
        /// </summary>
        /// <param name="appView">
        ///     A reference to an IPowerMeterView Object.
        /// </param>
        /// <returns>
        ///     A reference to an XElement.
        /// </returns>
        public XElement Save(object appView)
        {
            SetProperties();
            UserCalKitSaved = false;

            return (appView as IPowerMeterView).ToXElement(IncludeData);
        }

        public List<XElement> SaveMultiples(object appView)
        {
            var retList = new List<XElement>();
            retList.Add(Save(appView));

            return retList;
        }

        /// <summary>
        ///     Configures (Recalls) a power meter inst via an XElement file/stream. Restores the state
        ///     as last saved/streamed.
        /// </summary>
        /// <param name="appElem">
        ///     A reference to an XElement.
        /// </param>
        /// <param name="recalledObject">
        ///     A reference to a recalledObject Object, which needs to be casted
        ///     to an IPowerMeterView interface.
        /// </param>
        /// <param name="debugEnabled">
        ///     A reference to a bool, used for debug tracing.
        /// </param>
        /// <param name="message">
        ///     A reference to a SaveRecallMessage.
        /// </param>
        public void Recall(XElement appElem, object recalledObject, bool debugEnabled,
                           ref SaveRecallMessage message)
        {
            // The assignment changes only the local parameter. ToIApplication writes directly into
            // the passed view object.
            recalledObject = (appElem.ToIApplication(recalledObject as IPowerMeterView, IncludeData));
        }

        /// <summary>
        ///     Indicates if Recall is allowed.
        /// </summary>
        /// <param name="appElem">
        ///     A reference to an XElement.
        /// </param>
        /// <param name="recalledObject">
        ///     A reference to a recalledObject Object, which needs to be casted
        ///     to an IPowerMeterView interface.
        /// </param>
        /// <returns>
        ///     A bool that indicates whether the recall is allowed.
        ///     True, always.
        /// </returns>
        public bool RecallAllowed(XElement appElem, object recalledObject)
        {
            // Recall is always allowed, with no check against the XML or the object.
            return true;
        }
    }
}
