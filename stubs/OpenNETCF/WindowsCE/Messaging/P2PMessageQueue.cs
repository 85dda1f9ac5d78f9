// Stand-in for OpenNETCF.WindowsCE.Messaging.P2PMessageQueue, Message and ReadWriteResult (Smart
// Device Framework): Windows CE point-to-point message queues. Every end opened under one name in
// this process shares one FIFO of at most maxMessages messages of at most maxMessageLength bytes.
// Send waits while the queue is full; Receive waits for a message and puts exactly its bytes into
// MessageBytes. When a message arrives, each read end raises DataOnQueueChanged on a pool thread.
using System;
using System.Collections.Generic;
using System.Threading;

namespace OpenNETCF.WindowsCE.Messaging
{
    public enum ReadWriteResult
    {
        Success = 0,
        OK = Success,
        Timeout,
        BufferFail
    }

    public class Message
    {
        public Message()
        {
        }

        public Message(byte[] bytes)
        {
            MessageBytes = bytes;
        }

        public byte[] MessageBytes { get; set; }
    }

    public class P2PMessageQueue
    {
        private static readonly Dictionary<string, SharedQueue> Queues = new Dictionary<string, SharedQueue>();
        private readonly SharedQueue _queue;
        /// <summary>
        /// In this stub the flag only picks which ends get DataOnQueueChanged: Send and Receive
        /// work on every end, unlike Windows CE, where a queue handle opened for reading cannot
        /// write and one opened for writing cannot read.
        /// </summary>
        private readonly bool _readAccess;

        public P2PMessageQueue(bool readAccess, string name, int maxMessageLength, int maxMessages, out bool createdNew)
        {
            _readAccess = readAccess;
            lock (Queues)
            {
                createdNew = !Queues.TryGetValue(name, out _queue);
                if (createdNew)
                    Queues[name] = _queue = new SharedQueue(name, maxMessageLength, maxMessages);
                _queue.Ends.Add(this);
            }
        }

        public event EventHandler DataOnQueueChanged;

        public int MessagesInQueueNow
        {
            get { lock (_queue) return _queue.Messages.Count; }
        }

        public ReadWriteResult Send(Message msg)
        {
            if (msg.MessageBytes.Length > _queue.MaxMessageLength) return ReadWriteResult.BufferFail;
            List<P2PMessageQueue> readers;
            lock (_queue)
            {
                while (_queue.Messages.Count >= _queue.MaxMessages)
                    Monitor.Wait(_queue);
                _queue.Messages.Enqueue((byte[])msg.MessageBytes.Clone());
                Monitor.PulseAll(_queue);
            }
            lock (Queues) readers = _queue.Ends.FindAll(end => end._readAccess);
            foreach (var reader in readers)
                ThreadPool.QueueUserWorkItem(state => reader.RaiseDataOnQueueChanged());
            return ReadWriteResult.Success;
        }

        public ReadWriteResult Receive(Message msg)
        {
            return Receive(msg, Timeout.Infinite);
        }

        public ReadWriteResult Receive(Message msg, int timeoutMs)
        {
            int deadline = Environment.TickCount + timeoutMs;
            lock (_queue)
            {
                while (_queue.Messages.Count == 0)
                {
                    int left = timeoutMs == Timeout.Infinite ? Timeout.Infinite : Math.Max(0, deadline - Environment.TickCount);
                    if (!Monitor.Wait(_queue, left)) return ReadWriteResult.Timeout;
                }
                msg.MessageBytes = _queue.Messages.Dequeue();
                Monitor.PulseAll(_queue);
            }
            return ReadWriteResult.Success;
        }

        public void Purge()
        {
            lock (_queue)
            {
                _queue.Messages.Clear();
                Monitor.PulseAll(_queue);
            }
        }

        // The queue goes away with its last end.
        public void Close()
        {
            lock (Queues)
            {
                _queue.Ends.Remove(this);
                if (_queue.Ends.Count == 0) Queues.Remove(_queue.Name);
            }
        }

        private void RaiseDataOnQueueChanged()
        {
            var handler = DataOnQueueChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private sealed class SharedQueue
        {
            public readonly string Name;
            public readonly int MaxMessageLength;
            public readonly int MaxMessages;
            public readonly Queue<byte[]> Messages = new Queue<byte[]>();
            public readonly List<P2PMessageQueue> Ends = new List<P2PMessageQueue>();

            public SharedQueue(string name, int maxMessageLength, int maxMessages)
            {
                Name = name;
                MaxMessageLength = maxMessageLength;
                MaxMessages = maxMessages;
            }
        }
    }
}
