namespace LineCounterPrototype
{
	#region Using Directives

	using System;
	using System.IO;
	using System.Windows.Forms;

	#endregion

	/// <summary>
	/// Main window: takes the project folder, the results file and the user's e-mail address,
	/// counts the folder and shows the summary.
	/// </summary>
	public class MainForm : Form
	{
		#region Fields

		private TextBox m_folder = new TextBox();
		private TextBox m_outputFile = new TextBox();
		private TextBox m_email = new TextBox();
		private Button m_process = new Button();
		private Button m_send = new Button();
		private RichTextBox m_summary = new RichTextBox();

		#endregion

		#region Constructor

		public MainForm()
		{
			Text = "Line Counter";
			ClientSize = new System.Drawing.Size(480, 400);
			AddRow("Project folder", m_folder, 10);
			AddRow("Results file", m_outputFile, 40);
			AddRow("E-mail address", m_email, 70);

			m_process.Name = "Process";
			m_process.Text = "Process";
			m_process.SetBounds(110, 100, 100, 25);
			m_process.Click += new EventHandler(Process_Click);

			m_send.Name = "Send";
			m_send.Text = "Send";
			m_send.SetBounds(220, 100, 100, 25);
			m_send.Click += new EventHandler(Send_Click);

			m_summary.Name = "Summary";
			m_summary.ReadOnly = true;
			m_summary.SetBounds(10, 135, 460, 255);

			Controls.AddRange(new Control[] {m_process, m_send, m_summary});
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Adds a labelled text box at the given height; the box takes the label's text as its name.
		/// </summary>
		private void AddRow(string label, TextBox box, int top)
		{
			Label caption = new Label();
			caption.Text = label;
			caption.SetBounds(10, top + 3, 100, 20);
			box.Name = label;
			box.SetBounds(110, top, 360, 20);
			Controls.AddRange(new Control[] {caption, box});
		}

		/// <summary>
		/// Counts the folder from zero, writes the results file and shows the summary.
		/// </summary>
		private void Process_Click(object sender, EventArgs e)
		{
			if (!Utils.IsValidFolder(m_folder.Text))
			{
				Utils.ErrorMessage("The project folder does not exist.", MessageBoxIcon.Error);
				return;
			}

			Globals.JavaFiles = 0;
			Globals.JspFiles = 0;
			Globals.OtherFiles = 0;
			Globals.DataCounters = new FileCounters();
			Globals.GetAllFileCounters().Clear();
			Globals.InputDir = m_folder.Text;
			Globals.OutputFile = m_outputFile.Text;

			Processing processing = new Processing();
			processing.FillFileList(Globals.InputDir);
			foreach (FileInfo[] files in processing.FileList)
			{
				foreach (FileInfo file in files)
				{
					processing.ProcessFile(file.FullName);
				}
			}
			Utils.CreateXmlFile();
			m_summary.Rtf = Utils.CreateText();
		}

		/// <summary>
		/// Mails the results file and the summary to the address held in the registry.
		/// </summary>
		private void Send_Click(object sender, EventArgs e)
		{
			if (!Utils.IsValidAdress(m_email.Text))
			{
				Utils.ErrorMessage("The e-mail address is not valid.", MessageBoxIcon.Error);
				return;
			}

			switch (Utils.SendInfoMail(m_email.Text, Globals.OutputFile, Utils.CreateText()))
			{
				case Utils.MailResult.NoHaveClient:
					Utils.ErrorMessage(Utils.Email_NotCliente + " " + Utils.Email_RememberNote, MessageBoxIcon.Warning);
					break;
				case Utils.MailResult.GeneralError:
					Utils.ErrorMessage(Utils.Email_UnableSend + " " + Utils.Email_RememberNote, MessageBoxIcon.Warning);
					break;
			}
		}

		#endregion

		#region Main

		/// <summary>
		/// Shows the main window until it is closed.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new MainForm());
		}

		#endregion
	}
}
