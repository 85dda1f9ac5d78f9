/*
 * Event data describing an external frequency reference: whether it is present, connected and
 * locked. The constructors set only presence. The connected and locked flags start false until
 * assigned.
 */
using System;

namespace SonicHWLib.Sonic_uWaveVnaNios
{
    public class ExternalFrequencyReferenceArgs : EventArgs
    {
        #region Constructor(s)
        public ExternalFrequencyReferenceArgs( bool externalReferencePresent )
        {
            this.ExternalReferencePresent = externalReferencePresent;
        }

        /// <summary>
        /// Chains to the main constructor, so presence starts false.
        /// </summary>
        public ExternalFrequencyReferenceArgs()
            : this( false )
        { }
        #endregion // Constructor(s)

        #region Property Accessors
        public bool ExternalReferencePresent;
        public bool ExternalReferenceConnected { get; set; }
        public bool ExternalReferenceLocked { get; set; }
        #endregion // Property Accessors
    }
}
