using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OpenNETCF.WindowsCE.Messaging;
using System.Threading;

namespace SonicMsgQueues
{
    /// <summary>
    /// Holds one queue message framed as a 4-byte length prefix followed by code page 1252 text,
    /// and builds it from raw bytes, a received Message or chars.
    /// </summary>
    public class tmcMessage
    {
        public int msgSize;
        public byte[] msgBytes;
        public char[] msgChars;
        public Message msg;

        // Tmc message size prepent constructor, create ByteArray (with sizeOfMsg prepended @0-3)
        public tmcMessage(int size, byte[] msg_Bytes)
        {
            // Gives msgSize the caller's size, not msg_Bytes.Length. msg_Bytes must be no longer
            // than size, or the copy after the prefix throws.
            PrependSizeToByteData(size, msg_Bytes);
        }

        // Tmc Response message size extractor constructor, read sizeOfMsg from byteArray and create .net Message msg
        public unsafe tmcMessage(Message message)
        {
            int msgByteCnt = message.MessageBytes.Count<byte>();
            byte[] msgBytes_P = new byte[msgByteCnt];
            message.MessageBytes.CopyTo(msgBytes_P, 0);

            // With fewer than 4 bytes received, nothing is parsed and msgSize stays 0.
            if (msgByteCnt >= sizeof(int))
            {
                fixed (byte* messagePtr2 = msgBytes_P)
                {
                    int* messagePtr = (int*)messagePtr2;

                    // Reads the prefix in native byte order, the same order PrependSizeToByteData
                    // writes it in, so both processes must share that order.
                    this.msgSize = *messagePtr++;
                    // The stated size cannot exceed the data actually received after the prefix
                    if (this.msgSize > msgByteCnt - sizeof(int))
                    {
                        // Example: a prefix of 100 with only 24 bytes received is cut to 20.
                        this.msgSize = msgByteCnt - sizeof(int);
                    }
                    // Now create the byte array
                    if (this.msgSize > 0)
                    {
                        this.msgBytes = new byte[this.msgSize];
                        byte* dataPtr = (byte*)messagePtr;
                        for (int i = 0; i < this.msgSize; i++)
                        {
                            this.msgBytes[i] = *dataPtr++;
                        }
                    }
                }
            }
            // When msgSize is 0, or the prefix is 0 or negative, msg, msgBytes and msgChars stay
            // null.
            if (this.msgSize > 0)
            {
                msg = new Message(this.msgBytes);
                this.msgChars = new char[this.msgBytes.Length];
                this.msgChars = Encoding.GetEncoding(1252).GetChars(this.msgBytes, 0, this.msgBytes.Length);
            }
        }

        // Constructor for Response to run message of char type ...
        public tmcMessage(char[] charMsg)
        {
            byte[] msgBytes;
            // A null or empty input builds nothing, leaving msgSize at 0, which Write_MsgOutQueue
            // relies on to skip sending.
            if ((charMsg != null) && (charMsg.Length > 0))
            {
                msgBytes = Encoding.GetEncoding(1252).GetBytes(charMsg);
                if ((msgBytes != null) && (msgBytes.Length > 0))
                    PrependSizeToByteData(msgBytes.Length, msgBytes);
            }
        }

        private unsafe void PrependSizeToByteData(int size, byte[] Msg_Bytes)
        {
            this.msgSize = size;
            int intSize = size;

            // Layout is 4 prefix bytes, then the data. Example: size 10 gives a 14-byte array with
            // the data at index 4.
            this.msgBytes = new byte[this.msgSize + 4];
            fixed (byte* localData = &this.msgBytes[0])
            {
                byte* lPtr = localData;
                byte* sPtr = (byte*)&intSize;
                *lPtr++ = *sPtr++;
                *lPtr++ = *sPtr++;
                *lPtr++ = *sPtr++;
                *lPtr++ = *sPtr;
            }
            //Now add the character data by copying it
            Msg_Bytes.CopyTo(this.msgBytes, 4);

            msg = new Message(this.msgBytes);
            this.msgChars = new char[this.msgBytes.Length];
            // Decodes the whole array, so the first four chars come from the length prefix rather
            // than the text.
            this.msgChars = Encoding.GetEncoding(1252).GetChars(this.msgBytes, 0, this.msgBytes.Length);
        }
    }

    /// <summary>
    /// TMC Message Queue instance
    /// </summary>
    /// 
    public sealed class TmcMessageQueue
    {
        private const Boolean WRITE_ONLY_QUEUE = false;
        private const Boolean READ_ONLY_QUEUE = true;
        private const int maxInMessages = 10;
        private const int maxOutMessages = 1;
        private byte[] responseBuffer;

        private Boolean bCreatedNew = false;
        /// <summary>
        /// Static initialisation opens all four queues and the mutex once per process, on first use
        /// of the type.
        /// </summary>
        private static readonly TmcMessageQueue _instance = new TmcMessageQueue();

        // These Buffers Must have the same size on both ImageViewProcess and IMT..
        private uint outBufferSize = 512 * 1024;        // Max Size of each Response in msgOutQue msg
        private uint inBufferSize = 512 * 1024;         // Max Size of each Query

        // TMC Response Message que objects
        // Input queue is responsible for writing Response Messages to Que
        // Output queue is responsible for reading Response Messages from Que
        private P2PMessageQueue msgOutQueue_Input = null;
        private P2PMessageQueue msgOutQueue_Output = null;

        // TMC Query Message que objects
        // Input queue is responsible for writing Query Messages to Que
        // Output queue is responsible for reading Query Messages from Que
        private P2PMessageQueue msgInQue_Input = null;
        private P2PMessageQueue msgInQue_Output = null;

        private Mutex _TmcSourceMutex = null;            // Properly place to put the mutex object

