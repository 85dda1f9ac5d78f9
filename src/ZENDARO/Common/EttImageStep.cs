/*
 * Builds an image step from an XML step element and raises an event when the step runs. Create
 * fills the shared step fields in order, Title then Step_Number then Prompt, and returns with
 * status false at the first failed read, after which later fields stay unset. An optional Base64
 * Image element becomes ImageBytes. Clone makes an independent copy, with its own image buffer.
 */
using System;
using System.Xml.Linq;
using ZENDARO.Common.Extensions;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Common
{
    public class EttImageStep : EttStep, IEttImageStep
    {
        public byte[] ImageBytes { get; internal set; }

        public override EttStep Create(XElement elem, int numOfSteps, out bool status)
        {
            // Set before the encrypted check, so even a rejected element yields a step with the UI
            // locked.
            IsUILocked = true;

            // An "encrypted" attribute of true rejects the element. An absent or empty attribute
            // counts as false, and text that is not a boolean makes the conversion throw.
            if (elem.AttributeToBoolean("encrypted", false))  
            {
                status = false;
                return this;
            }

            StepType = EttStepType.Image;

            Title = Helper.ElementValueToString(elem, "Title", out status);
            if (!status) return this;

            var strSn = Helper.ElementValueToString(elem, "Step_Number", out status);
            if (!status) return this;
            // The number must parse as a 16-bit integer; non-numeric text or a value outside
            // -32768..32767 throws instead of setting status.
            StepNumber = FormatStepString(Convert.ToInt16(strSn), numOfSteps);

            //can be empty
            Prompt = Helper.ElementValueToString(elem, "Prompt", string.Empty);

            //<Image>ImageData</Image>  optional
            string strImage = elem.ElementToString("Image", string.Empty);
            // A missing or empty Image element leaves ImageBytes null; invalid Base64 text throws
            // FormatException.
            if (strImage != string.Empty)
                ImageBytes = Convert.FromBase64String(strImage);

            return this;
        }

        public override bool Invoke()
        {
            InvokedEvent.Fire(this);
            return true;
        }

        public override object Clone()
        {
            byte[] imageTempBuf = null;
            if (ImageBytes != null)
            {
                // Copying the bytes keeps the clone and the original from sharing one array, so
                // changing either image leaves the other intact.
                imageTempBuf = new byte[ImageBytes.Length];
                Array.Copy(ImageBytes,imageTempBuf,ImageBytes.Length);
            }

            // The new instance starts with no InvokedEvent subscribers; only the step data is
            // copied.
            EttImageStep step = new EttImageStep()
            {
                StepType = StepType,
                Title = Title,
                StepNumber = StepNumber,
                Prompt = Prompt,
                IsUILocked = IsUILocked,
                ImageBytes = imageTempBuf,
                AutoAdvance = AutoAdvance,
                DelayActivated = DelayActivated,
                DelayInSec = DelayInSec,
            };

            return step;
        }

        public override event EventHandler InvokedEvent;

        bool IEttImageStep.AutoAdvance
        {
            get { return AutoAdvance; }
        }

        bool IEttImageStep.DelayActivated
        {
            get { return DelayActivated; }
        }

        int IEttImageStep.DelayInSec
        {
            get { return DelayInSec; }
        }

        EttStepType IEttImageStep.StepType
        {
            get { return StepType; }
        }

        string IEttImageStep.Title
        {
            get { return Title; }
        }

        string IEttImageStep.StepNumber
        {
            get { return StepNumber; }
        }

        string IEttImageStep.Prompt
        {
            get { return Prompt; }
        }
    }
}
