using System;

namespace ZENDARO.Common.Events
{ 
    /// <summary>
    /// This class is entended to provide a generic argument passing in the events
    /// Generic type T defines the parameter type
    /// </summary>
    /// <typeparam name="T">Type of a parameter in event</typeparam>
    public class OneParamEventArg<T> : EventArgs
    {
        private T paramArg1; //the argument part

        public OneParamEventArg(T arg1)
        {
            this.paramArg1 = arg1;
        }
       
        /// <summary>
        /// Handlers can only read the value. The internal setter lets code in this assembly change
        /// it, for example to reuse one argument object.
        /// </summary>
        public T Arg1
        {
            get { return paramArg1; }
            internal set { paramArg1 = value; }
        }
    }
}
