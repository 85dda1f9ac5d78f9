namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    using static ZENDARO.VnaApp.VnaEnum;

    #endregion

    /// <summary>
    /// A simple interface that exposes required properties/method of the <c>CalCoefficientcollection</c> class
    /// </summary>
    public interface IRFCalCoefficientCollection : IEnumerable<IRFCalCoefficient>, ICloneable 
    {
        #region Properties

        /// <summary>
        /// Gets or sets the frequency.
        /// </summary>
        IEnumerable<double> Frequency { get; set; }

        /// <summary>
        /// Gets the <see cref="IRFCalCoefficient"/> instance 
        /// that match the specifed key in items collection.
        /// </summary>
        /// <value>The <see cref="IRFCalCoefficient"/> instance.</value>
        IRFCalCoefficient this[ErrorTerms key] { get; }

        /// <summary>
        /// Gets or sets the time stamp.
        /// </summary>
        DateTime TimeStamp { get; set; }

        /// <summary>
        /// Gets the number of items in this instance
        /// </summary>
        int Count { get; }

        #endregion Properties
    }
}
