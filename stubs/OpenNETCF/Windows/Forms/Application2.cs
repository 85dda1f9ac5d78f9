// Stand-in for OpenNETCF.Windows.Forms.Application2 (Smart Device Framework): the message loop
// that applies message filters. Each member forwards to System.Windows.Forms.Application, whose
// filters Mono applies in every loop; a filter added here skips the messages of a modal dialog's
// loop, which Application2 does not pump.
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
