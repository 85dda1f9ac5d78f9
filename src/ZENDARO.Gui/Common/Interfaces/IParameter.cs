namespace ZENDARO.Gui.Common.Interfaces
{
    /// <summary>
    /// An interface to support lots of things like key event increments etc
    /// All components should implement this interface.
    /// </summary>
    internal interface IParameter
    {
        /// <summary>
        /// The amount to increment up key presses is done
        /// </summary>
        decimal KeyUpIncrement { get; }

        /// <summary>
        /// The amount to increment left key presses is done
        /// </summary>
        decimal KeyLeftIncrement { get; }

        /// <summary>
        /// Twiddle knob increment
        /// </summary>
        decimal TwiddleIncrement { get; }
        
        /// <summary>
        /// Represents the hardware numeric keypad
        /// </summary>
        decimal NumericValue { get; }

        /// <summary>
        /// Represents the hardware numeric keypad as a double
        /// </summary>
        double DNumericValue { get; }

        /// <summary>
        /// Gets the terminator prefix (multiplier)
        /// </summary>
        string TerminatorPrefix { get; }

        /// <summary>
        /// Gets the label associated with this Paramater
        /// </summary>
        string ParamLabel { get; }
    }
}
