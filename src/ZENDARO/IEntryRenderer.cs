/*
 * Contract for a renderer of file list entries: apart from the show-hidden getter and setter,
 * every member acts on the FileListView passed as its first argument.
 */
using System.Drawing;
using System.Windows.Forms;
using EvreRex.OpenSaveDialog;

interface IEntryRenderer {
	/// <summary>
	/// GetShowHidden and SetShowHidden read and write one flag.
	/// </summary>
	bool GetShowHidden();
	void SetShowHidden(bool showHidden);

	void ApplyTheme(FileListView control, ColorThemes theme);
	void ApplyDialogTheme(FileListView control, ColorThemes theme);

	void BindShortcut(FileListView control, Keys key, int value);
	void UpdateItems(FileListView control, ListItemsEventArgs args, int value);
	int GetColumnWidth(FileListView control);

	string GetTitle(FileListView control);
	string GetFileName(FileListView control);

	void SetFilters(FileListView control, string[] filters);
	void SetPromptOptions(FileListView control, ClickArgs args);

	void SetColor(FileListView control, ColorThemes theme, Color value);
}
