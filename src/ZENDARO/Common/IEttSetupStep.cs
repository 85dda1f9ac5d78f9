using System;

namespace ZENDARO.Common
{
    /// <summary>
    /// Implements the Instrument Setup step.  This step allows
    /// the ETT definition file to do custom setup on the Instrumet
    /// </summary>
    public interface IEttSetupStep
    {
        // Should ETT player advance to next step automatically base on event notification of NTable?
        Boolean AutoAdvance { get; }

        // Did the user specified any delay before ETT invokes next step automatically?
        Boolean DelayActivated { get; }

        // What is user specified delay time in seconds?
        int DelayInSec { get; }

        /// <summary>
        /// The prompt to be displayed in the ETT
        /// </summary>
        String Prompt { get; }

        // The setup variables associated with a step
        String SetupContents { get; }

        // Gets Ett step type
        EttStepType StepType { get; }

        /// <summary>
        /// The title to be displayed in the ETT
        /// </summary>
        String Title { get; }

        /// <summary>
        /// The sequence number for the ETT step
        /// </summary>
        String StepNumber { get; }

        // Invokes step
        Boolean Invoke();

        event EventHandler InvokedEvent;
    }
}
