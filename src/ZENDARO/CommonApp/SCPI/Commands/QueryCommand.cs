/*
 * Runs a query that takes no parameters. A message that is not a query is rejected with
 * CommandError, and any supplied value fails the zero-count check. Otherwise QueryDelegate is
 * evaluated and its characters go to cExecutionControl.QueryResponse, which sends or queues the
 * reply. An exception from the delegate or the response is logged and reported as QueryError.
 */
using System;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.CommonApp.SCPI.ExecutionControl;
using ZENDARO.Common.MessageCenters;

namespace ZENDARO.CommonApp.SCPI.Commands
{
    public class QueryCommand : ICommand
    {
        /// <summary>
        /// Passed to CheckForParameter as the expected count, so any supplied value is a count
        /// error.
        /// </summary>
        private const int NumOfExpectedParameters = 0;
        public Func<char[]> QueryDelegate { get; set; }

        public cParser.eStatus Run(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;
            return Run(messageUnit, ref status);
        }

         
        public cParser.eStatus Run(cProgramMessageUnit messageUnit, ref cParser.eStatus status)
        {
            cProgramMessageUnit.eMessageType MessageType = messageUnit.Type;
            var programDataList = messageUnit.ProgramDataList;
                        
            // Returns directly without writing the caller's ref status.
            if (MessageType != cProgramMessageUnit.eMessageType.Query)
                return cParser.eStatus.CommandError;

            CommandHelper.CheckForParameter(NumOfExpectedParameters, programDataList.Count, ref status);
            
            if (status == cParser.eStatus.None)
            {
                try
                {
                    cExecutionControl.QueryResponse(QueryDelegate());
                }
                catch (Exception ex)
                {
                    MessageCenter.Instance.LogDebugMessage(this,ex,messageUnit.ToString());
                    status = cParser.eStatus.QueryError;
                }
            }

            return status;
        }
    }
}
