/*
 * Public option enums for theme, column layout and prompts.
 */
using System.Windows.Forms;

using EvreRex.TransparentControls;

namespace EvreRex.OpenSaveDialog {
	public enum ColorThemes {
		Black,
		Blue
	}

	public enum ColumnType {
		OneColumn,
		TwoColumns
	}

	public enum PromptType {
		Files = 1,
		Folders = 2,
		/// <summary>
		/// 3 is Files (1) OR Folders (2).
		/// </summary>
		FilesAndFolders = 3
	}
}
