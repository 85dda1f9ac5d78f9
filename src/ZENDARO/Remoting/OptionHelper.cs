/*
 * Provides the command preprocessor and the option-set factories used by BackForth.
 * CommandProcessor takes "-w" commands away from option parsing and forwards the rest of the line
 * to the SCPI handler. Each factory returns a delegate that builds a new Options set bound to the
 * caller's task queue. The handlers only enqueue work, and BackForth runs that work after parsing.
 * The launcher factory offers only the trace and help options from the default set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using ZENDARO.Common.Threading;


namespace ZENDARO.Remoting
{
    public class OptionHelper
    {
        public static bool CommandProcessor(string[] command)
        {
            // Only "-w" followed by at least one word is taken here. A bare "-w" goes to the
            // option parser.
            if (command[0].Equals("-w") && command.Length > 1)
            {
                // The words are rejoined with single spaces and terminated with a newline and a
                // NUL. For example, ["-w", "MEAS:VOLT?", "1"] becomes "MEAS:VOLT? 1\n\0".
                var b = new StringBuilder(command[1]);
                for (var i = 2; i < command.Length; i++)
                {
                    b.Append(" ");
                    b.Append(command[i]);
                }
                b.Append("\n\0");
                // The handler is the one set through TelnetServer.SetScpiParserHandler.
                TelnetServer.Instance.ScpiHandler(b.ToString());
                return true;
            }
            return false;
        }

        public static Func<Queue<Action<ZENDARO.Common.Remoting.Options>>, ZENDARO.Common.Remoting.Options> GetDefaultOptionsFactory()
        {
            // Each call of the returned delegate builds a fresh option set tied to the queue
            // passed in, so every session has its own set.
            Func<Queue<Action<ZENDARO.Common.Remoting.Options>>, ZENDARO.Common.Remoting.Options> optionFactory =
                taskQueue =>
                {
                    ZENDARO.Common.Remoting.Options options;
                    var op =
                        new ZENDARO.Common.Remoting.Options
                        {
                            {"b|Heartbeatoff", "Stop the application heartbeat", v => { taskQueue.Enqueue(option => TelnetServer.SendStopHeartbeat()); TelnetServer.SendToAll("LOG", "Heartbeat stopped"); }},
                            {"r|Reset", "Reset the fail count at launcer", v => taskQueue.Enqueue(option =>
                            {
                                // The result is ignored, so the confirmation below is sent even
                                // when no launcher window exists.
                                LauncherProxy.ResetStartUpFailCounter();
                                TelnetServer.SendToAll("LOG", "Reset fail_count to zero");
                            })},
                            {"i|Increment", "Increment the fail count by one at launcer", v => taskQueue.Enqueue(option =>
                            {
                                LauncherProxy.IncrementStartUpFailCounter();
                                TelnetServer.SendToAll("LOG", "Forced fail_count++");
                            })},
                            {"c|Count", "Get application lauch fail count", v => taskQueue.Enqueue(option =>
                            {
                                // This reports the locally stored count set through
                                // LauncherProxy.InitializeStartupFailCounter. It does not query
                                // the launcher.
                                var count = LauncherProxy.StartupFailCount.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                TelnetServer.SendToAll("LOG", count);
                            })}
                            , {"t|T", "Trace On or Off", v =>
                            {
                                // A null value means off. The console's hint gives -t- for turning
                                // tracing off. The flag is captured here, so the queued action
                                // uses this parse's value.
                                var traceOn = v != null;
                                taskQueue.Enqueue(option =>
                                          {
                                              if (traceOn)
                                                  TcpTraceListener.InstallTcpTraceListener();
                                              else
                                                  TcpTraceListener.UnInstallTcpTraceListener();
                                              TelnetServer.SendToAll("LOG", traceOn ? "Trace On" : "Trace Off");
                                          });
                            } }
                            , {"h|H|Help", "Help", v =>
                            {
                                taskQueue.Enqueue(option =>
                                                      {
                                                          // GetWriter prefers the calling session's writer, so
                                                          // help goes to the client that asked for it.
                                                          var log = TelnetServer.GetWriter("LOG");
                                                          if (log != null)
                                                          {
                                                              // WriteOptionDescriptions receives the set the
                                                              // action is invoked with, which is the one that
                                                              // parsed the command.
                                                              option.WriteOptionDescriptions(log);
                                                              // The writer is a new StreamWriter over the client's
                                                              // stream. Without the flush, the buffered help text
                                                              // would not be sent.
                                                              log.Flush();
                                                          }
                                                      });
                            } }
                        };
                    options = op;
                    return options;
                };
            return optionFactory;
        }

        /// <summary>
        /// The launcher variant. It leaves out the heartbeat and fail-counter options and keeps
        /// only trace and help.
        /// </summary>
        public static Func<Queue<Action<ZENDARO.Common.Remoting.Options>>, ZENDARO.Common.Remoting.Options> GetLauncherOptionsFactory()
        {
            Func<Queue<Action<ZENDARO.Common.Remoting.Options>>, ZENDARO.Common.Remoting.Options> optionFactory =
                taskQueue =>
                {
                    var op =
                        new ZENDARO.Common.Remoting.Options
                            {
                                {
                                    "t|T", "Trace On or Off", v =>
                                                              {
                                                                  // Same rule as in the default set: a null value
                                                                  // turns tracing off.
                                                                  var traceOn = v != null;
                                                                  taskQueue.Enqueue(option =>
                                                                                        {
                                                                                            if (traceOn)
                                                                                                TcpTraceListener.InstallTcpTraceListener();
                                                                                            else
                                                                                                TcpTraceListener.UnInstallTcpTraceListener();
                                                                                            TelnetServer.SendToAll("LOG", traceOn ? "Trace On" : "Trace Off");
                                                                                        });
                                                              }
                                    }
                                , 
                                {
                                    "h|H|Help", "Help", v =>
                                                        {
                                                            taskQueue.Enqueue(option =>
                                                            {
                                                                // With no LOG session available, nothing is written.
                                                                var log = TelnetServer.GetWriter("LOG");
                                                                if (log != null)
                                                                {
                                                                    option.WriteOptionDescriptions(log);
                                                                    log.Flush();
                                                                }
                                                            });
                                                        }
                                }
                            };
                    return op;
                };
            return optionFactory;
        }
    }
}
