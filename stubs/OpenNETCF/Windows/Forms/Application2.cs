// Stand-in for OpenNETCF.Windows.Forms.Application2 (Smart Device Framework): the message loop
// that applies message filters. Each member forwards to System.Windows.Forms.Application, whose
// filters Mono applies in every loop; a filter added here skips the messages of a modal dialog's
// loop, which Application2 does not pump.
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace OpenNETCF.Windows.Forms
{
    public static class Application2
    {
        public static string StartupPath
        {
            get { return Application.StartupPath; }
        }

        public static void Run(Form mainForm)
        {
            // An exception thrown by a window's handler leaves Application2's loop and Run, and so
            // reaches the program's unhandled-exception hook; Mono's loop would catch it and end
            // the application quietly, leaving the program's other threads without a window.
            Application.ThreadException += (sender, e) => ExceptionDispatchInfo.Capture(e.Exception).Throw();
            Application.Run(mainForm);
        }

        public static void AddMessageFilter(IMessageFilter filter)
        {
            Application.AddMessageFilter(new OwnLoopFilter(filter));
        }

        public static void DoEvents()
        {
            Application.DoEvents();
        }

        private sealed class OwnLoopFilter : IMessageFilter
        {
            private readonly IMessageFilter _filter;

            public OwnLoopFilter(IMessageFilter filter)
            {
                _filter = filter;
            }

            public bool PreFilterMessage(ref Message m)
            {
                foreach (Form form in Application.OpenForms)
                    if (form.Modal && form.Visible)
                        return false;
                return _filter.PreFilterMessage(ref m);
            }
        }
    }
}
