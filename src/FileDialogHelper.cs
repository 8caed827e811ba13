/*
 * Static wrappers that show a WinForms file or folder dialog and turn the outcome into a result
 * object, a path array or null. Null covers cancel, a blank path, a failed existence check and any
 * exception. The open-file wrappers change Multiselect for the call, and CheckFileExists when
 * asked. Both are restored in finally, so the caller's dialog keeps its settings.
 */
using System.Windows.Forms;

public static class FileDialogHelper {
	public static PhysicalFileInfo? ShowOpenFile(OpenFileDialog dialog, bool mustExist = false, IWin32Window? owner = null) {
		var multiselect = dialog.Multiselect;
		// Single selection is forced so that FileName holds the one chosen path.
		dialog.Multiselect = false;
		var checkFileExists = dialog.CheckFileExists;
		if (mustExist) {
			dialog.CheckFileExists = true;
		}
		try {
			if (dialog.ShowDialog(owner) != DialogResult.OK) { return null; }
			var path = TextUtil.NullIfBlank(dialog.FileName);
			// With mustExist the file is checked again after the dialog closes; since && binds
			// tighter than ||, either a null path or a missing file gives null.
			return path is null || mustExist && !PhysicalFileInfo.Exists2(path) ? (PhysicalFileInfo?)null : new PhysicalFileInfo(path);
		}
		catch { return null; }
		finally {
			dialog.Multiselect = multiselect;
			if (mustExist) {
				// Restored only when it was changed above.
				dialog.CheckFileExists = checkFileExists;
			}
		}
	}
	public static DirectoryNode? ShowFolderBrowser(FolderBrowserDialog dialog, bool mustExist = false, IWin32Window? owner = null) {
		try {
			if (dialog.ShowDialog(owner) != DialogResult.OK) { return null; }
			var path = TextUtil.NonBlankOrNull(dialog.SelectedPath);
			return path is null || (mustExist && !DirectoryNode.DirectoryExists(path)) ? (DirectoryNode?)null : new DirectoryNode(path);
		}
		catch { return null; }
	}
	public static PhysicalFileInfo? ShowSaveFile(SaveFileDialog dialog, IWin32Window? owner = null) {
		try {
			var path = dialog.ShowDialog(owner) == DialogResult.OK ? TextUtil.NonBlankOrNull(dialog.FileName) : null;
			// The null path from a cancel or a blank name is passed on to FromPathOrNull rather
			// than returned directly.
			return PhysicalFileInfo.FromPathOrNull(path);
		}
		catch { return null; }
	}
	public static string[]? ShowOpenFiles(OpenFileDialog dialog, IWin32Window? owner = null) {
		var multiselect = dialog.Multiselect;
		dialog.Multiselect = true;
		try {
			if (dialog.ShowDialog(owner) != DialogResult.OK) { return null; }
			// The cast lets ?. guard against a null FileNames; a null or empty array returns null
			// rather than an empty array.
			var count = ((string[]?)dialog.FileNames)?.Length;
			return count is null or <= 0 ? null : dialog.FileNames;
		}
		catch { return null; }
		finally {
			dialog.Multiselect = multiselect;
		}
	}
}
