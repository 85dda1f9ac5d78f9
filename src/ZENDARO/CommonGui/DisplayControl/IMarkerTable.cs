using System.Collections.Generic;

namespace ZENDARO.CommonGui.DisplayControl
{
    /// <summary>
    /// Couples one annotation with a replaceable sequence of items that make up a marker table.
    /// </summary>
    public interface IMarkerTable
    {
        IMarkerAnnotations MarkerAnnotation
        {
            get;
        }

        IEnumerable<IMarkerTableItem> MarkerTableItems
        {
            get;
            set;
        }
    }
}
