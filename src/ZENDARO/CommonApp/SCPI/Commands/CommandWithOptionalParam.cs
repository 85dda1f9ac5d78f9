/*
 * Runs a command whose parameters may be partly optional, with one ParameterHandler per position.
 * A query goes to QueryHandler, or gives CommandError when none is set. A command must supply
 * either all parameters or only the required ones; in the second case each optional position is
 * filled with its handler's default. Every handler then imports its value in order, stopping at
 * the first non-None status, and an exception from a handler is logged and becomes ExecutionError.
 */
using System.Collections.Generic;
using System.Linq;
using ZENDARO.CommonApp.SCPI.Parser;

namespace ZENDARO.CommonApp.SCPI.Commands
{
    public class CommandWithOptionalParam : ICommand
    {
        public ICommand QueryHandler { get; set; }
        public List<ParameterHandler> ParameterHandlers { get; set; }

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
                // The query handler starts from a fresh status; the caller's ref status is not
                // updated on this path.
                return QueryHandler.Run(messageUnit);
            }

            int numOfExpectedParameters = ParameterHandlers.Count;
            int numOfNonOptionalParameters = 0;
            numOfNonOptionalParameters += ParameterHandlers.Count(ph => !ph.IsOptional);

            CommandHelper.CheckForParameter(numOfExpectedParameters, numOfNonOptionalParameters, pdl.Count, ref status);

            if (status == cParser.eStatus.None)
            {
                // Defaults are inserted in ascending index order, so each one lands at its own
                // handler's position; e.g. handlers required, optional, required with data [x, z]
                // become [x, default, z]. The insert changes the message unit's own list, so a
                // logged ToString of the unit shows the defaults.
                if (pdl.Count == numOfNonOptionalParameters)
                {
                    for (int i = 0; i < numOfExpectedParameters; i++)
                    {
                        if (false == ParameterHandlers[i].IsOptional) continue;

                        var defVal = ParameterHandlers[i].DefaultValue;

                            pdl.Insert(i, defVal);
                    }
                }

                try
                {
                    for (int i = 0; i < numOfExpectedParameters; i++)
                    {
                        // Indexes match handlers to data one for one, which holds because the
                        // count check and the default inserts leave exactly
                        // numOfExpectedParameters items.
                        ParameterHandlers[i].Import(pdl[i], ref status);

                        if (status != cParser.eStatus.None)
                        {
                            break;
                        }
                    }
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
