/*
 * Exposes four read-write capacitance terms, numbered zero to three, for an open model.
 */
namespace ZENDARO.VnaApp.CalKits
{
    public interface IOpenModel : ICalModel
    {
        double Capacitance0 { get; set; }
        double Capacitance1 { get; set; }
        double Capacitance2 { get; set; }
        double Capacitance3 { get; set; }
    }
}
