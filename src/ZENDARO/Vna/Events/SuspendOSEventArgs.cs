using System;

namespace ZENDARO.Vna.Events
{
    /// <summary>
    /// To inform that a suspend event of power button.
    /// </summary>
    public class SuspendOSEventArgs : EventArgs
    {
    }

    /// <summary>
    /// To inform that a resume event of power button.
    /// </summary>
    public class ResumeOSEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Event to let the GUI know that the State of the External Reference
    /// has changed.  
    /// </summary>
    public class ExternalReferenceEventArgs : EventArgs
    {
        /// <summary>
        /// Arguments for an event that is communicating that the External Reference has Changed
        /// as to whether or not it is present.
        /// </summary>
        /// <param name="extRefPresent">Value of 1, indicates the reference is present, value of 0 indicates that there is no external reference</param>
        public ExternalReferenceEventArgs(Boolean extRefPresent)
        {
            // Unlike the other device events, this one takes a Boolean, not a 1/0 integer.
            ExtRefPresent = extRefPresent;
        }

        /// <summary>
        /// Represents Whether or not an External Reference is present.
        /// </summary>
        public Boolean ExtRefPresent { get; private set; }
    }

    /// <summary>
    /// To let GUI know that vna pir sensor trigger sense press
    /// </summary>
    public class VnaSensorStatusChangeEventArgs : EventArgs
    {
    }
}
