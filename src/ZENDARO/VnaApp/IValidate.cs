/*
 * A single settable ValidateEnabled flag.
 */
namespace ZENDARO.VnaApp
{
    public interface IValidate
    {
        bool ValidateEnabled { get; set; }
    }
}
