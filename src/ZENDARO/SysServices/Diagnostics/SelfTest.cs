/*
 * Starts the hardware self-test at a level chosen from the public self-test type, and relays
 * results that arrive on the raw message queue to subscribers. The constructor subscribes to the
 * queue, so results arrive through the handler whether or not Start was called on this instance.
 * The SelfTestType setter keeps the level field in step with the type, and Start passes that level
 * to the Ham self-test interface. Each results message raises the detailed results event and a
 * plain pass/fail event.
 */
using System;

using static ZENDARO.Core.Ham.DspConst;
using ZENDARO.Core.Ham;
using ZENDARO.Core.MessageQueues;
using ZENDARO.Common.Events;

namespace ZENDARO.SysServices.Diagnostics
{
    internal class SelfTest : ISelfTest
    {
        private SSEnum.SelfTestType selfTestType = SSEnum.SelfTestType.Normal;
        /// <summary>
        /// Both fields start at Normal, so Start before any type is set runs the normal level.
        /// </summary>
        private SELF_TEST_LEVEL selfTestlevel = SELF_TEST_LEVEL.SELFTEST_LEVEL_NORMAL;

        internal SelfTest(IRawMessageQueue rawMessageQueue, IHamSelfTest selfTestHam)
        {
            SelfTestHam = selfTestHam;
            rawMessageQueue.OnMessageEvent += rawMessageQueue_OnMessageEvent;
        }

        internal IHamSelfTest SelfTestHam { get; private set; }

        void rawMessageQueue_OnMessageEvent(object sender, EventArgs e)
        {
            // Other kinds of queue messages cast to null and are ignored.
            var arg = e as SelfTestEventArgs;
            if (arg != null)
            {
                if (SelfTestResultsEvent != null)
                {
                    SelfTestResultsEvent(this, arg);
                }
                if (SelfTestPassEvent != null)
                {
                    var result = false;
                    // Only the exact, case-sensitive string "Pass" counts as a pass; anything
                    // else, null included, reports false.
                    if (arg.OverallPassFail == "Pass")
                    {
                        result = true;
                    }
                    SelfTestPassEvent(this, new OneParamEventArg<Boolean>(result));
                }
            }
        }

        public SSEnum.SelfTestType SelfTestType 
        {
            get
            {
                return selfTestType;
            }

            set
            {
                // Setting the current value again skips the switch; a type with no case below
                // changes the stored type but keeps the previous level.
                if (value != selfTestType)
                {
                    selfTestType = value;
                    switch (selfTestType)
                    {
                        case SSEnum.SelfTestType.Normal:
                            selfTestlevel = SELF_TEST_LEVEL.SELFTEST_LEVEL_NORMAL;
                            break;
                        case SSEnum.SelfTestType.NoTSC2007:
                            selfTestlevel = SELF_TEST_LEVEL.N_TSC2007_SELF_TEST;
                            break;
                        case SSEnum.SelfTestType.Extended:
                            selfTestlevel = SELF_TEST_LEVEL.SELFTEST_LEVEL_EXTENDED;
                            break;
                    }    
                    
                }              
            }
        }
        public void Start()
        {
            //RunSelfTest is a none blocking call, which requires no calling thread
            if (SelfTestHam != null)
            {
                // With no Ham interface, Start does nothing and no result event follows.
                SelfTestHam.RunSelfTest(selfTestlevel);
            }
        }

        public event EventHandler<SelfTestEventArgs> SelfTestResultsEvent;
         
        public event EventHandler<OneParamEventArg<Boolean>> SelfTestPassEvent;

        public void Abort()
        {
        }
    }
}
