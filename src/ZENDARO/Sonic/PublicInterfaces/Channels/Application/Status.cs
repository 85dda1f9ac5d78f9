/*
 * Event arguments carrying a single error flag, which is false unless set.
 */
using System;

namespace Sonic.PublicInterfaces.Channels.Application
{
    public class Status : EventArgs
    {
        public bool isError = false;
    }
}
