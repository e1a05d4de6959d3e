// The tests share the Globals counters and the message loop, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace LineCounterPrototype.Tests
{
	#region Using Directives

	using System;
	using System.Windows.Forms;

	#endregion

	/// <summary>
	/// Closes each message box that an action shows, as a user pressing OK would.
	/// </summary>
	internal static class MessageBoxes
	{
		/// <summary>
		/// Runs the action and returns how many message boxes it showed.
		/// </summary>
		public static int CloseAll(Action action)
		{
			int shown = 0;
			EventHandler close = delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal)
					{
						shown++;
						form.Close();
						break;
					}
				}
			};
			Application.Idle += close;
			try
			{
				action();
			}
			finally
			{
				Application.Idle -= close;
			}
			return shown;
		}
	}
}
