/*
 * Generic event data holding two values of independent types, both set by the constructor and
 * readable by any handler. The setters are internal, so only code in the same assembly can replace
 * either value afterwards.
 */
namespace ZENDARO.Common.Events
{
    using System;

    /// <summary>
    /// Two parameter version of normal event data class
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="S"></typeparam>
    public class TwoParamEventArgs<T, S> : EventArgs
    {
        #region Attributes
        private S paramArg2;
        private T paramArg1;
        #endregion

        #region Construction and Initialization
        public TwoParamEventArgs(T arg1, S arg2)
        {
            paramArg1 = arg1;
            paramArg2 = arg2;
        }
        #endregion

        #region  Arg1 and Arg2
        public T Arg1
        {
            get { return paramArg1; }
            internal set { paramArg1 = value; }
        }

        public S Arg2
        {
            get { return paramArg2; }
            internal set { paramArg2 = value; }
        }
        #endregion
    }
}
