using System;

namespace ZENDARO.Vna.App.ReferencePlaneExtension
{
    /// <summary>
    /// Extension values for one port.
    /// </summary>
    public interface IReferencePort
    {
        /// <summary>
        /// The distance to the port of the reference
        /// </summary>
        /// <created>12/10/2015</created>
        /// <modified date='1/27/2014'>
        /// Now require time or distance depending on the options selected
        /// UnsetValue: default none
        /// SetValue:   either time or distance
        /// </modified>
        double Distance { get; set; }

        /// <summary>
        /// The loss at the reference port
        /// </summary>
        /// <created>12/10/2015</created>
        double Loss { get; set; }

        /// <summary>
        /// The phase offset at the reference port
        /// </summary>
        /// <created>12/10/2015</created>
        float PhaseOffset { get; set; }

        /// <summary>
        /// Each value has its own change event, so listeners can react to one field.
        /// </summary>
        event EventHandler DistanceChangedEvent;

        event EventHandler LossChangedEvent;

        event EventHandler PhaseOffsetChangedEvent;
    }
}
