using System;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Common
{
    public interface IEttSaveStep
    {
        // Should ETT player advance to next step automatically base on event notification of NTable?
        Boolean AutoAdvance { get; }

        // Did the user specified any delay before ETT invokes next step automatically?
        Boolean DelayActivated { get; }

        // What is user specified delay time in seconds?
        int DelayInSec { get; }

        // Is Interactive save?
        Boolean IsManual { get; }

        // If not interactive save the below information is stored
        FileType FileType { get; }

        String FileName { get; }

        /// <summary>
        /// The prompt to be displayed in the ETT
        /// </summary>
        String Prompt { get; }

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
