using System;
using System.Collections.Generic;
using System.Threading;
using ZENDARO.CommonApp.SCPI.Parser;
using SonicMsgQueues;

namespace ZENDARO.CommonApp.SCPI.ExecutionControl
{
    /// <summary>
    /// Performs execution & control of received commands.
    /// </summary>
    public static class cExecutionControl
    {
        /// <summary>
        /// Guards swapping the command tables against lookups from another thread.
        /// </summary>
        private static Mutex mut             = new Mutex();

        private static IScpiCommands scpiCommands   = null;
        private static IScpiCommands commonCommands = null;
        private static IScpiCommands baseCommands   = null;


        private const int MaxNumOfOutputPendingMessage = 20;

        private static readonly Queue<string> OutMessageQueue = new Queue<string>(MaxNumOfOutputPendingMessage);


        /// <summary>
        /// GUI interface will call this to kick off all Scpi commands.
        /// </summary>
        public static IScpiCommands ScpiCommands
        {
            set
            {
                mut.WaitOne();
                scpiCommands = value;
                mut.ReleaseMutex();
            }
        }

        /// <summary>
        /// GUI interface will call this to kick off all Common commands.
        /// </summary>
        public static IScpiCommands CommonCommands
        {
            set
            {
                mut.WaitOne();
                commonCommands = value;
                mut.ReleaseMutex();
            }
        }

        public static IScpiCommands BaseCommands
        {
            set
            {
                mut.WaitOne();
                baseCommands = value;
                mut.ReleaseMutex();
            }
        }

        /// <summary>
        /// Indicates if there is an output message waiting to be processed.
        /// If no, query response can be output directly instead of queueing into the message queue.
        /// </summary>
        public static bool OutputMessagePending { get; set; }

        /// <summary>
        /// This is the central function of the SCPI handler.  It lookups the corresponding Scpi
        /// command of the message, validates its format and parameters, and then performs the 
        /// following actions if conditions are met.
        /// </summary>
        /// <param name="ProgramMessageUnit"></param>
        /// <returns></returns>
        public static cParser.eStatus ProgramMessageUnitHandler(cProgramMessageUnit ProgramMessageUnit)
        {
            
            cParser.eStatus error = cParser.eStatus.None;
            Func<object[], cParser.eStatus> execution = null;

            // Common headers must be a single header and are searched only in the common table.
            if (ProgramMessageUnit.CommonHeader)
            {
                if (ProgramMessageUnit.ProgramHeaderList.Count != 1)
                    return cParser.eStatus.CommandError;

                // The null check runs before the mutex is taken, so a table cleared in between
                // yields a null dereference inside Lookup.
                if (commonCommands != null)
                {
                    mut.WaitOne();
                    execution = commonCommands.Lookup(ProgramMessageUnit.ProgramHeaderList);
                    mut.ReleaseMutex();
                }
            }
            else
            {
                // The base table is searched first, so its entries take precedence over the SCPI
                // table for the same header.
                if (baseCommands != null)
                {
                    mut.WaitOne();
                    execution = baseCommands.Lookup(ProgramMessageUnit.ProgramHeaderList);
                    mut.ReleaseMutex();
                }
                if ((execution == null) && (scpiCommands != null))
                {
                    mut.WaitOne();
                    execution = scpiCommands.Lookup(ProgramMessageUnit.ProgramHeaderList);
                    mut.ReleaseMutex();
                }
            }

            if (execution == null)
                return cParser.eStatus.CommandError;


            try
            {
                // The message unit is passed as the single element of an object array.
                error = execution(new object[] { ProgramMessageUnit });
            }

            catch { error = cParser.eStatus.CommandError; }

            if (error != cParser.eStatus.None)
            {
                return error;
            }

            return error;
        }

        /// <summary>
        /// Purge the current message queue and then write the pending queue to the queue.
        /// This is intended to make sure the previous responses are deleted before sending new responses.
        /// (i.e. SET?;*OPC?) 
        /// </summary>
        public static void FlushQueue()
        {
            // Nothing is held, so the output queue is left untouched and OutputMessagePending
            // keeps its value.
            if (OutMessageQueue.Count == 0)
                return;

            TmcMessageQueue.Instance.Purge_MsgOutQueue();
            TmcMessageQueue.Instance.Write_MsgOutQueue(OutMessageQueue.ToCharArray());

            OutMessageQueue.Clear();
            OutputMessagePending = false;
        }

        public static event EventHandler QueryResponseEvent;

        /// <summary>
        /// The sender argument carries the reply string itself, not the raising object.
        /// </summary>
        public static void RaiseQueryResponseEvent(string queryResult)
        {
            var handler = QueryResponseEvent;
            if (handler != null)
            {
                handler(queryResult, EventArgs.Empty);
            }
        }

        /// <summary>
        /// When a query command is called, the results string will be put into the queue
        /// if some there is a pending message queue.  Otherwise, it will be sent out directly.
        /// </summary>
        /// <param name="ResponseMsg"></param>
       public static void QueryResponse(char[] ResponseMsg)
        {
            //A message such as SNOZZLE:NAME? returns empty string which doesn't get put into the queue
            if (ResponseMsg.Length == 0)
                ResponseMsg = new[] {' '};

            RaiseQueryResponseEvent(new string(ResponseMsg));

            // Without pending output the reply replaces the output queue contents at once;
            // otherwise it waits for FlushQueue.
            if (!OutputMessagePending)
                {
                    OutMessageQueue.Enqueue(new string(ResponseMsg));
                    TmcMessageQueue.Instance.Purge_MsgOutQueue();
                    TmcMessageQueue.Instance.Write_MsgOutQueue(OutMessageQueue.ToCharArray());
                    OutMessageQueue.Clear();
                }
                else
                {
                    // The queue has an initial capacity of 20 but no limit, so held replies keep
                    // growing until flushed.
                    OutMessageQueue.Enqueue(new string(ResponseMsg));
                }
          }
       
        /// <summary>
        /// Joins and empties the queue with ';' between entries, e.g. "1", "ON" becomes "1;ON".
        /// </summary>
        private static char[] ToCharArray(this Queue<string> outputMsgQueue)
        {
            var msg = string.Empty;

            while (outputMsgQueue.Count > 0)
                msg += outputMsgQueue.Dequeue() + ";";

            // Drops the trailing ';'; an empty queue yields an empty array.
            if (msg.Length >= 1)
                msg = msg.Remove(msg.Length - 1, 1);

            return msg.ToCharArray();
        }
    }
}
