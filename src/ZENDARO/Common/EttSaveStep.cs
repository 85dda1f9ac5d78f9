/*
 * Builds a save step from an XML step element. Besides the shared Title, Step_Number and Prompt,
 * it reads whether saving is manual, which file format to produce and a base file name. Create
 * returns with status false at the first failed read or on an unknown format. Invoke only raises
 * InvokedEvent for a subscriber to act on. Clone copies every field into a new instance without
 * the event's subscribers.
 */
using System;
using System.Xml.Linq;
using ZENDARO.Common.Extensions;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Common
{
    public class EttSaveStep : EttStep,IEttSaveStep
    {
        public bool IsManual { get; internal set; }
        public FileType FileType { get; internal set; }
        public string FileName { get; internal set; }

        public override EttStep Create(XElement elem, int numOfSteps, out bool status)
        {
            // Set before validation, so a step rejected as encrypted or malformed still reports
            // the UI as locked.
            IsUILocked = true;
            if (elem.AttributeToBoolean("encrypted", false))  
            {
                status = false;
                return this;
            }

            StepType = EttStepType.Save;

            Title = Helper.ElementValueToString(elem, "Title", out status);
            if (!status) return this;

            var strSn = Helper.ElementValueToString(elem, "Step_Number", out status);
            if (!status) return this;
            // The step number must parse as Int16; bad text throws rather than setting status.
            StepNumber = FormatStepString(Convert.ToInt16(strSn), numOfSteps);

            //can be empty
            Prompt = Helper.ElementValueToString(elem, "Prompt", string.Empty);

            //<Mode>      //optional,default is Auto
            //  Manual
            //</Mode>
            string mode = Helper.ElementValueToString(elem, "Mode", "Auto");
            // The comparison is exact and case-sensitive: only "Manual" enables manual mode, while
            // "manual", "Auto" or a missing Mode all give false.
            IsManual = mode == "Manual";

            //<Format>DefaultMeasurement OR Screenshot</Format>
            string format = Helper.ElementValueToString(elem, "Format", "DefaultMeasurement");
            switch (format)
            {
                case "Screenshot":
                    FileType = FileType.Screenshot;
                    break;
                case "DefaultMeasurement":
                    FileType = FileType.DefaultMeasurement;
                    break;
                // Any other text, including a different casing such as "screenshot", rejects the
                // step, and FileName is then never read.
                default:
                    status = false;
                    return this;
            }

            //<Base_Filename>sysName</Base_Filename>
            FileName = Helper.ElementValueToString(elem, "Base_Filename", string.Empty);
            return this;
        }

        public override bool Invoke()
        {
            // Returns true no matter what the event handlers do.
            InvokedEvent.Fire(this);
            return true;
        }

        public override object Clone()
        {
            EttSaveStep step = new EttSaveStep()
                                   {
                                       StepType = StepType,
                                       Title = Title,
                                       StepNumber = StepNumber,
                                       Prompt = Prompt,
                                       IsUILocked = IsUILocked,
                                       IsManual = IsManual,
                                       FileType = FileType,
                                       FileName = FileName,
                                       AutoAdvance = AutoAdvance,
                                       DelayActivated = DelayActivated,
                                       DelayInSec = DelayInSec,
                                   };
            return step;
        }

        public override event EventHandler InvokedEvent;

        bool IEttSaveStep.AutoAdvance
        {
            get { return AutoAdvance; }
        }

        bool IEttSaveStep.DelayActivated
        {
            get { return DelayActivated; }
        }

        int IEttSaveStep.DelayInSec
        {
            get { return DelayInSec; }
        }

        EttStepType IEttSaveStep.StepType
        {
            get { return StepType; }
        }

        string IEttSaveStep.Title
        {
            get { return Title; }
        }

        string IEttSaveStep.StepNumber
        {
            get { return StepNumber; }
        }

        string IEttSaveStep.Prompt
        {
            get { return Prompt; }
        }
    }
}
