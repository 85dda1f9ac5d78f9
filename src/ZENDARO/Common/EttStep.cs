using System;
using System.Xml.Linq;

namespace ZENDARO.Common
{
    /// <summary>
    /// Base for steps that are cloned and built from XML. Subclasses set StepType, Title,
    /// StepNumber and Prompt, whose setters are protected.
    /// </summary>
    public abstract class EttStep : ICloneable
    {
        /// <summary>
        /// To create and edit your own EttStep, you must extend this method in your sub class.
        /// </summary>
        /// <param name="elem">The element.</param>
        /// <param name="numOfSteps">The number of steps.</param>
        /// <param name="status">if set to <c>true</c> [status].</param>
        public abstract EttStep Create(XElement elem, int numOfSteps, out bool status);

        public EttStepType StepType { get; protected set; }
        public string Title { get; protected set; }
        public string StepNumber { get; protected set; }
        public string Prompt { get; protected set; }
        public bool IsUILocked { get; set; }
        public bool AutoAdvance { get; set; }
        public bool DelayActivated { get; set; }
        public int DelayInSec { get; set; }

        public abstract bool Invoke();

        public virtual string FormatStepString(int stepNum, int numOfSteps)
        {
            // For example stepNum 3 of numOfSteps 10 gives "3/10".
            return String.Concat(stepNum, "/", numOfSteps);
        }

        public abstract object Clone();
        public abstract event EventHandler InvokedEvent;
    }
}
