/*
 * Wraps a parameterless delegate so a command can run it through Execute.
 */
using System;

namespace ZENDARO.CommonApp.SCPI.Commands
{
    public class ActionHandler
    {
        public Action ExecuteDelegate { get; set; }

        public void Execute()
        {
            ExecuteDelegate();
        }
    }
}
