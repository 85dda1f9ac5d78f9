/*
 * Generic contract with settable Min and Max bounds that validates a float value.
 */
namespace Sonic.PublicInterfaces.Channels.Application
{
    public interface IValidator<T>
    {
        T Min { get; set; }
        T Max { get; set; }
        bool Validate(float value);
    }
}
