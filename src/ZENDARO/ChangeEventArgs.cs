/*
 * Event arguments that carry a ChangeDetails payload, set at construction and read back through
 * GetPayload.
 */
using System;

internal sealed class ChangeEventArgs: EventArgs
{
    private ChangeDetails details;
    public ChangeEventArgs(ChangeDetails details)
    {
        this.details = details;
    }
    public ChangeDetails GetPayload()
    {
        return details;
    }
}
