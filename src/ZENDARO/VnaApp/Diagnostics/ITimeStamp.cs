/*
 * Splits a time stamp into read-only unsigned fields, year through second.
 */
namespace ZENDARO.VnaApp.Diagnostics {
    public interface ITimeStamp {
        uint Date { get; }
        uint Hour { get; }
        uint Minute { get; }
        uint Month { get; }
        uint Second { get; }
        uint Year { get; }
    }
}
