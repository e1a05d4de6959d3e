/*
 * Static helpers that turn the counters filled during processing into output and talk to the user.
 * SendInfoMail mails an attached results file through System.Web.Mail after checking the registry
 * for a mail client, and reports the outcome as a MailResult. CreateXmlFile writes the totals and
 * per-file counters from Globals to Globals.OutputFile as XML. CreateText builds the same totals
 * as an RTF string. Both read Globals.DataCounters and the per-file counters that
 * Processing.ContextEvaluator increments, so they give meaningful numbers only after the files
 * have been processed. ErrorMessage is the single message-box path for errors and for information
 * alike.
 */
namespace LineCounterPrototype
{
	#region Using Directives

	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.IO;
	using Microsoft.Win32;
	using System.Web.Mail;

	#endregion

	/// <summary>
	///	Helper methods for mailing the results, showing messages and writing the results.
	/// </summary>
	public abstract class Utils
	{
		#region Message Constantes

		public static string Email_RememberNote = "Please remember to send the results file to the following address: info@metrics-vendor.example.";
		public static string Email_UnableSend	 = "The " + " was unable to send the results.";
		public static string Email_NotCliente	 = "There is no mail client installed on this machine.";

		#endregion

		#region Enum

		/// <summary>
		/// Represent the result od the function SendInfoMail
		/// </summary>
		public enum MailResult: int
		{
			/// <summary>
			/// Each value maps to one exit path of SendInfoMail: -1 when any exception is caught, 0
			/// when no mail client is registered, and 1 once SmtpMail.Send returns.
			/// </summary>
			GeneralError	= -1,
			NoHaveClient	= 0,
			Success			= 1
		}

		#endregion
		#region Public static methods
		/// <summary>
		/// Send a mail to ZenleTia to contain the metric file.
		/// </summary>
		/// <param name="from">FromField</param>
		/// <param name="attach">File attachment</param>
		/// <param name="body">The text that contain the mail</param>
		/// <returns>Status of the operation</returns>
		public static Utils.MailResult SendInfoMail(String from, String attach, String body)
		{
			// Every path below overwrites this value, so it only matters if that ever stops being
			// true.
			Utils.MailResult result = MailResult.GeneralError;
			try
			{
				// OpenSubKey returns null when the key is missing; a key that exists but has no
				// subkeys is also treated as having no mail client.
				RegistryKey mailClientsKey = Registry.LocalMachine.OpenSubKey("software\\clients\\mail");
				if( mailClientsKey != null && mailClientsKey.SubKeyCount > 0)
				{
					// The key is closed before the message is built, so a failure while sending
					// cannot leave it open.
					mailClientsKey.Close();
					//Creating instance of MailMessage
					MailMessage msg = new MailMessage();
					// The recipient always comes from Globals and cannot be set by the caller;
					// only the sender, body and attachment path are parameters.
					msg.To			= Globals.EMailAddress;
					msg.From		= from;
					msg.Subject		= "Analysis Results – JLCA Companion";
					msg.Body		= body;
					// attach is a file path; MailAttachment refers to that file when the message
					// is sent.
					msg.Attachments.Add(new MailAttachment(attach));

					SmtpMail.Send(msg);
					result = Utils.MailResult.Success;					
					// ErrorMessage is also used for success notices, here with the Information
					// icon.
					ErrorMessage("The E-Mail message was sent successfully.", MessageBoxIcon.Information);
				}
				else
				{
					// This branch is reached with a null key or with a key that has zero subkeys;
					// only the second one needs closing.
					if (mailClientsKey != null)
						mailClientsKey.Close();
					result = Utils.MailResult.NoHaveClient;
				}
			}
			catch(Exception ex)
			{
				// Registry, attachment and SMTP failures all end here; the user sees the message
				// and the caller gets GeneralError.
				ErrorMessage("The following error ocurred while trying to send the message: " + ex.Message, MessageBoxIcon.Error);				
				result = Utils.MailResult.GeneralError;
			}

			return result;
			
		}
		#endregion

