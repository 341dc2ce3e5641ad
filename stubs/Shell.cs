// Stand-in for the Windows shell's opening of documents through Process.Start (ShellExecute's
// "open" verb with the file's associated program). Mono here starts only programs: a document
// fails with "Access denied". This type takes precedence over System's in the program's
// assembly; a document (a Windows path, backslashes as separators) is handed on to the
// desktop's xdg-open, and a program with arguments is started by System's own Process.
using System.Reflection;

namespace System.Diagnostics
{
	public class Process
	{
		private static object Run(ProcessStartInfo info)
		{
			Type system = typeof(ProcessStartInfo).Assembly.GetType("System.Diagnostics.Process");
			try
			{
				return system.GetMethod("Start", new Type[] { typeof(ProcessStartInfo) }).Invoke(null, new object[] { info });
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		public static object Start(string fileName)
		{
			ProcessStartInfo info = new ProcessStartInfo("xdg-open");
			info.Arguments = "\"" + fileName.Replace('\\', '/') + "\"";
			info.UseShellExecute = false;
			return Run(info);
		}

		public static object Start(string fileName, string arguments)
		{
			return Run(new ProcessStartInfo(fileName, arguments));
		}
	}
}
