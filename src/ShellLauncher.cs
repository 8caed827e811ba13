using System.Diagnostics;

/// <summary>
/// Common 快捷 methods
/// </summary>
public static class ShellLauncher
{
	/// <summary>
	/// Using specified <paramref name="file"/> to create new process through the shell.
	/// </summary>
	/// <param name="file">file to open</param>
	/// <param name="process">the started <see cref="Process"/>, if any</param>
	/// <param name="throwEx">rethrow start errors</param>
	/// <returns>true when a process was started</returns>
	public static bool OpenWithShell(string file, out Process? process, bool throwEx = false)
	{
		process = null;

		if (StringHelpers.IsNullOrEmptyText(file))
		{
			return false;
		}

		try
		{
			var pcsi = new ProcessStartInfo(file)
			{
				UseShellExecute = true
			};
			process = Process.Start(pcsi);
			return process != null;
		}
		catch when (!throwEx)
		{
		}
		return false;
	}

	/// <summary>
	/// Get the id of the first process with the given name
	/// </summary>
	/// <param name="defaultId">custom id, default -1</param>
	/// <returns></returns>
	public static int GetProcessId(string name, int defaultId = -1)
	{
		var p = Process.GetProcessesByName(name);
		return (p is not { Length: > 0 }) ? defaultId : p[0].Id;
	}
}
