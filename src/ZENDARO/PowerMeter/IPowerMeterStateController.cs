/*
 * Lets a state move the controller to a named state or back.
 */
namespace ZENDARO.PowerMeter
{
    internal interface IPowerMeterStateController
    {
        void SetNextState(PowerStateEnum nextState);
        void GotoPreviousState();
    }
}
