/*
 * Runs a query whose parameters may include optional ones. When only the required values are
 * supplied, each optional handler's DefaultValue is inserted into the message's own
 * ProgramDataList at the handler's position. All values are then imported positionally. After
 * that, the QueryDelegate result is sent through cExecutionControl.QueryResponse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.CommonApp.SCPI.ExecutionControl;
using ZENDARO.Common.MessageCenters;

namespace ZENDARO.CommonApp.SCPI.Commands
{
    public class QueryCommandWithOptionalParam:ICommand
    {
        public Func<char[]> QueryDelegate {get; set;}

        public List<ParameterHandler> ParameterHandlers { get; set; }

        public List<bool> OptionalParamList { get; set; }

        public cParser.eStatus Run(cProgramMessageUnit messageUnit)
        {
            cParser.eStatus status = cParser.eStatus.None;

            return Run(messageUnit, ref status);
        }

        public cParser.eStatus Run(cProgramMessageUnit messageUnit, ref cParser.eStatus status) 
        {            
            var programDataList = messageUnit.ProgramDataList;
            var programDataCount = 0;

            int numberOfParam = ParameterHandlers.Count;

            //Can only have 1 optional parameter and it can only be at the end.
            programDataCount += ParameterHandlers.Count(ph => (ph.IsOptional == false));

            // This overload receives the total handler count, the required count and the supplied
            // count, so it can accept any count in that range.
            CommandHelper.CheckForParameter(numberOfParam, programDataCount, programDataList.Count, ref status);

           if (status == cParser.eStatus.None)
            {
                // Defaults are inserted only when exactly the required number was supplied. With
                // handlers [A, B optional] and values [x], the count 1 equals the required 1, so
                // B's default goes in at index 1, giving [x, default]. The list belongs to the
                // message unit, so the insertion is visible to later users of it.
                if (programDataList.Count == programDataCount)
                {
                    for (int paramCount = 0; paramCount < numberOfParam; paramCount++)
                    {
                        if (ParameterHandlers[paramCount].IsOptional == true)
                        {
                            cProgramData defaultParam = ParameterHandlers[paramCount].DefaultValue;

                            // Inserting at the handler's own index shifts later values right, so
                            // every value stays aligned with its handler.
                            programDataList.Insert(paramCount, defaultParam);
                        }
                    }
                }


                //import all the data to all handlers.
                for (int paramCount = 0; paramCount < numberOfParam; paramCount++)
                {
                    ParameterHandlers[paramCount].Import(programDataList[paramCount], ref status);

                    if (status != cParser.eStatus.None)
                        break;
                }
            }

            // The query is evaluated only after the count check and every import succeeded.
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
