/*
 * Describes a calibration kit exposing separate female and male models of its type parameter.
 */
namespace ZENDARO.VnaApp.CalKits
{
    public interface IRefModelKitWithSex<T>:ICalKit
    {
        T FemaleModel { get; }

        T MaleModel { get; }
    }
}
