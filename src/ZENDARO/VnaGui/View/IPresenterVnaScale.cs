namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using static ZENDARO.Common.Terminator;
    using ZENDARO.Common.Validations;

    #endregion

    /// <summary>
    /// Extends the vna scale UI element
    /// </summary>
    public interface IPresenterVnaScale : IVnaScale, IAmplitude
    {
        /// <summary>
        /// Sets the top.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <param name="tmType">The terminator.</param>
        void SetTop(float val, TerminatorType tmType);

        /// <summary>
        /// Sets the bottom.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <param name="tmType">The terminator.</param>
        void SetBottom(float val, TerminatorType tmType);

        /// <summary>
        /// Sets the top.
        /// </summary>
        /// <param name="valString">The value string.</param>
        void SetTop(string valString);

        /// <summary>
        /// Sets the bottom.
        /// </summary>
        /// <param name="valString">The value string.</param>
        void SetBottom(string valString);
    }
}
