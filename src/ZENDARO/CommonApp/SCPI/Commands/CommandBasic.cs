/*
 * Runs a command that takes no parameters. A query gives CommandError, and so does any count of
 * parameters other than zero. Otherwise the ActionHandler's delegate runs, and an exception it
 * throws is logged with the message unit's text and reported as ExecutionError.
 */
using ZENDARO.CommonApp.SCPI.Parser;

namespace ZENDARO.CommonApp.SCPI.Commands
{
    public class CommandBasic : ICommand
    {
        private const int NumOfExpectedParameters = 0;

        public ActionHandler ActionHandler { get; set; }

        public cParser.eStatus Run(cProgramMessageUnit messageUnit)
        {
            var status = cParser.eStatus.None;
            return Run(messageUnit, ref status);
        }

        /// <summary>
        /// A status that is already non-None when passed in is kept: the action is skipped and that
        /// status is returned. The query path returns CommandError without writing it to the ref
        /// status.
        /// </summary>
        public cParser.eStatus Run(cProgramMessageUnit messageUnit, ref cParser.eStatus status)
        {
            var type = messageUnit.Type;
            var pdl = messageUnit.ProgramDataList;

            if (type == cProgramMessageUnit.eMessageType.Query)
            {
               return cParser.eStatus.CommandError;
            }

            CommandHelper.CheckForParameter(NumOfExpectedParameters, pdl.Count, ref status);

            if (status == cParser.eStatus.None)
            {
                try
                {
                    ActionHandler.Execute();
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
