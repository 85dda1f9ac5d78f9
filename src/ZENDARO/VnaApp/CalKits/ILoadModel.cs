/*
 * Describes a load model for calibration kits as read-write doubles: one unnumbered and three
 * numbered capacitance terms, four inductance terms, three lengths, a line impedance and a
 * resistance.
 */
namespace ZENDARO.VnaApp.CalKits {
    public interface ILoadModel : ICalModel {
        double Capacitance { get; set; }
        double Capacitance1 { get; set; }
        double Capacitance2 { get; set; }
        double Capacitance3 { get; set; }
        double Inductance0 { get; set; }
        double Inductance1 { get; set; }
        double Inductance2 { get; set; }
        double Inductance3 { get; set; }
        double Length1 { get; set; }
        double Length2 { get; set; }
        double Length3 { get; set; }
        double LineImped { get; set; }
        double Resistance { get; set; }
    }
}
