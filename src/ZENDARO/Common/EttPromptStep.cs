/*
 * Builds a prompt step from an XML step element and raises an event when the step runs. Create
 * reads Title, Step_Number and Prompt like the other step kinds, then an optional Delay element
 * and a Locked flag, returning with status false at the first failed read. Unlike those kinds, the
 * UI lock is not forced on up front but taken from Locked, which defaults to locked.
 */
using System;
using System.Xml.Linq;
using ZENDARO.Common.Extensions;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Common
{
    public class EttPromptStep : EttStep, IEttPromptStep
    {
        public override EttStep Create(XElement elem, int numOfSteps, out bool status)
        {
            // An "encrypted" attribute of true rejects the element before any step field is set,
            // so IsUILocked keeps whatever value it had.
            if (elem.AttributeToBoolean("encrypted", false))  
            {
                status = false;
                return this;
            }

            StepType = EttStepType.Prompt;


            Title = Helper.ElementValueToString(elem, "Title", out status);
            if (!status) return this;

            var strSn = Helper.ElementValueToString(elem, "Step_Number", out status);
            if (!status) return this;
            // Non-numeric or out-of-range Int16 text throws rather than clearing status.
            StepNumber = FormatStepString(Convert.ToInt16(strSn), numOfSteps);

            //can be empty
            Prompt = Helper.ElementValueToString(elem, "Prompt", string.Empty);

            //<Delay active="False" locked="False">        optional
            //  <Time Unit="s">60</Time>
            //</Delay>
            XElement delayElement = elem.Element("Delay");
            // Without a Delay element, DelayActivated and DelayInSec are left unchanged.
            if (delayElement != null)
            {
                DelayActivated = delayElement.AttributeToBoolean("active", false);
                string delayVal = Helper.AttributeToValueStr(delayElement, "0,s");
                try
                {
                    // Only the part before the first comma is parsed, so "60,s" gives 60 and the
                    // default "0,s" gives 0.
                    DelayInSec = Convert.ToInt32(delayVal.Split(',')[0]);
                }
                catch (Exception)
                {
                    // Any parse failure, such as "abc,s", disables the delay and sets DelayInSec
                    // to int.MaxValue rather than aborting the step.
                    DelayActivated = false;
                    DelayInSec = int.MaxValue;
                }

            }

            //<Locked>True</Locked>         optional
            string isLocked = Helper.ElementValueToString(elem, "Locked", "True");
            // bool.Parse accepts "True" or "False" in any case. Other text throws FormatException,
            // so a malformed Locked element fails the whole Create.
            IsUILocked = bool.Parse(isLocked);
            return this;
        }

        public override bool Invoke()
        {
            InvokedEvent.Fire(this);
            return true;
        }

        public override object Clone()
        {
            EttPromptStep step = new EttPromptStep()
                                     {
                                         StepType = StepType,
                                         Title = Title,
                                         StepNumber = StepNumber,
                                         Prompt = Prompt,
                                         IsUILocked = IsUILocked,
                                         DelayActivated = DelayActivated,
                                         DelayInSec = DelayInSec,
                                         AutoAdvance = AutoAdvance,
                                     };
            return step;
        }

        public override event EventHandler InvokedEvent;

        bool IEttPromptStep.AutoAdvance
        {
            get { return AutoAdvance; }
        }

        bool IEttPromptStep.DelayActivated
        {
            get { return DelayActivated; }
        }

        int IEttPromptStep.DelayInSec
        {
            get { return DelayInSec; }
        }

        bool IEttPromptStep.IsUILocked
        {
            get { return IsUILocked; }
        }

        EttStepType IEttPromptStep.StepType
        {
            get { return StepType; }
        }

        string IEttPromptStep.Title
        {
            get { return Title; }
        }

        string IEttPromptStep.StepNumber
        {
            get { return StepNumber; }
        }

        string IEttPromptStep.Prompt
        {
            get { return Prompt; }
        }
    }
}
