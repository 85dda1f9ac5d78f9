/*
 * Holds one display row of inspection results: its row kind, selection state and index, then the
 * zone name and text for diameter, defect and scratch figures, with pass/fail values kept beside
 * the defect and scratch text.
 */
using ZENDARO.VIP.App;

namespace ZENDARO.Gui.VIP.VIPDisplay
{
    public class InspectionResultRowItem
    {
        public VIPTableRowTypes RowType { get; set; }
        public bool IsSelectable { get; set; }
        public VIPTableRowTypes SelectedRowType { get; set; }
        public int RowIndex { get; set; }

        public string ZoneName { get; set; }
        public string Diameter { get; set; }
        public string Defects { get; set; }
        public VIPEnum.PassFail DefectsValue { get; set; }
        public string DefectCount { get; set; }
        public string DefectArea { get; set; }
        public string Scratches { get; set; }
        public VIPEnum.PassFail ScratchesValue { get; set; }
        public string ScratchCount { get; set; }
    }
}
