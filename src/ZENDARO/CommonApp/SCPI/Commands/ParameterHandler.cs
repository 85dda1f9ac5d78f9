/*
 * Sends one parsed parameter to the TypeHandler registered for its data type. An unregistered type
 * sets CommandError, and a handler exception is logged and sets ExecutionError. On success the
 * status is left unchanged.
 */
using System;
using System.Collections.Generic;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Common.MessageCenters;

namespace ZENDARO.CommonApp.SCPI.Commands
{
    public class ParameterHandler
    {
        public Dictionary<cProgramData.eType, TypeHandler> TypeHandlers { get; set; }

        /// <summary>
        /// Read by QueryCommandWithOptionalParam to count the required parameters.
        /// </summary>
        public bool IsOptional { get; set; }

        /// <summary>
        /// Inserted by QueryCommandWithOptionalParam in place of an omitted optional parameter.
        /// </summary>
        public cProgramData DefaultValue { get; set; }

        public void Import(cProgramData data, ref cParser.eStatus status)
        {

            if (!TypeHandlers.ContainsKey(data.Type))
            {
                status = cParser.eStatus.CommandError;
                return;
            }

            try
            {
                TypeHandlers[data.Type].Import(data);
            }
            catch (Exception ex)
            {
                MessageCenter.Instance.LogDebugMessage(this, ex);
                status = cParser.eStatus.ExecutionError;
            }
        }
    }
}
