/*
 * Generic event arguments carrying a value of type T together with a channel number and an
 * application name. The setters are internal, so only code in the same assembly can change these
 * values after construction.
 */
using System;
using Sonic.PublicInterfaces.Globals;

namespace Sonic.PublicInterfaces.Events
{
    public class ThreeParamEventArgs<T> : EventArgs
    {
        public T ParamValue
        {
            get { return paramValue; }
            internal set { paramValue = value; }
        }

        public ChannelEnum ChanNum
        {
            get { return chanNum; }
            internal set { chanNum = value; }
        }

        public ApplicationEnum AppName
        {
            get { return appName; }
            internal set { appName = value; }
        }


        public ThreeParamEventArgs(T arg1, ChannelEnum arg2, ApplicationEnum arg3)
        {
            ParamValue = arg1;
            ChanNum = arg2;
            AppName = arg3;
        }

        /// <summary>
        /// This form leaves ChanNum and AppName at their enum defaults, Ch1 and
        /// TransmissionReflection, because those are the first members.
        /// </summary>
        public ThreeParamEventArgs(T arg1)
        {
            ParamValue = arg1;
        }

        private T paramValue;
        private ChannelEnum chanNum;
        private ApplicationEnum appName;
    }
}
