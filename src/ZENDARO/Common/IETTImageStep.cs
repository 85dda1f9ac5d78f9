using System;

namespace ZENDARO.Common
{
    /// <summary>
    /// This class encapsulates the display type steps.  Namely display
    /// an image or some text.
    /// </summary>
    public interface IEttImageStep
    {

        // Should ETT player advance to next step automatically base on event notification of NTable?
        Boolean AutoAdvance { get; }

        // Did the user specified any delay before ETT invokes next step automatically?
        Boolean DelayActivated { get; }

        // What is user specified delay time in seconds?
        int DelayInSec { get; }

        // The image to be displayed
        byte[] ImageBytes { get; }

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

        /// <summary>
        /// The prompt to be displayed in the ETT
        /// </summary>
        String Prompt { get; }

        // Invokes step
        Boolean Invoke();

        event EventHandler InvokedEvent;
    }
}
