/*
 * One switch, MessageIsOn, inherited by IRangeSetup and ITimeDomainSetup.
 */
namespace ZENDARO.Vna.App.TimeDomains
{
    public interface IValidationMessage
    {
        bool MessageIsOn { get; set; }
    }
}
