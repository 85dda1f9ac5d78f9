/*
 * Generic event data holding one value of type T together with its channel and application. The
 * single-argument constructor leaves channel and application at their enum defaults. The setters
 * are internal, so outside handlers can only read.
 */
using System;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.Events
{
    public class ThreeParamEventArgs<T> : EventArgs
    {
        private ApplicationEnum appName;
        private ChannelEnum chanNum;
        private T paramValue;

        public ThreeParamEventArgs(T arg1, ChannelEnum arg2, ApplicationEnum arg3)
        {
            paramValue = arg1;
            chanNum = arg2;
            appName = arg3;
        }

        public ThreeParamEventArgs(T arg1)
        {
            paramValue = arg1;
        }

        public ApplicationEnum AppName
        {
            get { return appName; }
            internal set { appName = value; }
        }
        public ChannelEnum ChanNum
        {
            get { return chanNum; }
            internal set { chanNum = value; }
        }
        public T ParamValue
        {
            get { return paramValue; }
            internal set { paramValue = value; }
        }
    }
}
