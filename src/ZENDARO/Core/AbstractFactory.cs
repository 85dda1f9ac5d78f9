namespace ZENDARO.Core
{
    /// <summary>
    /// Abstract factory for setting up an application
    /// </summary>
    public abstract class AbstractFactory
    {
        /// <summary>
        /// Registrates the dependencies.
        /// </summary>
        public abstract void RegistrateDependencies();
        /// <summary>
        /// Protected hook for subclasses; the shown code does not show where RegistrateDependencies
        /// calls it.
        /// </summary>
        protected abstract void OnRegistrateDependencies();
    }
}
