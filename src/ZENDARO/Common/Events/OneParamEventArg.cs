using System;

namespace ZENDARO.Common.Events
{
    /// <summary>
    /// Class that serves as an event argument containing a 
    /// single item.
    /// </summary>
    /// <typeparam name="T">Type of the item</typeparam>
    public class OneParamEventArg<T> : EventArgs
    {
        #region Members

        /// <summary>
        /// Stores the item for the argument
        /// </summary>
        private T paramArg1;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Constructor that takes one parameter to construct the
        /// request event args.
        /// <param name="arg1">Parameter</param>
        /// </summary>
        public OneParamEventArg(T arg1)
        {
            this.paramArg1 = arg1;
        }


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the event argument.
        /// </summary>
        public T Arg1
        {
            get { return paramArg1; }
            // The setter is internal, so subscribers outside this assembly can only read the
            // value.
            internal set { paramArg1 = value; }
        }

        #endregion
    }
}
