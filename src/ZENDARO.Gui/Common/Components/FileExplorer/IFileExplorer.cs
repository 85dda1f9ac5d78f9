/*
 * Contracts for a file explorer view. ShowList loads a path and returns an int, twiddle and enter
 * keys move through and choose entries, SortColumn orders a column, and the click events report
 * the Pathnode involved. IFileItem pairs a full name with its ExplorerFileType.
 */
using System;
using ZENDARO.Common.Events;

namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public interface IFileExplorer
    {
        event EventHandler<OneParamEventArg<Pathnode>> NodeClickedEvent;
        event EventHandler<OneParamEventArg<Pathnode>> NodeDoubleClickedEvent;

        int    ShowList(string path);
        
        string CurrentPath { get; }

        void HandleKeyTwiddle(bool isUp);
        void HandleKeyEnter();

        void SortColumn(SortOrder type, int column);

        void OnActivation();
        void OnDeactivation();
    }

    public interface IFileItem
    {
        string FullName { get; set; }
        ExplorerFileType FileType { get; set; }
    }
}
