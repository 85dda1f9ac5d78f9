// Stand-in for Microsoft.WindowsCE.Forms.MessageWindow (.NET Compact Framework): an invisible
// window that other code finds by its Text and sends messages to. Here a window with a Text
// listens on a TCP port of the loopback address, written with the process id in a file named by
// the Text under the temp folder; its Handle is that port. SendMessage hands a message to a window
// of this process directly, to a control of this process through its WndProc, and to a window of
// another process on this machine through its port; it returns once WndProc has run, like the
// Win32 SendMessage. WndProc runs on the thread that built the window when that is a Windows Forms
// thread, else on the thread that delivers the message.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("OpenNETCF")]

namespace Microsoft.WindowsCE.Forms
{
    public class MessageWindow
    {
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "MessageWindow");
        private static readonly Dictionary<IntPtr, MessageWindow> Windows = new Dictionary<IntPtr, MessageWindow>();
        private readonly SynchronizationContext _thread;
        private TcpListener _listener;
        private string _text;

        public MessageWindow()
        {
            _thread = SynchronizationContext.Current as WindowsFormsSynchronizationContext;
        }

        /// <summary>The title other processes find this window by.</summary>
        public string Text
        {
            get { return _text; }
            set
            {
                if (_listener == null)
                {
                    _listener = new TcpListener(IPAddress.Loopback, 0);
                    _listener.Start();
                    lock (Windows) Windows[Hwnd] = this;
                    new Thread(Listen) { IsBackground = true, Name = "MessageWindow " + value }.Start();
                    AppDomain.CurrentDomain.ProcessExit += (o, e) => Unregister();
                }
                Unregister();
                _text = value;
                Directory.CreateDirectory(Folder);
                File.WriteAllText(Path.Combine(Folder, _text), Hwnd + " " + Process.GetCurrentProcess().Id);
            }
        }

        internal IntPtr Hwnd
        {
            get { return _listener == null ? IntPtr.Zero : (IntPtr)((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        protected virtual void WndProc(ref Message m)
        {
        }

        public static void SendMessage(ref Message m)
        {
            MessageWindow window;
            lock (Windows) Windows.TryGetValue(m.HWnd, out window);
            if (window != null)
                window.Deliver(ref m);
            else if ((long)m.HWnd > 0 && (long)m.HWnd <= IPEndPoint.MaxPort)
                SendToPort(m);
            else
                SendToControl(m);
        }

        private static void SendToPort(Message m)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, (int)m.HWnd);
                    var stream = client.GetStream();
                    var writer = new BinaryWriter(stream);
                    writer.Write(m.Msg);
                    writer.Write(m.WParam.ToInt64());
                    writer.Write(m.LParam.ToInt64());
                    writer.Flush();
                    stream.ReadByte();
                }
            }
            catch (Exception e) when (e is SocketException || e is IOException)
            {
                // No window listens there any more: like a message to a closed window, it is lost.
            }
        }

        private static void SendToControl(Message m)
        {
            var control = Control.FromHandle(m.HWnd);
            if (control == null) return;
            var wm = System.Windows.Forms.Message.Create(m.HWnd, m.Msg, m.WParam, m.LParam);
            var wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            control.Invoke((MethodInvoker)(() => wndProc.Invoke(control, new object[] { wm })));
        }

        /// <summary>The handle of the window with this Text on this machine, or zero.</summary>
        internal static IntPtr FindWindow(string text)
        {
            try
            {
                var fields = File.ReadAllText(Path.Combine(Folder, text)).Split(' ');
                Process.GetProcessById(int.Parse(fields[1]));
                return (IntPtr)long.Parse(fields[0]);
            }
            catch (Exception)
            {
                // No file, or its process has ended: no such window.
                return IntPtr.Zero;
            }
        }

        private void Deliver(ref Message m)
        {
            var copy = m;
            if (_thread != null)
                _thread.Send(state => WndProc(ref copy), null);
            else
                WndProc(ref copy);
            m = copy;
        }

        private void Listen()
        {
            while (true)
            {
                using (var client = _listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var reader = new BinaryReader(stream);
                    Message m;
                    try
                    {
                        m = new Message { HWnd = Hwnd, Msg = reader.ReadInt32() };
                        m.WParam = (IntPtr)reader.ReadInt64();
                        m.LParam = (IntPtr)reader.ReadInt64();
                    }
                    catch (IOException)
                    {
                        continue; // the sender went away before the whole message came
                    }
                    Deliver(ref m);
                    try { stream.WriteByte(0); } catch (IOException) { }
                }
            }
        }

        private void Unregister()
        {
            if (_text != null && FindWindow(_text) == Hwnd)
                File.Delete(Path.Combine(Folder, _text));
        }
    }
}
