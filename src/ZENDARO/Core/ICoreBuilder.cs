/*
 * Builds the system control object from an IHamSystem instance.
 */
using ZENDARO.Core.Ham;
using ZENDARO.Core.StateMachine;

namespace ZENDARO.Core
{
    public interface ICoreBuilder
    {
        ISystemControl Build(IHamSystem hamSystem);
    }
}
