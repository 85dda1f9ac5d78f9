/*
 * Builds a setup step from an XML step element and raises InvokedEvent when the step runs. The
 * step holds the text of its Setup_File element as SetupContents. Create reads Title, Step_Number
 * and Prompt in that order and returns with status false at the first failed read.
 */
using System;
using System.Xml.Linq;
using ZENDARO.Common.Extensions;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Common
{
    public class EttSetupStep : EttStep,IEttSetupStep
    {
        public string SetupContents { get; internal set; }

        public override EttStep Create(XElement elem, int numOfSteps, out bool status)
        {
            // Set before the encrypted check, so a rejected step still reports the UI as locked.
            IsUILocked = true;

            if (elem.AttributeToBoolean("encrypted", false))  
            {
                status = false;
                return this;
            }

            StepType = EttStepType.Setup;

            Title = Helper.ElementValueToString(elem, "Title", out status);
            if (!status) return this;

            var strSn = Helper.ElementValueToString(elem, "Step_Number", out status);
            if (!status) return this;
            // Text that is not a valid Int16 throws here instead of clearing status.
            StepNumber = FormatStepString(Convert.ToInt16(strSn), numOfSteps);

            //can be empty
            Prompt = Helper.ElementValueToString(elem, "Prompt", string.Empty);

            // The element's whole text value is taken as is, and a missing Setup_File gives an
            // empty string. Status is already true at this point, since Title and Step_Number both
            // succeeded.
            string setupContents =
                elem.ElementToString("Setup_File", string.Empty);
            SetupContents = setupContents;

            return this;
        }

        public override bool Invoke()
        {
            InvokedEvent.Fire(this);
            return true;
        }

        public override object Clone()
        {
            // The clone gets no InvokedEvent subscribers. Strings are immutable, so sharing
            // SetupContents cannot let one copy change the other.
            EttSetupStep step = new EttSetupStep()
            {
                StepType = StepType,
                Title = Title,
                StepNumber = StepNumber,
                Prompt = Prompt,
                IsUILocked = IsUILocked,
                SetupContents = SetupContents,
                AutoAdvance = AutoAdvance,
                DelayActivated = DelayActivated,
                DelayInSec = DelayInSec,
            };

            return step;
        }

        public override event EventHandler InvokedEvent;

        bool IEttSetupStep.AutoAdvance
        {
            get { return AutoAdvance; }
        }

        bool IEttSetupStep.DelayActivated
        {
            get { return DelayActivated; }
        }

        int IEttSetupStep.DelayInSec
        {
            get { return DelayInSec; }
        }

        EttStepType IEttSetupStep.StepType
        {
            get { return StepType; }
        }

        string IEttSetupStep.Title
        {
            get { return Title; }
        }

        string IEttSetupStep.StepNumber
        {
            get { return StepNumber; }
        }

        string IEttSetupStep.Prompt
        {
            get { return Prompt; }
        }
    }
}
