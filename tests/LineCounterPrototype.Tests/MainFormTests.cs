/*
 * Drives MainForm as a user would: each test gets a fresh temporary project folder and a shown
 * form, fills the text boxes found by name, clicks the buttons, then checks the results file, the
 * summary, the mail a local SMTP server receives and how many message boxes appeared.
 */
namespace LineCounterPrototype.Tests
{
	#region Using Directives

	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Net.Sockets;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using System.Xml.Linq;
	using Xunit;

	#endregion

	/// <summary>
	/// Counts a folder through the main window, as Main shows it.
	/// </summary>
	public class MainFormTests : IDisposable
	{
		private string m_folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private string m_results;
		private MainForm m_form = new MainForm();

		public MainFormTests()
		{
			// Beside the folder, not inside it, so counting never takes the results file as
			// another file.
			m_results = m_folder + ".xml";
			Directory.CreateDirectory(Path.Combine(m_folder, "web"));
			m_form.Show();
		}

		public void Dispose()
		{
			m_form.Close();
			Directory.Delete(m_folder, true);
			File.Delete(m_results);
		}

		/// <summary>
		/// Starts the SMTP server on localhost port 25 and waits until it takes connections.
		/// </summary>
		private static Process StartMailServer()
		{
			// Unbuffered output lets the server's printout of each mail reach the redirected
			// stdout before Kill.
			ProcessStartInfo start = new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:25");
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.EnvironmentVariables["PYTHONUNBUFFERED"] = "1";
			Process server = Process.Start(start);
			// Retries every 100 ms; from the hundredth try the filter stops catching, so the
			// SocketException fails the test.
			for (int tries = 0; ; tries++)
			{
				try
				{
					new TcpClient("127.0.0.1", 25).Close();
					return server;
				}
				catch (SocketException) when (tries < 100)
				{
					System.Threading.Thread.Sleep(100);
				}
			}
		}

		private string ClickProcess(string folder, string outputFile)
		{
			m_form.Controls.Find("Project folder", true)[0].Text = folder;
			m_form.Controls.Find("Results file", true)[0].Text = outputFile;
			((Button)m_form.Controls.Find("Process", true)[0]).PerformClick();
			return m_form.Controls.Find("Summary", true)[0].Text;
		}

		[Fact]
		public void ProcessCountsTheFolderAndShowsTheSummary()
		{
			File.WriteAllText(Path.Combine(m_folder, "A.java"), "class A {\n\t// note\n}\n");
			// The & must survive the XML results file, and the web subfolder checks that counting
			// goes into subfolders.
			File.WriteAllText(Path.Combine(m_folder, "web", "a&b.jsp"), "<%@ page import=\"x\" %>\n<p>hi</p>\n");
			File.WriteAllText(Path.Combine(m_folder, "readme.txt"), "text");

			string summary = ClickProcess(m_folder, m_results);
			string first = File.ReadAllText(m_results);
			// A second run must match the first, which holds only because Process_Click resets the
			// Globals counters.
			Assert.Equal(summary, ClickProcess(m_folder, m_results));
			Assert.Equal(first, File.ReadAllText(m_results));

			// Java gives two source lines and one commented; JSP gives one page-directive source
			// line and one HTML line; total 5.
			Assert.Equal(new[] {"Java Files=1", "JSP Files=1", "Other Files=1", "Total=3",
				"Blank Lines=0", "Commented Lines=1", "Source Code Lines=3", "HTML Code Lines=1", "Total=5",
				"TagLib Directives=0", "Page Directives=1", "Include Directives=0", "Total Directives=1"},
				XElement.Parse(first).Descendants().Where(e => e.Attribute("Name") != null)
				.Select(e => e.Attribute("Name").Value + "=" + e.Attribute("Value").Value));
			// Names are relative to the folder and begin with a separator; sorting drops any
			// dependence on file order.
			char slash = Path.DirectorySeparatorChar;
			Assert.Equal(new[] {slash + "A.java", slash + "web" + slash + "a&b.jsp"},
				XElement.Parse(first).Descendants("File").Select(e => e.Value.Trim()).OrderBy(n => n));
			Assert.Equal("Processed files .java 1 .jsp 1 others 1 Total Files 3 "
				+ "Source Code Metrics Java source code lines 3 HTML code lines 1 Commented lines 1 Blank lines 0 Total Lines 5 "
				+ "JSP Directive Metrics TagLib Directives 0 Page Directives 1 Include Directives 0 Total Directives 1",
				Regex.Replace(summary, @"\s+", " ").Trim());
		}

		[Fact]
		public void SendMailsTheResultsToTheAddressInTheRegistry()
		{
			File.WriteAllText(Path.Combine(m_folder, "A.java"), "class A {}\n");
			// Processing first writes the results file that Send attaches.
			ClickProcess(m_folder, m_results);
			m_form.Controls.Find("E-mail address", true)[0].Text = "me@example.org";
			Process server = StartMailServer();
			int shown;
			try
			{
				// The click is expected to show one message box, which CloseAll closes so the
				// click returns.
				shown = MessageBoxes.CloseAll(((Button)m_form.Controls.Find("Send", true)[0]).PerformClick);
			}
			finally
			{
				server.Kill();
			}
			string received = server.StandardOutput.ReadToEnd();

			Assert.Equal(1, shown);
			// Two parts after splitting on the server's marker means exactly one mail arrived.
			Assert.Equal(2, received.Split(new[] {"MESSAGE FOLLOWS"}, StringSplitOptions.None).Length);
			Assert.Contains("From: <me@example.org>", received);
			Assert.Contains("To: <info@metrics-vendor.example>", received);
			Assert.Contains(Utils.CreateText(), received);
			Assert.Contains("Content-Disposition: attachment; filename=\"" + Path.GetFileName(m_results) + "\"", received);
		}

		[Fact]
		public void ProcessShowsAnErrorForAMissingFolderOrAResultsFileThatCannotBeWritten()
		{
			// Each bad input must show one error box; a missing folder must stop before any
			// results file is written.
			Assert.Equal(1, MessageBoxes.CloseAll(() => ClickProcess(Path.Combine(m_folder, "missing"), m_results)));
			Assert.False(File.Exists(m_results));
			Assert.Equal(1, MessageBoxes.CloseAll(() => ClickProcess(m_folder, Path.Combine(m_folder, "missing", "results.xml"))));
		}
	}
}
