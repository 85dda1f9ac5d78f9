/*
 * Describes a calibration kit exposing a single model of its type parameter, with no female and
 * male split.
 */
namespace ZENDARO.VnaApp.CalKits
{
    public interface IRefModelKitWOSex<T> : ICalKit
    {
        T Model { get; }
    }
}
