/*
 * Exposes four read-write inductance terms, numbered zero to three, for a short model.
 */
namespace ZENDARO.VnaApp.CalKits
{
    public interface IShortModel : ICalModel
    {
        double Inductance0 { get; set; }
        double Inductance1 { get; set; }
        double Inductance2 { get; set; }
        double Inductance3 { get; set; }
    }
}
