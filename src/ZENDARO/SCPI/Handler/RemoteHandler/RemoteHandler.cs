/*
 * Tracks whether the instrument is under remote control and announces each change through two
 * events on one lazily created shared instance.
 */
using System;
using System.Runtime.CompilerServices;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;

namespace ZENDARO.SCPI.Handler.RemoteHandler
{
    public class RemoteHandler 
    {
        #region Events
        
        public event EventHandler<OneParamEventArg<bool>> EnterRemoteState;
        public event EventHandler ExitRemoteState;
        
        #endregion

        #region Methods

        public void EnterRemote(bool isSync)
        {
            // Repeat entries are ignored, and the flag is set before the event fires, so handlers
            // see InRemote as true.
            if (_inRemote) return;
            _inRemote = true;
            EnterRemoteState.Fire(this,  isSync);
        }

        public void ExitRemote()
        {
            // Fires even when the instrument is not in remote, and handlers still see InRemote as
            // true because the flag is cleared afterwards.
            ExitRemoteState.Fire(this);
            _inRemote =  false;
        }

        #endregion

        #region Properties

        public static RemoteHandler Instance()
        {
            return _instance ?? (_instance = new RemoteHandler());
        }

        public bool InRemote
        {
            get { return _inRemote; }
        }

        #endregion

        #region Members


        private static RemoteHandler _instance;

        private bool _inRemote;

        #endregion
    }
}
