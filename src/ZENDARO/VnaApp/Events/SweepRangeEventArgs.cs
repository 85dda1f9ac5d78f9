/*
 * Carries a sweep range for a chosen value type T: start and stop, optionally center, span and
 * step size, with the channel and application the range belongs to. Each constructor fills a
 * different subset of fields, and any field it skips keeps default(T) or its enum default.
 * Subscribers read the values through properties.
 */
using System;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.Events
{
    /// <summary>
    /// Provides data for the sweep event
    /// </summary>
    public class SweepRangeEventArgs<T> : EventArgs
    {
        /// <summary>
        /// appName and chanNum are set only by the two constructors that take them; the other
        /// overloads leave them at their enum defaults.
        /// </summary>
        private ApplicationEnum appName;
        private T center;
        private ChannelEnum chanNum;
        private T span;
        private T start;
        /// <summary>
        /// stepSize is set only by the two overloads that take it; otherwise it stays default(T),
        /// which is 0 when T is double.
        /// </summary>
        private T stepSize;
        private T stop;

        /// <summary>
        /// Center and span are stored as given; nothing here checks that they agree with start and
        /// stop.
        /// </summary>
        public SweepRangeEventArgs(T start, T stop, T center, T span,
                                   ChannelEnum chanNum, ApplicationEnum appName)
        {
            this.start = start;
            this.stop = stop;
            this.center = center;
            this.span = span;
            this.chanNum = chanNum;
            this.appName = appName;
        }

        /// <summary>
        /// Sets the same fields as the six-argument constructor, plus the step size.
        /// </summary>
        public SweepRangeEventArgs(T start, T stop, T center, T span, T stepSize,
                                   ChannelEnum chanNum, ApplicationEnum appName)
        {
            this.start = start;
            this.stop = stop;
            this.center = center;
            this.span = span;
            this.chanNum = chanNum;
            this.appName = appName;
            this.stepSize = stepSize;
        }

        /// <summary>
        /// Only start and stop are set; center, span and step size stay at default(T).
        /// </summary>
        public SweepRangeEventArgs(T start, T stop)
        {
            this.start = start;
            this.stop = stop;
        }

        /// <summary>
        /// Step size stays default(T), so with a numeric T a subscriber cannot tell an omitted step
        /// size from a zero one.
        /// </summary>
        public SweepRangeEventArgs(T start, T stop, T center, T span)
        {
            this.start = start;
            this.stop = stop;
            this.center = center;
            this.span = span;
        }

        /// <summary>
        /// As in the four-value overload, channel and application stay at their enum defaults.
        /// </summary>
        public SweepRangeEventArgs(T start, T stop, T center, T span, T stepSize)
        {
            this.start = start;
            this.stop = stop;
            this.center = center;
            this.span = span;
            this.stepSize = stepSize;
        }

        /// <summary>
        /// Setters are internal, so subscribers outside this assembly can only read.
        /// </summary>
        public ApplicationEnum AppName
        {
            get { return appName; }
            internal set { appName = value; }
        }

        public T Center
        {
            get { return center; }
            internal set { center = value; }
        }

        public ChannelEnum ChanNum
        {
            get { return chanNum; }
            internal set { chanNum = value; }
        }

        public T Span
        {
            get { return span; }
            internal set { span = value; }
        }

        public T Start
        {
            get { return start; }
            internal set { start = value; }
        }

        public T StepSize
        {
            get { return stepSize; }
            internal set { stepSize = value; }
        }

        /// <summary>
        /// Stop, like Start, is set by every constructor.
        /// </summary>
        public T Stop
        {
            get { return stop; }
            internal set { stop = value; }
        }
    }
}
