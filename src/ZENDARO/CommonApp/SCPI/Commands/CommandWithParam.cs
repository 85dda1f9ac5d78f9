/*
 * Runs a set-style command: a query message is handed to QueryHandler, otherwise each parsed
 * parameter is imported in order into the matching ParameterHandler. The one-argument Run starts
 * with status None and delegates to the ref overload, which returns the final status.
 * CommandHelper.CheckForParameter compares the handler count with the number of supplied values
 * and may set an error. Import stops at the first handler that reports an error, and any exception
 * is logged and turned into ExecutionError.
 */
using System;
using System.Collections.Generic;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Common.MessageCenters;

namespace ZENDARO.CommonApp.SCPI.Commands
{
    public class CommandWithParam : ICommand
    {
        public ICommand QueryHandler { get; set; }
        public List<ParameterHandler> ParameterHandlers { get; set; }

        public cParser.eStatus Run(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            return Run(messageUnit, ref status);
        }

        public cParser.eStatus Run(cProgramMessageUnit messageUnit, ref cParser.eStatus status)
        {
            cProgramMessageUnit.eMessageType MessageType = messageUnit.Type;
            List<cProgramData> programDataList = messageUnit.ProgramDataList;

            //If it's a query, go to query command.
            if (MessageType == cProgramMessageUnit.eMessageType.Query)
            {
                // Without a QueryHandler the query form is rejected; with one, the handler is run
                // through its one-argument Run, so it starts from a fresh status rather than the
                // caller's ref status.
                if (QueryHandler == null)
                    return cParser.eStatus.CommandError;
                else
                    return QueryHandler.Run(messageUnit);
            }

            //Make sure parameter handler is defined correctly and check for number of parameter.
            int numberOfParam = ParameterHandlers.Count;
            CommandHelper.CheckForParameter(numberOfParam, programDataList.Count, ref status);

            // Import only runs when the count check left status at None, so an error already
            // present on entry also skips it.
            if (status == cParser.eStatus.None)
            {
                try
                {
                    //import data to all handlers.
                    for (int paramCount = 0 ; paramCount < numberOfParam ; paramCount++)
                    {
                        // Values are matched to handlers by position: value 0 goes to handler 0,
                        // value 1 to handler 1, and so on.
                        ParameterHandlers[paramCount].Import(programDataList[paramCount], ref status);

                        if (status != cParser.eStatus.None)
                            break;
                    }
                }
                catch (Exception ex)
                {
                    MessageCenter.Instance.LogDebugMessage(this, ex, messageUnit.ToString());
                    status = cParser.eStatus.ExecutionError;
                }
                



            }
            return status;
        }
    }
}
