// Stand-in for OpenNETCF.Windows.Forms.Application2 (Smart Device Framework): the message loop
// that applies message filters. Mono's Application already applies the filters added to it, so
// each member forwards to System.Windows.Forms.Application.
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
            Application.AddMessageFilter(filter);
        }

        public static void DoEvents()
        {
            Application.DoEvents();
        }
    }
}
