/*
 * Carries a ChangeReason with an event. It is set once in the constructor and read through
 * GetState.
 */
using System;

internal sealed class StateEventArgs : System.EventArgs
{
    private ChangeReason state;
    public StateEventArgs(ChangeReason state)
    {
        this.state = state;
    }
    public ChangeReason GetState()
    {
        return state;
    }
}
