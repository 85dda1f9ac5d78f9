/*
 * Event data about an external frequency reference. Present is a field set only by the
 * one-argument constructor, while Connected and Locked are settable properties that both
 * constructors leave false.
 */
namespace SonicHWLib.Sonic_ExternalReference
{
    using System;

    public class ExternalFrequencyReferenceArgs : EventArgs
    {
        public bool ExternalReferenceConnected { get; set; }
        public bool ExternalReferenceLocked { get; set; }
        public bool ExternalReferencePresent;

        public ExternalFrequencyReferenceArgs(bool externalReferencePresent)
        {
            this.ExternalReferencePresent = externalReferencePresent;
        }

        public ExternalFrequencyReferenceArgs()
        {
        }
    }
}
