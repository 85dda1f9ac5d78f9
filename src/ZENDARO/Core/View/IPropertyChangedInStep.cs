namespace ZENDARO.Core.View
{
    using System;

    /// <summary>
    /// Provide property step change related interface which is usually used for data source binding purpose
    /// </summary>
    public interface IPropertyChangedInStep
    {
        /// <summary>
        /// Raised when we detect the property changed in step
        /// </summary>
        event EventHandler<PropertyStepChangeArgs> PropertyChangedInStep;
        
        /// <summary>
        /// Enable the hooking of binding change or initiate by Smart Source Framework (ZENDARO.BindingExt.dll)
        /// </summary>
        event EventHandler BindingChanged;
        
        /// <summary>
        /// Raise the binding event, usually means Step up or Step down
        /// </summary>
        /// <param name="propertyName">The associated property</param>
        /// <param name="direction">The step direction</param>
        void RaiseProperyStepChangeEvent(string propertyName, Direction direction);
        
        /// <summary>
        /// Raise data binding change
        /// </summary>
        /// <param name="propertyName">The associated property</param>
        /// <param name="isInitiateBinding">It's binding owns status</param>
        void RaiseBindingChangeEvent(string propertyName, bool isInitiateBinding);
    }
}
