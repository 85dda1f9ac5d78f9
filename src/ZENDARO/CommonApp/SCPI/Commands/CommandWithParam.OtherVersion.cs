/*
 * Runs a command that takes exactly one parameter. A query goes to QueryHandler, or gives
 * CommandError when none is set. A command with any count other than one gives CommandError.
 * Otherwise the single value goes to ParameterHandler.Import, which may set the status itself, and
 * an exception is logged with the message unit's text and becomes ExecutionError.
 */
using ZENDARO.CommonApp.SCPI.Parser;

namespace ZENDARO.CommonApp.SCPI.Commands
{
    public class CommandWithParam : ICommand
    {
        public ICommand QueryHandler { get; set; }
        public ParameterHandler ParameterHandler { get; set; }

        public cParser.eStatus Run(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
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
                    return cParser.eStatus.CommandError;
                }
                // The query handler starts from a fresh status; the caller's ref status is left
                // unchanged on this path.
                return QueryHandler.Run(messageUnit);
            }

            int numOfExpectedParameters = 1;
            CommandHelper.CheckForParameter(numOfExpectedParameters, pdl.Count, ref status);

            if (status == cParser.eStatus.None)
            {
                try
                {
                    ParameterHandler.Import(pdl[0], ref status);
                }
                catch (System.Exception exp)
                {
                    Common.MessageCenters.MessageCenter.Instance.LogDebugMessage(this, exp, messageUnit.ToString());
                    status = cParser.eStatus.ExecutionError;
                }
            }

            return status;
        }
    }
}