        /// <summary>
        /// Singleton Accessor for the  Message queue object
        /// </summary>
        /// 
        public static TmcMessageQueue Instance
        {
            // Gets the singleton instance of the tmcMessageQueue
            get
            {
                return _instance;
            }
        }
        private TmcMessageQueue()
        {
            this.responseBuffer = new byte[outBufferSize];
     
            // Each queue name is opened twice, a write end and a read end, so this process can
            // both send and receive on it. Another process opening the same name shares the queue.
            // bCreatedNew keeps only the result of the last open.
            msgOutQueue_Input = new P2PMessageQueue(WRITE_ONLY_QUEUE, "QueryResponseData", (int)outBufferSize,
                maxOutMessages, out bCreatedNew);
            msgOutQueue_Output = new P2PMessageQueue(READ_ONLY_QUEUE, "QueryResponseData", (int)outBufferSize,
                maxOutMessages, out bCreatedNew);

            msgInQue_Input = new P2PMessageQueue(WRITE_ONLY_QUEUE, "RemoteMsgInQue", (int)inBufferSize,
                maxInMessages, out bCreatedNew);
            msgInQue_Output = new P2PMessageQueue(READ_ONLY_QUEUE, "RemoteMsgInQue", (int)inBufferSize,
                maxInMessages, out bCreatedNew);
            // This mutex has no name, so it is shared only by threads of this process, not across
            // processes.
            _TmcSourceMutex = new Mutex();
        }

        /// <summary>
        /// TMC MsgInQueueDataChanged Event Handler method assignment
        /// NOTE: Event Handler Added/ defined on Msg Input Que object (msgInQue_Output)
        /// </summary>
        /// <param name="evtHdlr"></param>
        /// 
        public void SetHandler_MsgInQueueDataChanged(EventHandler evtHdlr)
        {
            // Handlers are only added, never removed, so each call adds one more subscription.
            msgInQue_Output.DataOnQueueChanged += evtHdlr;
        }

        /// <summary>
        /// TMC MsgOutQueueDataChanged Event Handler method assignment
        /// NOTE: Event Handler Added/ defined on Msg Output Que object (msgOutQueue_Output)
        /// </summary>
        /// <param name="evtHdlr"></param>
        /// 
        public void SetHandler_MsgOutQueueDataChanged(EventHandler evtHdlr)
        {
            msgOutQueue_Output.DataOnQueueChanged += evtHdlr;
        }

        public Mutex TmcSourceMutex
        {
            get { return _TmcSourceMutex; }
        }

        public ReadWriteResult Write_MsgInQueue(int sizeOfMsg, byte[] msgBuffer)
        {
            // The prefix states sizeOfMsg + 1. Example: sizeOfMsg 10 gives prefix 11 and a 15-byte
            // message. msgBuffer may hold at most sizeOfMsg + 1 bytes.
            tmcMessage tmcMsg = new tmcMessage(sizeOfMsg + 1, msgBuffer);
            Message msg = new Message(tmcMsg.msgBytes);
            msg.MessageBytes = tmcMsg.msgBytes;
            return msgInQue_Input.Send(msg);
        }

        public ReadWriteResult Read_MsgInQueue(ref tmcMessage tmcMsg)
        {
            // The receive buffer is sized to the queue's maximum so any message fits.
            byte[] msgBuffer = new byte[inBufferSize];
            Message msg = new Message(msgBuffer);
            ReadWriteResult rslt = msgInQue_Output.Receive(msg);
            if (rslt == ReadWriteResult.Success)
            {
                // tmcMsg is replaced only on success; otherwise the caller's reference is left as
                // it was.
                tmcMsg = new tmcMessage(msg);
            }
            return rslt;
        }

        // TMC Response message Methods
        public void Write_MsgOutQueue(char[] ResponseMsg)
        {
            if (ResponseMsg != null)
            {
                tmcMessage tmcMsg = new tmcMessage(ResponseMsg);
                Message msg = new Message(tmcMsg.msgBytes);
                // Nothing is sent for empty text, and no send result is returned to the caller.
                if (tmcMsg.msgSize > 0)
                {
                    msgOutQueue_Input.Send(msg);
                }
            }
        }

        public ReadWriteResult Read_MsgOutQueue(ref tmcMessage tmcMsg)
        {
            // Sized to the response queue maximum, matching the size the queue was opened with.
            byte[] msgBuffer = new byte[outBufferSize];
            Message msg = new Message(msgBuffer);
            ReadWriteResult rslt = msgOutQueue_Output.Receive(msg);
            if (rslt == ReadWriteResult.Success)
            {
                tmcMsg = new tmcMessage(msg);
            }
            return rslt;
        }

        public ReadWriteResult Write_MsgInQueue(Message msg)
        {
            return msgInQue_Input.Send(msg);
        }

        public ReadWriteResult Read_MsgInQueue(ref Message msg)
        {
            return msgInQue_Output.Receive(msg);
        }

        // TMC Response message Methods
        public ReadWriteResult Write_MsgOutQueue(Message msg)
        {
            return msgOutQueue_Input.Send(msg);
        }

        public ReadWriteResult Read_MsgOutQueue(ref Message msg)
        {
            return msgOutQueue_Output.Receive(msg);
        }

        public void Purge_MsgInQueue()
        {
            // Purges through the read end, dropping messages that are waiting and unread.
            msgInQue_Output.Purge();
        }

        public void Purge_MsgOutQueue()
        {
            msgOutQueue_Output.Purge();
        }

        public int MessagesCurrentlyOnInQue()
        {
            return msgInQue_Output.MessagesInQueueNow;
        }

        public int MessagesCurrentlyOnOutQue()
        {
            return msgOutQueue_Output.MessagesInQueueNow;
        }
    }
}