		#region Public Static Helper Functions
		public static bool IsValidFolder(string folderName)
		{
			return System.IO.Directory.Exists(folderName);
		}
		/// <summary>
		/// This function validate that the address meet the min criteria
		/// </summary>
		/// <param name="address">E-Mail</param>
		/// <returns></returns>
		public static bool IsValidAdress(string address)
		{
			return address.Length > 4 &&
				//Exist @
				address.IndexOf('@') != -1 && address.LastIndexOf('@') > 0 &&
				//Exist .
				address.IndexOf('.') != -1 && address.LastIndexOf('.') > 2 && address.LastIndexOf('.') < address.Length - 1 &&
				//Exist one . after @ with text between them
				address.LastIndexOf('.') - address.LastIndexOf('@') > 1  &&
				//Not exist space
				address.IndexOf(' ') == -1;			
		}
		/// <summary>
		/// This function show a Message box that contain the error message
		/// </summary>
		/// <param name="displayText">Message to show</param>
		/// <param name="icon">Icon to show</param>
		public static void ErrorMessage(string displayText, MessageBoxIcon icon)
		{
			// The caption is fixed, so every message in the program shows the same title.
			MessageBox.Show(displayText , "ZenleTia JLCA Companion Metrics Utility",
				MessageBoxButtons.OK, icon);
		}
		#endregion

		#region  Metric Calculator

		/// <summary>
		/// This function writes the collected metrics as XML
		/// to the output file.
		/// </summary>
		public static void CreateXmlFile()
		{
			// The writer is declared outside the try so that the catch can close a file that was
			// opened but only partly written.
			TextWriter tw = null;
			try
			{
				// Creates or overwrites the output file; any exception in this method closes it
				// and is shown to the user.
				tw = File.CreateText(Globals.OutputFile);

				tw.WriteLine("<Results>");

				tw.WriteLine( "<FilesSummary>");
				tw.WriteLine( "<FileSummary Name=\"Java Files\" Value=\"" + Globals.JavaFiles + "\" />");
				tw.WriteLine( "<FileSummary Name=\"JSP Files\" Value=\"" + Globals.JspFiles + "\" />");
				tw.WriteLine( "<FileSummary Name=\"Other Files\" Value=\"" + Globals.OtherFiles + "\" />");
				tw.WriteLine( "<FileSummary Name=\"Total\" Value=\"" + Globals.SumCounters() + "\" />");
				tw.WriteLine( "</FilesSummary>");
				
				tw.WriteLine( "<LinesSummary>");
				tw.WriteLine( "<LineSummary Name=\"Blank Lines\" Value=\"" + Globals.DataCounters.BlankLines + "\" />");
				tw.WriteLine( "<LineSummary Name=\"Commented Lines\" Value=\"" + Globals.DataCounters.CommentedLines + "\" />");
				tw.WriteLine( "<LineSummary Name=\"Source Code Lines\" Value=\"" + Globals.DataCounters.SourceLines + "\" />");
				tw.WriteLine( "<LineSummary Name=\"HTML Code Lines\" Value=\"" + Globals.DataCounters.HTMLLines + "\" />");
				tw.WriteLine( "<LineSummary Name=\"Total\" Value=\"" + Globals.DataCounters.SumCounters() + "\" />");
				tw.WriteLine( "</LinesSummary>");
				
				tw.WriteLine( "<JSPDirectiveSummary>");
				tw.WriteLine( "<JSPDirectiveSummary Name=\"TagLib Directives\" Value=\"" + Globals.DataCounters.TagLibDirectives + "\" />");
				tw.WriteLine( "<JSPDirectiveSummary Name=\"Page Directives\" Value=\"" + Globals.DataCounters.PageDirectives + "\" />");
				tw.WriteLine( "<JSPDirectiveSummary Name=\"Include Directives\" Value=\"" + Globals.DataCounters.IncludeDirectives + "\" />");
				tw.WriteLine( "<JSPDirectiveSummary Name=\"Total Directives\" Value=\"" + Globals.DataCounters.SumDirectives() + "\" />");
				tw.WriteLine( "</JSPDirectiveSummary>");
				
				tw.WriteLine( "<Files>");
				// Hashtable enumeration order is unspecified, so the order of the File elements
				// can differ from one run to the next.
				Hashtable hashFilesCounters = Globals.GetAllFileCounters();
				FileCounters fileCounters	= null;
				string fileName				= "";
				foreach (string file in hashFilesCounters.Keys)
				{
					fileCounters = (FileCounters) hashFilesCounters[file];

					tw.Write( "<File " + "BlankLines=\"" + fileCounters.BlankLines + "\"");
					tw.Write( " CommentedLines=\"" + fileCounters.CommentedLines + "\"");
					tw.Write( " SourceCodeLines=\"" + fileCounters.SourceLines + "\"");
					tw.Write( " HTMLCodeLines=\"" + fileCounters.HTMLLines + "\"");
					tw.Write( " TotalLines=\"" + fileCounters.SumCounters() + "\"");
					tw.Write( " TagLibDirectives=\"" + fileCounters.TagLibDirectives + "\"");
					tw.Write( " PageDirectives=\"" + fileCounters.PageDirectives + "\"");
					tw.Write( " IncludeDirectives=\"" + fileCounters.IncludeDirectives + "\"");
					tw.Write( " TotalDirectives=\"" + fileCounters.SumDirectives() + "\"");
					tw.Write( ">");

					// This strips the input directory prefix. For example, InputDir "C:\src" and
					// key "C:\src\a\B.java" give "\a\B.java". A key shorter than InputDir makes
					// Remove throw, which is reported by the catch below.
					fileName = file.Remove(0,Globals.InputDir.Length);

					// Only the file name is escaped for XML; the attributes are numbers and need
					// no escaping.
					tw.Write( " " + System.Security.SecurityElement.Escape(fileName) + " </File>\n");

				}

				tw.WriteLine( "</Files>");
	

				tw.WriteLine("</Results>");
				// On success the writer is flushed and closed here. On failure the catch closes
				// it, and the file may be left incomplete.
				tw.Flush();
				tw.Close();
			}
			catch(Exception ex)
			{
				if (tw != null)
					tw.Close();
				ErrorMessage("The following error occurred while writing the results file: " + ex.Message, MessageBoxIcon.Error);
			}

		}

