using System;

namespace ZENDARO.Common.Events
{
    /// <summary>
    /// Class that serves as an event argument containing two
    /// items.
    /// </summary>
    /// <typeparam name="T">Type for the first property</typeparam>
    /// <typeparam name="S">Type for the second property</typeparam>
    public class TwoParamEventArgs<T, S> : EventArgs
    {
        #region Members

        /// <summary>
        /// Stores the first item
        /// </summary>
        private T paramArg1;

        /// <summary>
        /// Stores the second item
        /// </summary>
        private S paramArg2;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Constructor that takes the two parameters to construct the
        /// request event args.
        /// <param name="arg1">Parameter 1</param>
        /// <param name="arg2">Parameter 2</param>
        /// </summary>
        public TwoParamEventArgs(T arg1, S arg2)
        {
            this.paramArg1 = arg1;
            this.paramArg2 = arg2;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the first event argument.
        /// </summary>
        public T Arg1
        {
            get { return paramArg1; }
            // The setters are internal, so subscribers outside this assembly can only read the
            // values.
            internal set { paramArg1 = value; }
        }

        /// <summary>
        /// Gets the second event argument.
        /// </summary>
        public S Arg2
        {
            get { return paramArg2; }
            internal set { paramArg2 = value; }
        }


        #endregion
    }
}
