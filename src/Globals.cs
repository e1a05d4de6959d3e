#region Using directives
using System.Collections;
using Microsoft.Win32;
#endregion

namespace LineCounterPrototype
{
	/// <summary>
	/// Handles the global variables of the application.
	/// </summary>
	public abstract class Globals
	{
		public static string	InputDir				= "";
		public static string	OutputFile				= "";
		/// <summary>
		/// Read once when the class is first used; a missing registry key leaves it null.
		/// </summary>
		public static string	EMailAddress			= (string)Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ZENLETIA\JLCA Companion Metrics Utility")?.GetValue("EMailAddress");
		public static int		JavaFiles				= 0;
		public static int		JspFiles				= 0;
		public static int		OtherFiles				= 0;
		/// <summary>
		/// Running totals across all files, separate from the per-file entries below.
		/// </summary>
		public static FileCounters DataCounters			= new FileCounters();
		private static Hashtable m_FileCounters			= new Hashtable();

		public static int SumCounters()
		{
			return JavaFiles + JspFiles + OtherFiles;
		}

		/// <summary>
		/// Creates and stores an empty entry on first request, so repeated calls with the same name
		/// always return the same object.
		/// </summary>
		public static FileCounters GetFileCounter(string fileName)
		{
			// This function receives the physical file name of the file and returns a 
			// reference to the filecounter which is theoretically empty, if it has not been
			// already instantiated, so don't put data on it before treating it as a reference
			// properly allocated
			if (m_FileCounters[fileName] == null)
			{
				m_FileCounters[fileName] = new FileCounters();
			}
			return (FileCounters)m_FileCounters[fileName];
		}

		/// <summary>
		/// Returns the live table, keyed by file name, not a copy.
		/// </summary>
		public static Hashtable GetAllFileCounters()
		{
			return m_FileCounters;
		}
	}
}