		/// <summary>
		/// This function is the responsible of create the text to be send
		/// in an email message, or saved like RTF file
		/// </summary>
		/// <returns>A string object with the RTF human formated</returns>
		public static string CreateText()
		{
			// RTF header and font table: font 0 is used for the body text and font 1 for the final
			// empty paragraph.
			string text  = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033" +
				"{\\fonttbl{\\f0\\fswiss\\fprq2\\fcharset0 Verdana;}{\\f1\\fnil\\fcharset0 Microsoft Sans Serif;}}";

			// Colour table entry 1 is the heading colour selected by \cf1; \cf0 switches back to
			// the default colour.
			text +=	"{\\colortbl ;\\red51\\green51\\blue153;}";
			text +=	"\\viewkind4\\uc1\\pard\\cf1\\b\\f0\\fs20\\par Processed files\\par";
			text +=	"\\cf0\\b0";
			text +=	"\\tab .java\\tab\\tab " + Globals.JavaFiles.ToString() + "\\par";
			text +=	"\\tab .jsp\\tab\\tab " + Globals.JspFiles.ToString() + "\\par";
			text +=	"\\tab others\\tab\\tab " + Globals.OtherFiles.ToString() + "\\par";
			// The total is summed here from the three file counters. For example, 10 Java, 5 JSP
			// and 3 other files give 18.
			text +=	"\\b Total Files\\tab " + (Globals.JavaFiles + Globals.JspFiles + Globals.OtherFiles) + "\\par";
			text +=	"\\par\\par";

			text +=	"\\cf1 Source Code Metrics\\par";
			text +=	"\\cf0\\b0";
			text +=	"\\tab Java source code lines\\tab " + Globals.DataCounters.SourceLines.ToString() + "\\par";
			text +=	"\\tab HTML code lines\\tab\\tab " + Globals.DataCounters.HTMLLines.ToString() + "\\par";
			text +=	"\\tab Commented lines\\tab\\tab " + Globals.DataCounters.CommentedLines.ToString() + "\\par";
			text +=	"\\tab Blank lines\\tab\\tab\\tab " + Globals.DataCounters.BlankLines.ToString() + "\\par";
			// The line total adds the four line counters; directive counts are reported separately
			// and are not included.
			text +=	"\\b Total Lines\\tab " + (Globals.DataCounters.SourceLines + 
			        Globals.DataCounters.CommentedLines + Globals.DataCounters.BlankLines + Globals.DataCounters.HTMLLines) + "\\par";
			text +=	"\\par\\par";

			text +=	"\\cf1 JSP Directive Metrics\\par";
			text +=	"\\cf0\\b0";
			text +=	"\\tab TagLib Directives\\tab " + Globals.DataCounters.TagLibDirectives.ToString() + "\\par";
			text +=	"\\tab Page Directives\\tab " + Globals.DataCounters.PageDirectives.ToString() + "\\par";
			text +=	"\\tab Include Directives\\tab " + Globals.DataCounters.IncludeDirectives.ToString() + "\\par";
			text +=	"\\b Total Directives\\tab " + (Globals.DataCounters.TagLibDirectives + 
				Globals.DataCounters.PageDirectives + Globals.DataCounters.IncludeDirectives) + "\\par";
			// \fs17 sets the size in half-points (8.5 pt). The closing brace ends the group opened
			// by {\rtf1.
			text +=	"\\pard\\b0\\f1\\fs17\\par}";

			return text;
		}
		#endregion
	}
}
