/*
 * Wraps an SCPI parser so commands can be sent as plain strings, and passes query responses from
 * the static execution-control event on through QueryResultReadyEvent with the response text.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Core.Interfaces.SysServices;

namespace ZENDARO.SysServices.Factory
{
    internal class SCPIServices : ISCPIService
    {
        #region public properties
        public string QueryReturn { get; set; }
        #endregion

        #region private

        private readonly cParser _scpiParser;

        #endregion

        #region constructor

        internal SCPIServices(cParser scpiParser)
        {
            _scpiParser = scpiParser;
            // The event is static, so every instance created here subscribes and each one receives
            // every query response.
            CommonApp.SCPI.ExecutionControl.cExecutionControl.QueryResponseEvent += CExecutionControlQueryResponseEvent;
        }
        #endregion

        #region private methods

        private void CExecutionControlQueryResponseEvent(object sender, EventArgs e)
        {
            // The response text arrives as the sender, and a sender that is not a string makes
            // this cast throw.
            QueryReturn = (string)sender;
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var localEvent = QueryResultReadyEvent;
            if (localEvent != null)
            {
                localEvent(this, new OneParamEventArg<string>(QueryReturn));
            }
        }
        #endregion

        #region public methods 

        #region ISCPIService Members

        public bool SendCommand(string commandString)
        {
            // Only None (no error) counts as success; a null commandString throws before parsing.
            return _scpiParser.ParseInputMessage(commandString.ToCharArray()) == cParser.eStatus.None;
        }

        public event EventHandler<OneParamEventArg<string>> QueryResultReadyEvent;
        #endregion
    }
    #endregion
}
