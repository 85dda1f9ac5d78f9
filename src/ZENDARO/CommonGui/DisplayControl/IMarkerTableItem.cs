namespace ZENDARO.CommonGui.DisplayControl
{
    /// <summary>
    /// One marker table cell, identified by a MarkerTableItemEnum name, with settable text and
    /// width.
    /// </summary>
    public interface IMarkerTableItem
    {
        MarkerTableItemEnum Name
        {
            get;
            set;
        }

        string Text
        {
            get;
            set;
        }

        int Width
        {
            get;
            set;
        }
    }
}
