/*
 * Holds one header and result text pair; both start as "--" until assigned.
 */
namespace ZENDARO.Gui.PowerMeter.SummaryTable
{
    public class SummaryItem
    {
        public SummaryItem()
        {
            Header = "--";
            Result = "--";
        }
        public string Header { get; set; }
        public string Result { get; set; }
    }
}
