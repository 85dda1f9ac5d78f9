/*
 * Runs one remote console session for one accepted TcpClient. The constructor starts an Init
 * thread that greets the client, obtains a service name and registers the client in TelnetServer's
 * shared table. Init then starts a Run thread that reads lines, splits them on spaces and hands
 * them to ParseCommand. Option handlers do not act during parsing. They enqueue actions on
 * _taskQueue, and ParseCommand runs those actions after Parse returns, passing the parser in. The
 * static IsLogOn flag is shared by all sessions and records only the latest outcome.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ZENDARO.Remoting
{
    class BackForth
    {
        /// <summary>
        /// Set true when a session registers and false when a session's Init fails. Every instance
        /// writes to this one field.
        /// </summary>
        public static bool IsLogOn;

        private readonly TcpClient _tcpClient;
        private readonly Queue<Action<ZENDARO.Common.Remoting.Options>> _taskQueue = new Queue<Action<ZENDARO.Common.Remoting.Options>>();
        private StreamReader _streamInput;
        private StreamWriter _streamOutput;
        private Func<string, string> _callback;
        private string _serviceName;


        /// <summary>
        /// Builds the option set bound to this session's task queue. When null, Run uses
        /// OptionHelper's default factory.
        /// </summary>
        private readonly Func<Queue<Action<ZENDARO.Common.Remoting.Options>>, ZENDARO.Common.Remoting.Options> _optionFactory;

        /// <summary>
        /// Until Run installs OptionHelper.CommandProcessor, no command is treated as preprocessed.
        /// </summary>
        private Func<string[], bool> _commandPreprocessor = command => false;

        public Func<string, string> Callback
        {
            get { return _callback; }
            set { _callback = value; }
        }

        public string ServiceName
        {
            get { return _serviceName; }
            set { _serviceName = value; }
        }

        public BackForth(TcpClient c, Func<string, string> callback, Func<Queue<Action<ZENDARO.Common.Remoting.Options>>, ZENDARO.Common.Remoting.Options> optionFactory)
        {
            _optionFactory = optionFactory;
            // A null callback fails before any thread starts.
            if (callback == null) throw new NullReferenceException("callback parameter is null");
            Callback = callback;
            _tcpClient = c;
            // Setup runs on a background thread, so the constructor returns to the accept loop at
            // once.
            var initThread = new Thread(Init) { IsBackground = true, Name = "Init Thread" };
            initThread.Start();
        }

        private string GetUserServiceRequest()
        {
            // Handshaking algorithms
            try
            {
                // A failed prompt write is ignored. The read below still waits for the client.
                _streamOutput.WriteLine("Press Enter to start...");
                _streamOutput.Flush();
            }
            catch (System.IO.IOException ex)
            {
            }

            _streamInput.ReadLine();

            // The content of the line is discarded, and the session always asks for the "LOG"
            // service.
            return "LOG";
        }

        private void Init()
        {
            try
            {
                // Get the streams from the TcpClient
                _streamInput = new StreamReader(_tcpClient.GetStream());
                _streamOutput = new StreamWriter(_tcpClient.GetStream());
                _streamOutput.WriteLine("Welcome to Remote Command Line Control Console!");

                ServiceName = GetUserServiceRequest();
                // TelnetServer registers "LOG", so this loop ends on its first check.
                while (!TelnetServer.ServiceNames.Contains(ServiceName))
                {
                    _streamOutput.WriteLine("ERR - Invalid ServiceName!");
                    ServiceName = GetUserServiceRequest();
                }
                                
                IsLogOn = true;
                // Hashtable.Add throws if this client is already a key. The catch below then
                // undoes the registration.
                TelnetServer.ServicesNameByConnections.Add(_tcpClient, ServiceName);
                TelnetServer.SendSysMsg("** Connected to " + ServiceName);
                _streamOutput.WriteLine("Enter -Help or -H to see a list of all commands");
                _streamOutput.WriteLine("e.g. Enter -t to turn on tracing, enter -t- to turn off Tracing\r\n");
                _streamOutput.Flush();

                var r = new Thread(Run) { IsBackground = true, Name = "Run Thread" };
                r.Start();
            }
            catch (Exception ex)
            {
                IsLogOn = false;
                TelnetServer.ServicesNameByConnections.Remove(_tcpClient);
            }
        }

        private void Run()
        {
            // Caller is thread-static, so GetWriter on this thread targets this session.
            TelnetServer.Caller = _tcpClient;
            _commandPreprocessor = OptionHelper.CommandProcessor;
            var optionParser = _optionFactory == null ? OptionHelper.GetDefaultOptionsFactory().Invoke(_taskQueue) :
                               _optionFactory.Invoke(_taskQueue);

            // Default Tracing Enabled
            ParseCommand(new[] { "-t" }, optionParser);

            var waitHandle = new AutoResetEvent(false);
            try
            {
                while (true)
                {
                    // Nothing signals this event, so the wait is a 30 ms pause before each read.
                    waitHandle.WaitOne(30, false);

                    // Read returns -1 at end of stream, and Convert.ToChar(-1) throws. That
                    // exception ends the loop and the thread.
                    var data = _streamInput.Read();
                    var t = Convert.ToChar(data);
                    var msg = _streamInput.ReadLine();
                    // The first character is joined back to the rest of the line. For example, "-w
                    // *IDN?" splits into ["-w", "*IDN?"].
                    var s = t + msg;
                    var cmd = s.Split(' ');
                    ParseCommand(cmd, optionParser);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        private void ParseCommand(string[] command, ZENDARO.Common.Remoting.Options optionParser)
        {
            // When the preprocessor handles the command, option parsing is skipped.
            if (_commandPreprocessor(command)) return;

            // Each item Parse returns is reported as unknown to the session's service.
            foreach (var f in optionParser.Parse(command))
            {
                TelnetServer.SendToAll(ServiceName, string.Format("{0} is unknown", f));
            }

            // The queued actions run in order on this session's Run thread, after the whole
            // command is parsed.
            while (_taskQueue.Count > 0)
            {
                _taskQueue.Dequeue().Invoke(optionParser);
            }
        }
    }

}
