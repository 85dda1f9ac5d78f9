/*
 * Runs a two-parameter command. A query is passed to QueryHandler; any other message has its
 * parameter count checked, then both data items are imported. The status travels by ref, so each
 * step runs only while it is still None.
 */
using System;
using ZENDARO.CommonApp.SCPI.Parser;

namespace ZENDARO.CommonApp.SCPI.Commands
{
    /// <summary>
    /// Needs exactly two parameters, imported in order; the second is imported only if the first
    /// succeeds.
    /// </summary>
    public class CommandWithTwoStringParams : ICommand
    {
        public ICommand QueryHandler { get; set; }
        public ParameterHandler ParameterHandler1String { get; set; }
        public ParameterHandler ParameterHandler2String { get; set; }

        public cParser.eStatus Run(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            // Starting from None lets the count check and imports run.
            return Run(messageUnit, ref status);
        }

        public cParser.eStatus Run(cProgramMessageUnit messageUnit, ref cParser.eStatus status)
        {
            var type = messageUnit.Type;
            var pdl = messageUnit.ProgramDataList;

            if (type == cProgramMessageUnit.eMessageType.Query)
            {
                if (QueryHandler == null)
                {
                    // A query with no handler attached is answered as a command error.
                    return cParser.eStatus.CommandError;
                }
                return QueryHandler.Run(messageUnit);
            }

            int numOfExpectedParameters = 2;
            CommandHelper.CheckForParameter(numOfExpectedParameters, pdl.Count, ref status);

            // A non-None status, whether set by the check or passed in by the caller, skips both
            // imports.
            if (status == cParser.eStatus.None)
            {
                try
                {
                    // If the second import fails, the first import's effects stay applied.
                    ParameterHandler1String.Import(pdl[0], ref status);

                    if (status == cParser.eStatus.None)
                    {
                        ParameterHandler2String.Import(pdl[1], ref status);
                    }
                }
                catch (System.Exception exp)
                {
                    Common.MessageCenters.MessageCenter.Instance.LogDebugMessage(this, exp, messageUnit.ToString());
                    // Any exception from either import is logged with the message unit and
                    // returned as ExecutionError.
                    status = cParser.eStatus.ExecutionError;
                }
            }

            return status;
        }
    }
}
