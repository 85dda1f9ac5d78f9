/*
 * Wraps a delegate that consumes one parsed value; Import just calls it, and its exceptions reach
 * ParameterHandler.Import.
 */
using System;
using ZENDARO.CommonApp.SCPI.Parser;

namespace ZENDARO.CommonApp.SCPI.Commands
{
    public class TypeHandler
    {
        
        public Action<cProgramData> ImportDelegate { get; set; }

        public void Import(cProgramData data)
        {
            ImportDelegate(data);
        }

    }
}
