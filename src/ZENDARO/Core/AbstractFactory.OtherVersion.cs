/*
 * Abstract base that declares a public registration entry point and a protected hook; both must be
 * overridden.
 */
namespace ZENDARO.Core
{
    public abstract class AbstractFactory
    {

        public abstract void RegistrateDependencies();
        protected abstract void OnRegistrateDependencies();
    }
}
