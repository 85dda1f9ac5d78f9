using SonicMsgQueues;
using Xunit;
using ZENDARO.CommonApp.SCPI.Parser;

namespace ZENDARO.Tests
{
    /// <summary>
    /// A program message to the program's SCPI parser, framed as the console and the TMC queue hand
    /// it over (newline, then NUL); the reply on the TMC out-queue, if any.
    /// </summary>
    internal static class Scpi
    {
        internal static string Ask(string message)
        {
            TmcMessageQueue.Instance.Purge_MsgOutQueue();
            cScpiParserFactory.GetScpiParser().ParseInputMessage((message + "\n\0").ToCharArray());
            if (TmcMessageQueue.Instance.MessagesCurrentlyOnOutQue() == 0)
                return null;
            tmcMessage reply = null;
            Assert.Equal(OpenNETCF.WindowsCE.Messaging.ReadWriteResult.Success, TmcMessageQueue.Instance.Read_MsgOutQueue(ref reply));
            return new string(reply.msgChars);
        }
    }
}
