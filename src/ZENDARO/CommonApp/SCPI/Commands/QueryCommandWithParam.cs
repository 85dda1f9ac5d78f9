/*
 * Runs a query that takes a fixed set of parameters. The supplied count is checked against the
 * handler count, then each value is imported positionally, stopping at the first error. Only then
 * is QueryDelegate evaluated and its result sent through cExecutionControl.QueryResponse. The
 * message type is not checked here, and exceptions from a type handler are caught inside
 * ParameterHandler.Import rather than in this method.
 */
using System;
using System.Collections.Generic;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.CommonApp.SCPI.ExecutionControl;
using ZENDARO.Common.MessageCenters;

namespace ZENDARO.CommonApp.SCPI.Commands
{
    public class QueryCommandWithParam : ICommand
    {
        public Func<char[]> QueryDelegate { get; set; }
        public List<ParameterHandler> ParameterHandlers { get; set; }

        public cParser.eStatus Run(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            return Run(messageUnit, ref status);
        }

        public cParser.eStatus Run(cProgramMessageUnit messageUnit, ref cParser.eStatus status)
        {            
            List<cProgramData> programDataList = messageUnit.ProgramDataList;

            //Make sure parameter handler is defined correctly and check for number of parameter.
            int numberOfParam = ParameterHandlers.Count;
            CommandHelper.CheckForParameter(numberOfParam, programDataList.Count, ref status);

            if (status == cParser.eStatus.None)
            {
                //import all the data to all handlers.
                for (int paramCount = 0; paramCount < numberOfParam; paramCount++)
                {
                    // Handler i receives value i; a handler that sets an error ends the loop with
                    // that status kept.
                    ParameterHandlers[paramCount].Import(programDataList[paramCount], ref status);

                    if (status != cParser.eStatus.None)
                        break;
                }
            }

            // The delegate runs only when every parameter was imported without error, so a failed
            // import returns that status without producing a response.
            if (status == cParser.eStatus.None)
            {
                try
                {
                    cExecutionControl.QueryResponse(QueryDelegate());
                }
                catch (Exception ex)
                {
                    MessageCenter.Instance.LogDebugMessage(this, ex, messageUnit.ToString());
                    status = cParser.eStatus.QueryError;
                }
            }
            return status;
        }
    }
}
