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
        KineticComplete
    }
}
