namespace ZENDARO.VnaApp.Events
{
    /// <summary>
    /// This class allows passing multiple parameters using EventHandler&lt;Tuple&lt;T,T2&gt;,Tn...&gt; objects.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Tuple<T>
    {
        #region Constructor

        public Tuple(T first)
        {
            First = first;
        }

        #endregion

        #region Properties and Indexers

        /// <summary>
        /// Settable, so any handler can change a value that other subscribers will see.
        /// </summary>
        public T First { get; set; }

        #endregion
    }

    /// <summary>
    /// This class allows passing multiple parameters using EventHandler&lt;Tuple&lt;T,T2&gt;,Tn...&gt; objects.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="T2"></typeparam>
    public class Tuple<T, T2> : Tuple<T>
    {
        #region Static Methods

        /// <summary>
        /// Lets the compiler infer both type arguments from the values.
        /// </summary>
        public static Tuple<T, T2> Create(T first, T2 second)
        {
            return new Tuple<T, T2>(first, second);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The base constructor stores First and this one adds Second; the larger arities follow
        /// the same pattern.
        /// </summary>
        public Tuple(T first, T2 second) : base(first)
        {
            Second = second;
        }

        #endregion

        #region Properties and Indexers

        public T2 Second { get; set; }

        #endregion
    }

    /// <summary>
    /// This class allows passing multiple parameters using EventHandler&lt;Tuple&lt;T,T2&gt;,Tn...&gt; objects.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="T2"></typeparam>
    /// <typeparam name="T3"></typeparam>
    public class Tuple<T, T2, T3> : Tuple<T, T2>
    {
        #region Constructor

        public Tuple(T first, T2 second, T3 third) : base(first, second)
        {
            Third = third;
        }

        #endregion

        #region Properties and Indexers

        public T3 Third { get; set; }

        #endregion
    }

    /// <summary>
    /// This class allows passing multiple parameters using EventHandler&lt;Tuple&lt;T,T2&gt;,Tn...&gt; objects.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="T2"></typeparam>
    /// <typeparam name="T3"></typeparam>
    /// <typeparam name="T4"></typeparam>
    public class Tuple<T, T2, T3, T4> : Tuple<T, T2, T3>
    {
        #region Constructor

        public Tuple(T first, T2 second, T3 third, T4 fourth) : base(first, second, third)
        {
            Fourth = fourth;
        }

        #endregion

        #region Properties and Indexers

        public T4 Fourth { get; set; }

        #endregion
    }
}
