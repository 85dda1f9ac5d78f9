/*
 * Holds the VIP setup choices (probe model, tip type, test profile, auto-analyze and
 * auto-file-name switches), builds the next automatic file name, and filters which tip types are
 * offered for the current probe model. The tip list is built lazily on first read and rebuilt when
 * FireProbeModelChangedEvent is called, so ProbeModel must already hold the new model before that
 * call. The change events are raised by calling the Fire methods. AutoFileNameSetup carries the
 * naming prefix, counter and date flag.
 */
using System.Collections.Generic;
using System;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.SysServices;
using ZENDARO.VIP.App;

namespace ZENDARO.VIP.View
{
    [NotifyPropertyChanged]
    internal class Setup : ISetupPresenter, ISetup
    {
        #region Private Fields
        private List<VIPEnum.TipType> _tipTypesList;
        #endregion

        #region Public Properties

        public VIPEnum.ProbeModel ProbeModel { get; set; }
        public VIPEnum.TipType TipType { get; set; }
        public VIPEnum.TestProfile TestProfile { get; set; }
        public CoreGuiEnum.OnOffStatus AutoAnalyze { get; set; }
        public CoreGuiEnum.OnOffStatus AutoFileName { get; set; }
        public IAutoFileNameSetup AutoFileNameSetup { get; internal set; }

        /// <summary>
        /// Joins the prefix, an optional ddMMyyyy date and StartNumber zero-padded to four digits,
        /// then appends a fixed extension string. For example, prefix "Run" and number 7 give
        /// "Run_0007" plus the extension, with "_" and the date inserted after the prefix when
        /// IncludeDate is set. Numbers above 9999 keep all their digits, so 12345 gives
        /// "Run_12345". StartNumber is not advanced here, so repeated calls return the same name.
        /// AutoFileNameSetup must be set before calling.
        /// </summary>
        public string GetNextFileName()
        {
            string str;
            string strNum = SSConstants.FileExtensionStrings[15];
            if (AutoFileNameSetup.IncludeDate)
            {
                str = string.Format("{0}_{1}_{2:D4}{3}",
                                    new object[]
                                        {
                                            AutoFileNameSetup.FileNamePrefix, DateTime.Today.ToString("ddMMyyyy"),
                                            AutoFileNameSetup.StartNumber, strNum
                                        });
            }
            else
            {
                str = string.Format("{0}_{1:D4}{2}",
                                    AutoFileNameSetup.FileNamePrefix, AutoFileNameSetup.StartNumber,
                                    strNum);
            }

            return str;
        }

        public List<VIPEnum.TipType> AvailableTipTypes
        {
            // Filled from the current ProbeModel on first read and then cached, so later
            // ProbeModel changes are only seen once the setter replaces the list.
            get { return _tipTypesList ?? (_tipTypesList = GetAvailableTipTypes()); }

            internal set
            {
                // The old list is emptied in place, so any caller still holding that reference
                // sees it become empty.
                if (_tipTypesList != null) _tipTypesList.Clear();
                _tipTypesList = value;
            }
        }

        internal List<VIPEnum.TipType> GetAvailableTipTypes()
        {
            var tipTypesList = new List<VIPEnum.TipType>();

            // Tip type BVIPEN5RHD022VF112R is offered only with probe model ENB5L2RHD022VF112B,
            // the 1500mm and CF3B050 tip types are never offered, and every other tip type is
            // always added.
            foreach (VIPEnum.TipType tipType in EnumExtension.GetAllItems<VIPEnum.TipType>())
            {
                switch (tipType)
                {
                    case VIPEnum.TipType.BVIPEN5RHD022VF112R:
                        if (ProbeModel == VIPEnum.ProbeModel.ENB5L2RHD022VF112B)
                            tipTypesList.Add(tipType);
                        break;

                    case VIPEnum.TipType.BVIPEN5RHD022VF112R1500mm:
                        break;

                    case VIPEnum.TipType.BVIPCF3B050VF112:
                        break;

                    default:
                        tipTypesList.Add(tipType);
                        break;
                }
            }

            return tipTypesList;
        }

        #endregion

        #region Public Events

        public event EventHandler<Common.Events.OneParamEventArg<VIPEnum.TipType>> TipTypeChangedEvent;

        public event EventHandler<Common.Events.OneParamEventArg<VIPEnum.TestProfile>> TestProfileChangedEvent;

        public event EventHandler<Common.Events.OneParamEventArg<VIPEnum.ProbeModel>> ProbeModelChangedEvent;

        #endregion

        #region Public Methods

        public void FireTipTypeChangedEvent(VIPEnum.TipType tipType)
        {
            TipTypeChangedEvent.Fire(this, tipType);
        }

        public void FireTestProfileChangedEvent(VIPEnum.TestProfile testProfile)
        {
            TestProfileChangedEvent.Fire(this, testProfile);
        }

        public void FireProbeModelChangedEvent(VIPEnum.ProbeModel probeModel)
        {
            ProbeModelChangedEvent.Fire(this, probeModel);
            // The list is rebuilt after the event fires, so ProbeModelChangedEvent handlers still
            // read the previous tip list.
            AvailableTipTypes = GetAvailableTipTypes();
        }

        #endregion
    }

    /// <summary>
    /// GetNextFileName does not read DirectoryPath.
    /// </summary>
    public class AutoFileNameSetup : IAutoFileNameSetup
    {
        public string DirectoryPath { get; set; }

        public string FileNamePrefix { get; set; }

        public int StartNumber { get; set; }

        public bool IncludeDate { get; set; }
    }
}
