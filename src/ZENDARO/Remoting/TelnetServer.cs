/*
 * Accepts remote console clients on a background thread, polling every 400 ms, and hands each one
 * to a new BackForth session. The static tables are shared by all sessions: ServiceNames holds the
 * valid service names, and ServicesNameByConnections maps each client to its service. The static
 * send helpers copy the client keys, write to each matching client, and remove any client whose
 * write throws. These tables are created only when the listen thread starts, so BeginListen must
 * run before the send helpers are used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ZENDARO.Remoting
{
    public class TelnetServer
    {
        /// <summary>
        /// Keys are TcpClient objects and values are service name strings. Sessions add entries,
        /// and failed sends remove them.
        /// </summary>
        internal static Hashtable ServicesNameByConnections;
        /// <summary>
        /// Only the keys matter, holding the accepted service names "SCPI" and "LOG". The values
        /// are placeholder objects.
        /// </summary>
        internal static Hashtable ServiceNames;
        public static readonly TelnetServer Instance = new TelnetServer();

        /// <summary>
        /// Set and used only on the listen thread.
        /// </summary>
        [ThreadStatic] private static TcpListener _server;
        // The client of the session whose commands run on this thread.
        [ThreadStatic] internal static TcpClient Caller;
        private Thread _listenThread;

        private Func<string, string> _callBack;

        public Func<string, string> Callback
        {
            get { return _callBack; }
            set { _callBack = value; }
        }

        private Action _warmReboot;

        public Action WarmReboot
        {
            get { return _warmReboot; }
            set { _warmReboot = value; }
        }

        private static Action _heartbeatAction;

        public static Action HeartbeatAction
        {
            // Only SendStopHeartbeat reads the action. When none is set, the request does nothing.
            private get { return _heartbeatAction; }
            set { _heartbeatAction = value; }
        }

        public static void SendStopHeartbeat()
        {
            if(HeartbeatAction != null) HeartbeatAction.Invoke();
        }

        public static void SendSysMsg(string msg)
        {
            // Iteration runs over a copy of the keys, so removing a client in the catch does not
            // disturb the loop.
            var keys = new TcpClient[ServicesNameByConnections.Count];
            ServicesNameByConnections.Keys.CopyTo(keys, 0);

            foreach (var tc in keys)
            {
                try
                {
                    // Blank or whitespace-only messages are never sent.
                    if (msg.Trim() == "" || tc == null) continue;

                    // Each send wraps the client's stream in a new writer and flushes it at once.
                    var messageWriter = new StreamWriter(tc.GetStream());
                    messageWriter.WriteLine(msg);
                    messageWriter.Flush();
                    messageWriter = null;
                }
                catch (Exception mmException)
                {
                    // If the user has left us, remove him from the hashtable
                    ServicesNameByConnections.Remove(tc);
                }
            }
        }

        public static void SendToAll(string name, string msg)
        {
            var keys = new TcpClient[ServicesNameByConnections.Count];
            ServicesNameByConnections.Keys.CopyTo(keys, 0);

            foreach (var tc in keys)
            {
                try
                {
                    // The static Equals also handles a client whose entry was removed in the
                    // meantime. Only clients of the named service receive the message.
                    if (!Equals(ServicesNameByConnections[tc], name)) continue;
                    if (msg.Trim() == "" || tc == null) continue;

                    var messageWriter = new StreamWriter(tc.GetStream());
                    // The text is sent with a leading space.
                    messageWriter.WriteLine(" " + msg);
                    messageWriter.Flush();
                    messageWriter = null;
                }
                catch (Exception mmException)
                {
                    // The name is read before removal so the other clients can be told. SendSysMsg
                    // may itself remove further dead clients.
                    var UserName = (string)ServicesNameByConnections[tc];
                    SendSysMsg("** " + UserName + " ** HAS LEFT US.");
                    // If the user has left us, remove him from the hashtable
                    ServicesNameByConnections.Remove(tc);
                }
            }
        }

        public static StreamWriter GetWriter(string name)
        {
            var keys = new TcpClient[ServicesNameByConnections.Count];
            ServicesNameByConnections.Keys.CopyTo(keys, 0);
            // A session that asks (for help) gets its own writer.
            if (Caller != null && Equals(ServicesNameByConnections[Caller], name)) keys = new[] { Caller };
            StreamWriter writer = null;

            foreach (var tc in keys)
            {
                try
                {
                    if (!Equals(ServicesNameByConnections[tc], name)) continue;
                    // The first matching client wins. The writer is returned unflushed, so the
                    // caller must Flush it.
                    writer = new StreamWriter(tc.GetStream());
                    break;
                }
                catch (Exception mmException)
                {
                    var UserName = (string)ServicesNameByConnections[tc];
                    SendSysMsg("** " + UserName + " ** HAS LEFT US.");
                    // If the user has left us, remove him from the hashtable
                    ServicesNameByConnections.Remove(tc);
                }
            }
            // Returns null when no client of that service can be reached.
            return writer;
        }

        public void BeginListen(Func<string, string> callBack)
        {
            // Uses port 1234 and no option factory, so sessions use OptionHelper's default option
            // set.
            BeginListen(1234, callBack, null);
        }

        private Action<string> _scpiHandler;

        public Action<string> ScpiHandler
        {
            get { return _scpiHandler; }
            private set { _scpiHandler = value; }
        }

        public void SetScpiParserHandler(Action<string> handler)
        {
            ScpiHandler = handler;
        }

        /// <summary>
        /// The event source is taken as the query text and echoed to the LOG sessions.
        /// </summary>
        public void SetScpiQueryHandler(object source, EventArgs arg)
        {
            var query = (string)source;
            SendToAll("LOG", query);
        }

        public void BeginListen(int portNumber, Func<string, string> callBack, Func<Queue<Action<ZENDARO.Common.Remoting.Options>>, ZENDARO.Common.Remoting.Options> optionFactory)
        {
            // Stored for sessions, and each BackForth receives it.
            Callback = callBack;

            _listenThread = new Thread(() =>
            {
                // Nothing signals this event, so waiting on it only sets the polling pace.
                var waitHandle = new AutoResetEvent(false);

                TcpClient client;
                var serviceNames = new Hashtable(100);
                serviceNames.Add("SCPI", new object());
                serviceNames.Add("LOG", new object());
                // The tables are replaced each time a listen thread starts.
                ServiceNames = serviceNames;
                ServicesNameByConnections = new Hashtable(100);
                // Init TCPListener
                _server = new TcpListener(IPAddress.Any, portNumber);

                while (true)
                {
                    try
                    {
                        // polling interval of 400ms
                        waitHandle.WaitOne(400, false);
                        // Pending lets the loop check for a connection without blocking in
                        // AcceptTcpClient.
                        _server.Start();
                        if (_server.Pending() == false) continue;
                        client = _server.AcceptTcpClient();
                        // The session starts its own threads, so the instance is not kept here.
                        new BackForth(client, Callback, optionFactory);
                    }
                    catch (Exception ex)
                    {
                        // Any failure ends the listen thread, and no further clients are accepted.
                        return;
                    }
                }
            }) {IsBackground = true, Name = "Tcp Listener Thread"};

            _listenThread.Start();
        }
    }
}
