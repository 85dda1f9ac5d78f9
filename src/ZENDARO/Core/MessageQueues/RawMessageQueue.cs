/*
 * Runs a single-consumer message pump. Callers enqueue raw messages, and each enqueue releases one
 * semaphore count. A background thread wakes once per count, takes one message off the queue,
 * parses it through the injected handler and raises OnMessageEvent. The queue and the
 * parse-and-raise step share one lock, so a producer waits while subscribers run. No more than 16
 * counts can be pending at a time, and a producer that finds the semaphore full keeps retrying
 * until the consumer frees a count.
 */
using ZENDARO.Common.MessageCenters;
using OpenNETCF.Threading;
using System;
using System.Collections.Generic;
using System.Threading;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;

namespace ZENDARO.Core.MessageQueues
{
    internal class RawMessageQueue : IRawMessageQueue
    {
        private Thread hwMessageThread;
        private readonly object syncRoot = new object();
        /// <summary>
        /// Starts at 0 with a maximum of 16, so each count matches one queued message that has not
        /// yet been flushed.
        /// </summary>
        private OpenNETCF.Threading.Semaphore semaphore;
        /// <summary>
        /// Nothing in this class ever sets this event, so the timed wait on it acts as a 10 ms
        /// pause between release retries.
        /// </summary>
        private AutoResetEvent semaphoreEvent = new AutoResetEvent(false);
        private EventHandler messageEvent;

        internal RawMessageQueue(IRawMessageHandler messageHandler)
        {
            MessageHandler = messageHandler;

            //Messages semaphore: Only allows 16 messages on queue
            semaphore = new OpenNETCF.Threading.Semaphore(0, 16);

            MessageQueue = new Queue<IRawMessage>(18);
            //This is the main message thread
            hwMessageThread = new Thread(() =>
            {
                // Loops for the life of the process; IsBackground keeps it from holding the
                // process open at exit.
                while (true)
                {
                    semaphore.WaitOne();
                    FlushQueue();
                }
            })
            {
                IsBackground = true,
                Name = "MessageThread"
            };
            hwMessageThread.Start();
        }
        ~RawMessageQueue()
        {
            ZENDARO.Common.Extensions.Semaphore.TryRelease(semaphore);
        }
        internal IRawMessageHandler MessageHandler { get; set; }
        public Queue<IRawMessage> MessageQueue { get; set; }

        private void FlushQueue()
        {
            // The message is parsed and subscribers are invoked while the lock is held, so
            // EnqueueRawData blocks until those handlers return.
            lock (syncRoot)
            {
                // Guards against a count arriving with nothing left to take, so Dequeue never
                // throws on an empty queue.
                if(MessageQueue.Count ==0)
                {
                    return;
                }
                var msg = MessageQueue.Dequeue();
                ParseHWMessage(msg);
            }
        }
        private void ParseHWMessage(IRawMessage rawMessage)
        {
            var arg = MessageHandler.Parse(rawMessage);
            FireMessageEvent(arg);
        }

        public void InjectRawMessageData(object sender, EventArgs e)
        {
            EnqueueRawData(new RawMessage(e.GetType(), e));
        }

        private void EnqueueRawData(IRawMessage pcMessage)
        {
            lock (syncRoot)
            {
                MessageQueue.Enqueue(pcMessage);
            }
            // If TryRelease fails, for example because 16 counts are already pending, this retries
            // every 10 ms until the consumer takes one. The message itself is already in the
            // queue.
            bool LinuxPatch = true;
            while(LinuxPatch)
            {
                LinuxPatch = !ZENDARO.Common.Extensions.Semaphore.TryRelease(semaphore);
                if (LinuxPatch)
                {
                    semaphoreEvent.WaitOne(10, false);
                }
            }
        }
        private void FireMessageEvent(EventArgs arg)
        {
            messageEvent?.Invoke(this, arg);
        }

        public event EventHandler OnMessageEvent
        {
            add { messageEvent += value; }
            remove { messageEvent -= value; }
        }
    }
}
