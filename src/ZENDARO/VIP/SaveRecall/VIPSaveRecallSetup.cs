/*
 * Adapts the VIP view to the shared settings save/recall interface, storing it under the
 * ZENDAROStates file type as a single XML element built and read by the VIPSaveRecallExtension
 * methods. Save and Recall both cast the untyped view argument to IVIPView before converting.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.VIP.View;

namespace ZENDARO.VIP.SaveRecall
{
    /// <summary>
    /// Save Recall class for VIP 
    /// </summary>
    /// <CreateDate>2024/04/17</CreateDate>
    /// <UpdateDate>2024/04/17</UpdateDate>
    internal class VIPSaveRecallSetup : IAppSettingsSaveRecall
    {
        #region Constructor
        /// <summary>
        /// Settings are stored under the ZENDAROStates file type.
        /// </summary>
        internal VIPSaveRecallSetup()
        {
            FileType = FileType.ZENDAROStates;
        }
        #endregion

        #region ISaveRecall Members
        public FileType FileType { get; private set; }
        public bool EnableUserCalKitSave { get; set; }
        public bool UserCalKitSaved { get; set; }
        public bool IsExtSerialNumberMatch { get; set; }

        public byte[] SaveLegacyData(object appView, string fileName)
        {
            return null;
        }

        public XElement Save(object appView)
        {
            return (appView as IVIPView).ToXElement();
        }
        public List<XElement> SaveMultiples(object appView)
        {
            // Save produces one element, so the list always holds exactly one entry.
            var list = new List<XElement>();
            list.Add(Save(appView));
            return list;
        }

        public void Recall(XElement appElem, object recalledObject, bool debugEnabled, ref SaveRecallMessage message)
        {
            // Recall writes into the passed view object itself; the hard cast throws for an object
            // that is not an IVIPView.
            var app = (IVIPView)recalledObject;
            appElem.ToIApplication(app);
        }

        public bool RecallAllowed(XElement appElem, object recalledObject)
        {
            // Any element is accepted for recall.
            return true;
        }
        #endregion
    }
}
