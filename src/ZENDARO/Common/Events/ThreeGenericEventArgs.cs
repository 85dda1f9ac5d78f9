using System;

namespace ZENDARO.Common.Events
{
    /// <summary>
    /// Class that serves as an event argument containing three
    /// items.
    /// </summary>
    /// <typeparam name="T">Type for the first property</typeparam>
    /// <typeparam name="S">Type for the second property</typeparam>
    /// <typeparam name="V">Type for the third property</typeparam>
    public class ThreeGenericEventArgs<T, S, V> : EventArgs
    {
        #region Members

        /// <summary>
        /// Stores the first item
        /// </summary>
        private T _param1;

        /// <summary>
        /// Stores the second item
        /// </summary>
        private S _param2;

        /// <summary>
        /// Stores the third item
        /// </summary>
        private V _param3;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Constructor that takes the three parameters to construct the
        /// request event args.
        /// <param name="arg1">Parameter 1</param>
        /// <param name="arg2">Parameter 2</param>
        /// <param name="arg3">Parameter 3</param>
        /// </summary>
        public ThreeGenericEventArgs(T arg1, S arg2, V arg3)
        {
            this._param1 = arg1;
            this._param2 = arg2;
            this._param3 = arg3;
        }

        /// <summary>
        /// Constructor that takes the one parameters to construct the
        /// request event args. It is used in sequencer Application Event.
        /// <param name="arg1">Parameter 1</param>
        /// </summary>
        public ThreeGenericEventArgs(T arg1)
        {
            // Param2 and Param3 keep their type defaults, null for reference types, unless
            // internal code sets them later.
            this._param1 = arg1;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the second event argument.
        /// </summary>
        public S Param2
        {
            get { return _param2; }
            // The setters are internal, so handlers outside this assembly can read the arguments
            // but never change them.
            internal set { _param2 = value; }
        }

        /// <summary>
        /// Gets the third event argument.
        /// </summary>
        public V Param3
        {
            get { return _param3; }
            internal set { _param3 = value; }
        }

        /// <summary>
        /// Gets the first event argument.
        /// </summary>
        public T Param1
        {
            get { return _param1; }
            internal set { _param1 = value; }
        }

        #endregion
    }
}
