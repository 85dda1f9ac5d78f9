/*
 * Turns character messages read from the TMC input queue into parsed message units and hands each
 * completed unit to cExecutionControl.ProgramMessageUnitHandler. The queue's data-changed event
 * drives PerformParsing, which drains the queue under a lock and passes each message to
 * ParseInputMessage. That method answers the OEL? and OELC? error-queue queries itself. Other
 * input is read as tokens from a cScanner488pt2 and fed to StateMachine, which moves through the
 * Start, Header, Data and Suffix states while filling one reused cProgramMessageUnit. An error
 * status sends a text reply when the input holds a query, resets the parser and is recorded in a
 * queue that keeps the last five errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.CommonApp.SCPI.ExecutionControl;
using ZENDARO.Core.CrossCutting;
using SonicMsgQueues;

namespace ZENDARO.CommonApp.SCPI.Parser
{
    public class cParser
    {
        /// <summary>
        /// Held for a whole drain of the input queue, so two PerformParsing calls never interleave
        /// on the shared scanner and message unit.
        /// </summary>
        private readonly object lockObj = new object(); 
        /// <summary>
        /// LogError drops the oldest entry once the count reaches this limit; the value passed to
        /// the Queue constructor is only its initial capacity and does not cap it.
        /// </summary>
        private const int MAX_ERROR_QUEUE = 5;

        private cScanner488pt2 Scanner;
        private cProgramMessage ProgramMessage;
        private cProgramMessageUnit ProgramMessageUnit;
        /// <summary>
        /// Text of a decimal number held during the Suffix state, until a unit suffix, a data
        /// separator or the end of the message decides how it is stored.
        /// </summary>
        private string CurrentDataString;
        /// <summary>
        /// Set when any Query token appears in the current input and kept for the rest of it, so
        /// later errors in the same input also get a text reply and the final flush check applies.
        /// </summary>
        private bool IsMessageQuery;
        /// <summary>
        /// Entries are "Status:input" strings, oldest first; OEL? reads and empties the queue,
        /// while OELC? only counts it.
        /// </summary>
        private Queue<string> _errorQueue;

        #region PrivateState
        /// <summary>
        /// Start waits for a header. Header collects mnemonics, suffixes and the query mark. Data
        /// collects values after the header's whitespace. Suffix holds a decimal number until its
        /// optional unit suffix arrives.
        /// </summary>
        private enum eState
        {
            Start,
            Header,
            Data,
            Suffix
        }
        private eState State;
        /// <summary>
        /// Last token accepted in Start or Header, used to enforce order: a mnemonic must follow a
        /// mnemonic separator, and a suffix, separator or query mark must follow a mnemonic. None
        /// means nothing has been accepted since the last unit or error.
        /// </summary>
        private cScanner488pt2.eToken PrevToken;
        /// <summary>
        /// True while a value is expected, that is after the header's whitespace and after each
        /// data separator. A value while it is false, or a data separator or message end while it
        /// is true, gives CommandError; e.g. value, separator, value is accepted, but two
        /// separators in a row, or a separator followed by the terminator, are not.
        /// </summary>
        private bool DataSeparatorEntered;
        #endregion

        /// <summary>
        /// None means success; any other value makes ParseInputMessage reply for queries, reset the
        /// parser and log the error.
        /// </summary>
        public enum eStatus
        {
            None,
            CommandError,
            ExecutionError,
            DeviceSpecificError,
            QueryError
        }

        public cParser()
        {
            IsMessageQuery = false;
            Scanner = new cScanner488pt2();
            ProgramMessage = new cProgramMessage();
            ProgramMessageUnit = new cProgramMessageUnit();
            _errorQueue = new Queue<string>(MAX_ERROR_QUEUE);

            // From here on, parsing runs whenever the TMC input queue reports new data, through
            // msgQue_DataOnInQueueChanged.
            TmcMessageQueue.Instance.SetHandler_MsgInQueueDataChanged(msgQue_DataOnInQueueChanged);
        }

        /// <summary>
        /// Full reset used after a parse error: the unit in progress is replaced by a new object
        /// rather than cleared, and the pending-output flag is dropped. The scanner is not reset
        /// here, and ParseInputMessage keeps scanning the same input afterwards, starting again in
        /// the Start state.
        /// </summary>
        public void Reset()
        {
            ProgramMessage      = new cProgramMessage();
            ProgramMessageUnit  = new cProgramMessageUnit();
            State               = eState.Start;
            PrevToken           = cScanner488pt2.eToken.None;
            DataSeparatorEntered = false;
            cExecutionControl.OutputMessagePending = false;
        }

        /// <summary>
        /// Run at the start of every input, so any unit left unfinished by the previous input, such
        /// as a header never followed by a terminator, is discarded here.
        /// </summary>
        public void ResetState()
        {
            State = eState.Start;
            PrevToken = cScanner488pt2.eToken.None;
            DataSeparatorEntered = false;
            ProgramMessageUnit.Clear();
            cExecutionControl.OutputMessagePending = false;
        }

        /// <summary>
        /// Run after each dispatched unit. It clears the same cProgramMessageUnit object that was
        /// just handed to ProgramMessageUnitHandler, so a handler that keeps a reference to it
        /// later sees empty lists. PrevToken is not touched; callers set it, and it is already None
        /// when leaving Data or Suffix because entering Data sets it.
        /// </summary>
        public void ClearState()
        {
            State = eState.Start;
            ProgramMessageUnit.Clear();
            Scanner.ResetState();
        }

        public void ScannerReset()
        {
            Scanner.Reset();
        }

        /// <summary>
        /// Parses one received message. The trimmed copy str, cut at the first newline or NUL, is
        /// what the error-queue queries are compared with and what errors are logged with.
        /// </summary>
        public eStatus ParseInputMessage(char[] InputMsg)
        {
            eStatus status = eStatus.None;
            cScanner488pt2.eToken token = cScanner488pt2.eToken.None;
            IsMessageQuery = false;
            string s;
            string str = new string(InputMsg);            

            // Cut off trailing new line characters so the scanner does not iterate over them
            int k = 0;
            if (str.Contains('\n')){
                k = str.IndexOf('\n');
                str = str.Remove(k, str.Length-k);
            }

            // Cut off trailing NULL characters so the scanner does not iterate over them
            int j;
            if (str.Contains('\x00'))
            {
                j = str.IndexOf('\x00');
                str = str.Remove(j, str.Length - j);
            }

            ResetState();

            // Upper-casing makes OEL? and OELC? case-insensitive; the comparison is otherwise
            // exact, so surrounding spaces or other units in the same input send the text to the
            // scanner instead.
            string AB = str.ToUpper();

            if (AB == "OEL?")
            {

                string outStr = string.Empty;
                // Each entry is removed and followed by a semicolon, so two errors reply as
                // "CommandError:A;ExecutionError:B;", and a second OEL? then replies with an empty
                // response.
                while (_errorQueue.Count > 0)
                {
                    outStr += _errorQueue.Dequeue() + ";";

                }
                cExecutionControl.QueryResponse(outStr.ToCharArray());
                return status;
            }


            if (AB == "OELC?")
            {
                // Reports the number of stored errors, 0 to 5, without removing any.
                cExecutionControl.QueryResponse(_errorQueue.Count.ToString().ToCharArray());
                return status;
            }

            Scanner.Input = InputMsg;
            token = Scanner.ScanInput();
            while (token != cScanner488pt2.eToken.EndOfInput)
            {
                if (token == cScanner488pt2.eToken.Query)
                {
                    IsMessageQuery = true;
                }
                
                s = Scanner.TokenString;
                status = StateMachine(token, s);

                if (status != eStatus.None)
                {
                    // Replies are sent only when the input contained a query; DeviceSpecificError
                    // and any other status reply with a single NUL character.
                    if (IsMessageQuery)
                    {
                        char[] response;
                        switch(status)
                        {
                            case eStatus.CommandError:
                                response = "CommandError".ToCharArray();
                                break;
                            case eStatus.ExecutionError:
                                response = "ExecutionError".ToCharArray();
                                break;
                            case eStatus.DeviceSpecificError:
                                response = new char[] { (char)0 };
                                break;
                            case eStatus.QueryError:
                                response = "QueryError".ToCharArray();
                                break;
                            default:
                                response = new char[] { (char)0 };
                                break;
                        }
                        cExecutionControl.QueryResponse(response);
                    }
                    // After Reset, scanning continues with the next token in the Start state.
                    // Tokens left over from the failed unit, such as its remaining values, are not
                    // valid in Start and can each log another CommandError, so one bad input may
                    // add several entries to the error queue.
                    Reset();

                    // The whole trimmed input, not just the failing unit, is logged and queued.
                    LogError(status, str);

                    // Avoid a false positive error if multiple queries are received in a single query message
                    status = eStatus.None;
                }

                token = Scanner.ScanInput();
            }
            // Multiple queries in a single query message
            if (IsMessageQuery == true && cExecutionControl.OutputMessagePending == true)
            {
                // OutputMessagePending is still true here only when the last dispatched unit was
                // followed by a message separator and no error or later dispatch has cleared the
                // flag since.
                cExecutionControl.FlushQueue();
            }

            // Every error status is set back to None inside the loop, so this method always
            // returns None; errors show up only through query replies, the log and the error
            // queue.
            return status;
        }

        private void LogError(eStatus status, string scpiStr)
        {
            // A status with no case below, None included, logs message value 0.
            MessageEnum enumMsg = 0;
            switch (status)
            {
                case eStatus.CommandError:
                    enumMsg = MessageEnum.CommandError;
                    break;
                case eStatus.ExecutionError:
                    enumMsg = MessageEnum.ExecutionError;
                    break;
                case eStatus.QueryError:
                    enumMsg = MessageEnum.QueryError;
                    break;
                case eStatus.DeviceSpecificError:
                    enumMsg = MessageEnum.DeviceSpecificError;
                    break;
            }
            MessageCenter.Instance.LogMessage(SourceEnum.SCPI, enumMsg);

            // Support for the "Output Error Queue"
            string str = status.ToString() + ":" + scpiStr;
            // E.g. a CommandError on input "FOO" is stored as "CommandError:FOO"; longer texts are
            // cut by TruncateString with a limit of 128 and a "..." marker.
            string truncatedStr = StringExtension.TruncateString(str, 128, "...");

            // Dropping the oldest entry first keeps at most five, so a sixth error pushes out the
            // first.
            if (_errorQueue.Count >= MAX_ERROR_QUEUE)
                _errorQueue.Dequeue();

            _errorQueue.Enqueue(truncatedStr);
        }

        /// <summary>
        /// Applies one token to the current state and returns CommandError for a token not allowed
        /// there. A terminator or message separator dispatches the unit, and the handler's status
        /// becomes this token's status.
        /// </summary>
        private eStatus StateMachine(cScanner488pt2.eToken Token, string TokenString)
        {
            eStatus status = eStatus.None;
            cMnemonic mnemonic;
            int suffex;
            int increment = 0;
            int i;
            string suffexText;

            switch (State)
            {
                case eState.Start:
                    switch (Token)
                    {
                        // Both this case and the CommonCommand case set PrevToken to
                        // ProgramMnemonic, so the Header rules treat a common command header like
                        // an ordinary mnemonic.
                        case cScanner488pt2.eToken.ProgramMnemonic:
                            mnemonic = new cMnemonic(TokenString);
                            ProgramMessageUnit.ProgramHeaderList.Add(mnemonic);
                            PrevToken = cScanner488pt2.eToken.ProgramMnemonic;
                            State = eState.Header;
                            break;
                        case cScanner488pt2.eToken.CommonCommand:
                            mnemonic = new cMnemonic(TokenString);
                            ProgramMessageUnit.ProgramHeaderList.Add(mnemonic);
                            ProgramMessageUnit.CommonHeader = true;
                            PrevToken = cScanner488pt2.eToken.ProgramMnemonic;
                            State = eState.Header;
                            break;
                        case cScanner488pt2.eToken.ProgramMnemonicSeparator:
                        case cScanner488pt2.eToken.Whitespace:
                        case cScanner488pt2.eToken.ProgramMessageTerminator:
                            // Leading separators, whitespace and terminators are accepted only
                            // right after a unit ends, after an error or after whitespace; e.g.
                            // one mnemonic separator before a header is accepted, but two in a row
                            // give CommandError.
                            if (PrevToken != cScanner488pt2.eToken.None && PrevToken != cScanner488pt2.eToken.Whitespace)
                                status = eStatus.CommandError;
                            else
                                PrevToken = Token;
                            break;
                        default:
                            status = eStatus.CommandError;
                            break;
                    }
                    break;

                case eState.Header:
                    switch (Token)
                    {
                        // A further mnemonic must follow a mnemonic separator, so two mnemonics in
                        // a row, or a mnemonic right after a numeric suffix, give CommandError.
                        case cScanner488pt2.eToken.ProgramMnemonic:
                            if (PrevToken != cScanner488pt2.eToken.ProgramMnemonicSeparator)
                                status = eStatus.CommandError;
                            else
                            {
                                mnemonic = new cMnemonic(TokenString);
                                ProgramMessageUnit.ProgramHeaderList.Add(mnemonic);
                                PrevToken = Token;
                            }
                            break;
                        case cScanner488pt2.eToken.NumericSuffix:

                            if (PrevToken != cScanner488pt2.eToken.ProgramMnemonic)
                                status = eStatus.CommandError;
                            else
                            {
                                // Parse the numeric suffix backwards from the end of the token
                                increment = TokenString.Length - 1;

                                // increment ends at the first index of the trailing run of digits;
                                // e.g. for "CH12" the loop stops at 'H' and the suffix is 12, and
                                // for "3" it is 3.
                                for (i = TokenString.Length - 1; i >= 0; i--)
                                {
                                    if (!cScanner488pt2.IsDigit(TokenString[i]))
                                        break;
                                    increment = i;
                                }

                                suffexText = TokenString.Substring(increment, TokenString.Length - increment);
                                suffex = int.Parse(suffexText);
                                ProgramMessageUnit.NumericSuffixList.Add(suffex);
                                // The suffix is flagged on the most recent header mnemonic, which
                                // exists because PrevToken was ProgramMnemonic.
                                ProgramMessageUnit.ProgramHeaderList[ProgramMessageUnit.ProgramHeaderList.Count - 1].HasNumericSuffix = true;
                                PrevToken = Token;
                            }
                            break;
                        case cScanner488pt2.eToken.ProgramMnemonicSeparator:
                            if (PrevToken != cScanner488pt2.eToken.ProgramMnemonic && PrevToken != cScanner488pt2.eToken.NumericSuffix)
                                status = eStatus.CommandError;
                            else
                                PrevToken = Token;
                            break;
                        // Whitespace ends the header and makes a first value expected, so a
                        // terminator right after this whitespace gives CommandError in the Data
                        // state.
                        case cScanner488pt2.eToken.Whitespace:
                            State = eState.Data;
                            PrevToken = cScanner488pt2.eToken.None;
                            DataSeparatorEntered = true;
                            break;
                        // The query mark only sets the unit's type; the unit still needs a
                        // terminator or message separator to be dispatched.
                        case cScanner488pt2.eToken.Query:
                            if (PrevToken != cScanner488pt2.eToken.ProgramMnemonic && PrevToken != cScanner488pt2.eToken.NumericSuffix)
                                status = eStatus.CommandError;
                            else
                            {
                                ProgramMessageUnit.Type = cProgramMessageUnit.eMessageType.Query;
                                PrevToken = Token;
                            }
                            break;
                        // OutputMessagePending is set before the handler runs, here and in the
                        // Data and Suffix states: false when a terminator ends the unit, true for
                        // a message separator.
                        case cScanner488pt2.eToken.ProgramMessageTerminator:
                            cExecutionControl.OutputMessagePending = false;
                            status = cExecutionControl.ProgramMessageUnitHandler(ProgramMessageUnit);
                            ClearState();
                            PrevToken = cScanner488pt2.eToken.None;
                            break;
                        case cScanner488pt2.eToken.ProgramMessageSeparator:
                            cExecutionControl.OutputMessagePending = true;
                            status = cExecutionControl.ProgramMessageUnitHandler(ProgramMessageUnit);
                            ClearState();
                            PrevToken = cScanner488pt2.eToken.None;
                            break;
                        default:
                            status = eStatus.CommandError;
                            break;
                    }
                    break;

                case eState.Data:
                    switch (Token)
                    {
                        case cScanner488pt2.eToken.Whitespace:
                            //This whitespace token can be safely ignored.
                            break;
                        // A mnemonic in a value position is stored as Character data with a null
                        // suffix.
                        case cScanner488pt2.eToken.ProgramMnemonic:
                            if (DataSeparatorEntered)
                            {
                                ProgramMessageUnit.ProgramDataList.Add(new cProgramData(cProgramData.eType.Character, TokenString, null));
                                DataSeparatorEntered = false;
                            }
                            else
                            {
                                status = eStatus.CommandError;
                            }
                            break;
                        // The number is held in CurrentDataString and stored only when the Suffix
                        // state sees the token after it.
                        case cScanner488pt2.eToken.DecimalNumericProgramData:
                            if (DataSeparatorEntered)
                            {
                                CurrentDataString = TokenString;
                                State = eState.Suffix;
                                DataSeparatorEntered = false;
                            }
                            else
                            {
                                status = eStatus.CommandError;
                            }
                            break;
                        case cScanner488pt2.eToken.ProgramMessageTerminator:
                            if (DataSeparatorEntered)
                            {
                                status = eStatus.CommandError;
                            }
                            else
                            {
                                cExecutionControl.OutputMessagePending = false;
                                status = cExecutionControl.ProgramMessageUnitHandler(ProgramMessageUnit);
                                ClearState();
                            }
                            break;
                        case cScanner488pt2.eToken.ProgramMessageSeparator:
                            if (DataSeparatorEntered)
                            {
                                status = eStatus.CommandError;
                            }
                            else
                            {
                                cExecutionControl.OutputMessagePending = true;
                                status = cExecutionControl.ProgramMessageUnitHandler(ProgramMessageUnit);
                                ClearState();
                            }
                            break;
                        case cScanner488pt2.eToken.StringProgramData:
                            if (DataSeparatorEntered)
                            {
                                ProgramMessageUnit.ProgramDataList.Add(new cProgramData(cProgramData.eType.String, TokenString, null));
                                DataSeparatorEntered = false;
                            }
                            else
                            {
                                status = eStatus.CommandError;
                            }
                            break;
                        // Block data comes from Scanner.BlockData, not TokenString, and gets empty
                        // text and an empty suffix.
                        case cScanner488pt2.eToken.ArbitraryBlockProgramData:
                            if (DataSeparatorEntered)
                            {
                                ProgramMessageUnit.ProgramDataList.Add(new cProgramData(cProgramData.eType.ArbitraryBlock, Scanner.BlockData));
                                DataSeparatorEntered = false;
                            }
                            else
                            {
                                status = eStatus.CommandError;
                            }
                            break;
                        case cScanner488pt2.eToken.ProgramDataSeparator:
                            if (DataSeparatorEntered)
                            {
                                status = eStatus.CommandError;
                            }
                            else
                            {
                                DataSeparatorEntered = true;
                            }
                            break;
                        default:
                            status = eStatus.CommandError;
                            break;
                    }
                    break;

                // The held number is stored with the unit suffix token as its suffix, or with an
                // empty suffix when a separator or message end follows. DataSeparatorEntered was
                // cleared when the number was read, so after a unit suffix another value needs a
                // data separator first.
                case eState.Suffix:
                    switch (Token)
                    {
                        case cScanner488pt2.eToken.DecimalNumericSuffix:
                            ProgramMessageUnit.ProgramDataList.Add(new cProgramData(cProgramData.eType.DecimalNumeric, CurrentDataString, TokenString));
                            State = eState.Data;
                            break;
                        case cScanner488pt2.eToken.ProgramDataSeparator:
                            ProgramMessageUnit.ProgramDataList.Add(new cProgramData(cProgramData.eType.DecimalNumeric, CurrentDataString, ""));
                            DataSeparatorEntered = true;
                            State = eState.Data;
                            break;
                        case cScanner488pt2.eToken.ProgramMessageTerminator:
                            ProgramMessageUnit.ProgramDataList.Add(new cProgramData(cProgramData.eType.DecimalNumeric, CurrentDataString, ""));
                            cExecutionControl.OutputMessagePending = false;
                            status = cExecutionControl.ProgramMessageUnitHandler(ProgramMessageUnit);
                            ClearState();
                            break;
                        case cScanner488pt2.eToken.ProgramMessageSeparator:
                            ProgramMessageUnit.ProgramDataList.Add(new cProgramData(cProgramData.eType.DecimalNumeric, CurrentDataString, ""));
                            cExecutionControl.OutputMessagePending = true;
                            status = cExecutionControl.ProgramMessageUnitHandler(ProgramMessageUnit);
                            ClearState();
                            break;
                        // Any other token after a number, Whitespace included, gives CommandError,
                        // and the held number is not stored.
                        default:
                            status = eStatus.CommandError;
                            break;
                    }
                    break;
            }

            // After an error PrevToken goes back to None, so the next token is judged as if
            // nothing came before it.
            if (status != eStatus.None)
                PrevToken = cScanner488pt2.eToken.None;
            return status;
        }

        /// <summary>
        /// Runs a single newline through ParseInputMessage, including that method's initial
        /// ResetState, and returns its status.
        /// </summary>
        public eStatus EndOfMessage()
        {
            eStatus status = eStatus.None;
            char[] msg = { '\n' };
            status = ParseInputMessage(msg);
            return status;
        }

        /// <summary>
        /// Only TimeoutException is caught and shown in a message box with a Dismiss choice; any
        /// other exception leaves this handler.
        /// </summary>
        void msgQue_DataOnInQueueChanged(object sender, EventArgs e)
        {
            try
            {
                PerformParsing();
            }
            catch (TimeoutException ex)
            {
                MessageCenter.Instance.ShowMessageBox(
                    ex.Message,
                    "Application timed-out before responding to SCPI command/query",
                    10, new List<string> { "Dismiss" });
            }
        }

        /// <summary>
        /// Drains the whole input queue in one locked pass. The output queue is purged once up
        /// front, and then messages are read and parsed until the queue's count reaches zero.
        /// </summary>
        [Timeout(300)]
        private void PerformParsing()
        {
            lock (lockObj)
            {
                TmcMessageQueue.Instance.Purge_MsgOutQueue();

                tmcMessage msgFromTmc = null;
                while (TmcMessageQueue.Instance.MessagesCurrentlyOnInQue() > 0)
                {
                    var result = TmcMessageQueue.Instance.Read_MsgInQueue(ref msgFromTmc);
                    // A read that does not return Success parses nothing, and the loop checks the
                    // count again.
                    if (result == OpenNETCF.WindowsCE.Messaging.ReadWriteResult.Success)
                    {
                        ParseInputMessage(msgFromTmc.msgChars);
                        // Sleep(0) gives up the rest of the time slice between messages, so other
                        // ready threads can run.
                        System.Threading.Thread.Sleep(0);
                    }
                }
            }
        }
    }
}
