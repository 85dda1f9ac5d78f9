/*
 * Handles exceptions from the methods it is applied to. It writes the exception to a file, shows a
 * modal error box, and then lets the method return as though it had finished.
 */
using ZENDARO.Common.Exceptions;
using PostSharp.Aspects;
using System;
using System.Reflection;
using System.Windows.Forms;

namespace ZENDARO.Core.CrossCutting
{
    [Serializable]
    public sealed class LogCrashAspect : OnExceptionAspect
    {
        [NonSerialized]
        private readonly Type _exceptionType;

        public LogCrashAspect()
        {
        }

        public LogCrashAspect(Type exceptionType) : this()
        {
            this._exceptionType = exceptionType;
        }

        #region override public void OnException(Method)
        public override Type GetExceptionType(MethodBase targetMethod)
        {
             // Returns the type passed to the constructor; the parameterless constructor leaves it
             // null.
             return this._exceptionType;
        }

        public override void OnException(MethodExecutionArgs args)
        {
            // Continue makes the intercepted method return normally after this handler instead of
            // rethrowing.
            args.FlowBehavior = FlowBehavior.Continue;
            var ok = ExceptionHelper.WriteExceptionToFile(args.Exception);

            string message = "An unexpected error has occurred. To force a system shutdown, hold the power button down for more than 10 seconds then restart the instrument." + Environment.NewLine +
                 "Please contact Rendalor if this problem recurs.";

            // Blocks the calling thread until the user presses OK.
            MessageBox.Show(message, "Application Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }

        #endregion
    }
}
