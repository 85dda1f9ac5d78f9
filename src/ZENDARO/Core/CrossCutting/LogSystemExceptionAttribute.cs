/*
 * PostSharp aspect that handles exceptions thrown in the methods it is applied to. It writes the
 * exception text to a crash file, keeps the exception from being rethrown and can show a message
 * box. The optional exception type narrows which exceptions it handles, and the message
 * constructor sets the text and whether the box appears.
 */
using System;
using System.IO;
using System.Windows.Forms;
using PostSharp.Aspects;

namespace ZENDARO.Core.CrossCutting
{
    [Serializable]
    public sealed class LogSystemExceptionAttribute : OnExceptionAspect
    {
        /// <summary>
        /// Appended after the exception's own message, so a message Timeout reads Timeout error
        /// occurred, followed by the prompt on the next line.
        /// </summary>
        private string defautMessage = " error occurred" + Environment.NewLine + "Press button to proceed.";
        private bool isShowMessageBox;
        [NonSerialized]
        private readonly Type exceptionType;

        public LogSystemExceptionAttribute() : base()
        {
        }

        public LogSystemExceptionAttribute(string customMessage, bool isShowMessageBox)
        {
            this.isShowMessageBox = isShowMessageBox;
            this.defautMessage = " error occurred" + Environment.NewLine + customMessage + Environment.NewLine + "Press button to proceed.";
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the message box stays off and the default
        /// text is kept.
        /// </summary>
        public LogSystemExceptionAttribute(Type exceptionType) : this()
        {
            this.exceptionType = exceptionType;
        }

        public override System.Type GetExceptionType(System.Reflection.MethodBase targetMethod)
        {
            // A null type leaves the choice to the base class.
            return this.exceptionType ?? base.GetExceptionType(targetMethod);
        }

        public override void OnException(MethodExecutionArgs args)
        {
            // Continue means the exception is not rethrown, and execution resumes after the failed
            // method.
            args.FlowBehavior = FlowBehavior.Continue;
            // The file is written before any message box appears, and its success result is
            // ignored.
            WriteExceptionToFile(args.Exception);

            var message = args.Exception.Message + this.defautMessage;
            if (this.isShowMessageBox)
            {
                
                MessageBox.Show(message, "Application Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }

        private static bool WriteExceptionToFile(Exception exception)
        {
            string crashDirName = @"\User\EventLog\CrashDump\";
            // One file per minute: StreamWriter(fileName) replaces a file written earlier in the
            // same minute.
            string now = DateTime.Now.ToString("yyyy-MM-dd_HHmm");

            string fileName = crashDirName + now + ".txt";

            try
            {
                if (!Directory.Exists(crashDirName))
                    Directory.CreateDirectory(crashDirName);
                using (var sw = new StreamWriter(fileName))
                {
                    sw.WriteLine(exception.ToString());
                    sw.Close();
                }
                
            }
            catch
            {
                // Any failure to create the folder or write the file is swallowed and reported
                // only as false.
                return false;
            }
            return true;
        }
    }
}
