/*
 * Turns requests to switch to open, short or load, and a request to load a characterization file,
 * into events, leaving the actual work to subscribers. ApplyCharacterization is only stored here.
 */
using System;
using ZENDARO.Common.Extensions;

namespace ZENDARO.VnaGui.View
{
	internal class InstaCalVerification : IInstaCalVerification
	{
		public InstaCalVerification ()
		{
		}

        #region Properties

        public ZENDARO.Core.View.CoreGuiEnum.OnOffStatus ApplyCharacterization { get; set; }

        #endregion

        #region Public Methods

        public void SwitchToOpen()
        {
            SwitchOpenEvent.Fire(this);
        }

        public void SwitchToShort()
        {
            SwitchShortEvent.Fire(this);
        }

        public void SwitchToLoad()
        {
            SwitchLoadEvent.Fire(this);
        }

        /// <summary>
        /// The file name, extension included, is handed to Fire along with the event. Nothing here
        /// checks that the file exists.
        /// </summary>
        public void LoadCharacterizationFileToEEPROM(string filenameWithExt) 
        {
            LoadCharacterizationFileEvent.Fire(this, filenameWithExt);
        }

        #endregion

        #region Events

        public event EventHandler SwitchOpenEvent;

        public event EventHandler SwitchShortEvent;

        public event EventHandler SwitchLoadEvent;

        public event EventHandler LoadCharacterizationFileEvent;

        #endregion
    }
}
