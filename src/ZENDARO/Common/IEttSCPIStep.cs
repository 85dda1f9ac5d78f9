using System;
using System.Collections.Generic;

namespace ZENDARO.Common
{
    /// <summary>
    /// The step encapsulates SCPI commands.  The commands need
    /// to have their own encoded result for VNA measurements.
    /// </summary>
    public interface IEttSCPIStep
    {
        #region IEttStep Members

        // Should ETT player advance to next step automatically base on event notification of NTable?
        Boolean AutoAdvance { get; }

        // Did the user specified any delay before ETT invokes next step automatically?
        Boolean DelayActivated { get; }

        // What is user specified delay time in seconds?
        int DelayInSec { get; }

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
        /// The prompt to be displayed for user when this step is displayed
        /// </summary>
        String Prompt { get; }

        // Locks UI during ett prompting
        bool IsUILocked { get; }

        // This function is used only in C# Environment
        // Invokes SCPI command
        Boolean Invoke();

        // Return a list of SCPI Commands
        List<ISCPICommand> Commands { get; }  
        #endregion

        event EventHandler InvokedEvent;
    }
}
