using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ZENDARO.Common.Extensions;

namespace ZENDARO.Common
{
    /// <summary>
    /// A step that sends SCPI commands: each Command element of the step carries one command (see
    /// Helper.ElementToCommand). The handler of InvokedEvent sends them.
    /// </summary>
    public class EttSCPIStep : EttStep, IEttSCPIStep
    {
        public List<ISCPICommand> Commands { get; private set; }

        public override EttStep Create(XElement elem, int numOfSteps, out bool status)
        {
            IsUILocked = true;
            Commands = new List<ISCPICommand>();

            // Encrypted steps are not loaded; they report failure with status false.
            if (elem.AttributeToBoolean("encrypted", false))
            {
                status = false;
                return this;
            }

            StepType = EttStepType.SCPI;

            Title = Helper.ElementValueToString(elem, "Title", out status);
            if (!status) return this;

            var strSn = Helper.ElementValueToString(elem, "Step_Number", out status);
            if (!status) return this;
            StepNumber = FormatStepString(Convert.ToInt16(strSn), numOfSteps);

            //can be empty
            Prompt = Helper.ElementValueToString(elem, "Prompt", string.Empty);

            // A command element without its command attribute fails the step.
            foreach (var commandElem in elem.Elements("Command"))
            {
                var command = commandElem.ElementToCommand(out status);
                if (!status) return this;
                Commands.Add(command);
            }
            status = true;
            return this;
        }

        public override bool Invoke()
        {
            InvokedEvent.Fire(this);
            return true;
        }

        public override object Clone()
        {
            // The event subscribers are not copied to the clone; the commands are shared.
            return new EttSCPIStep
                       {
                           StepType = StepType,
                           Title = Title,
                           StepNumber = StepNumber,
                           Prompt = Prompt,
                           IsUILocked = IsUILocked,
                           AutoAdvance = AutoAdvance,
                           DelayActivated = DelayActivated,
                           DelayInSec = DelayInSec,
                           Commands = new List<ISCPICommand>(Commands)
                       };
        }

        public override event EventHandler InvokedEvent;
    }
}
