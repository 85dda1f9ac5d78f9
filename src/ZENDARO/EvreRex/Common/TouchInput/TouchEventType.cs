namespace EvreRex.Common.TouchInput
{
    /// <summary>
    /// A drag raises TouchDown, then Drag events, TouchUp, DragComplete, KineticMove events and
    /// finally KineticComplete.
    /// </summary>
    public enum TouchEventType
    {
        TouchDown,
        TouchUp,
        Tap,
        Drag,
        DragComplete,
        KineticMove,
        KineticComplete,

        // Names the 043 TouchList handles. The start of a move is not raised by this handler; the
        // others are other names of its events: a drag step moves the content, the end of a
        // release without a glide is a jump, and the end of the glide ends the move.
        MoveAbsoluteStart,
        Down = TouchDown,
        Up = TouchUp,
        Move = Drag,
        QuantumLeap = DragComplete,
        MoveAbsoluteEnd = KineticComplete
    }
}
