namespace LineCounterPrototype
{
	#region Using Directives
	
	using System;
	using System.Collections;
	using System.IO;
	using System.Windows.Forms;
	
	#endregion
	
	/// <summary>
	/// Walks a project tree and classifies each line of .java and .jsp files, adding to both the
	/// per-file counters and the global counters.
	/// </summary>
	public class Processing
	{
		#region Constants
		
		private const string JavaFile = "*.java";
		private const string JspFile = "*.jsp";

		/// <summary>
		/// Context codes passed to ContextEvaluator; 0 to 3 classify a whole line, and 4 to 6 count
		/// directives in addition to lines.
		/// </summary>
		private const int NOT_SOURCE = 0;
		private const int COMMENTED_SOURCE = 1;
		private const int SOURCE = 2;
		private const int HTML = 3;
		private const int TAGLIB_DIRECTIVE = 4;
		private const int PAGE_DIRECTIVE = 5;
		private const int INCLUDE_DIRECTIVE = 6;
		
		#endregion
		
		#region Fields
		
		private string[] m_fileExtensions = null;
		
		/// <summary>
		///  This has a list of all file matching the criteria of be a input file
		///  that is read, and process to calculate the metrics
		/// </summary>
		private ArrayList m_fileList = new ArrayList();

		private FileCounters m_currentFileCounters = null;
		
		#endregion
		
		#region Constructor
		
		public Processing()
		{
			// Initialize the new instance extensions object
			m_fileExtensions = new string[] {JavaFile,JspFile};
		}
		
		#endregion
		
		#region Public Methods
		
		/// <summary>
		/// Return the file name list in the initial directory
		/// </summary>
		public System.Collections.ArrayList FileList
		{
			get
			{
				return m_fileList;
			}
		}

		/// <summary>
		/// Retrieves the Extensions files the program support
		/// </summary>
		public string[] FileExtensions
		{
			get
			{
				return m_fileExtensions;
			}
		}

		/// <summary>
		/// This function is the responsible of find all the file
		/// matchin the thresold and reurn the list that contain files
		/// and subdirectories, and add to calculate the number of other files
		/// </summary>
		/// <param name="initialDir">
		/// Directory that represent the directory structure of the project
		/// </param>
		public void FillFileList(string initialDir)
		{
			DirectoryInfo d = new DirectoryInfo(initialDir);
			FileInfo[]    fi= null;

			if (d.Exists)
			{
				// Folders marked NotContentIndexed are skipped together with their whole subtree.
				if ((d.Attributes & System.IO.FileAttributes.NotContentIndexed) != System.IO.FileAttributes.NotContentIndexed)
				{
					// Add to number of existing files
					Globals.OtherFiles += d.GetFiles().Length;

					foreach(string extension in FileExtensions)
					{
						fi = d.GetFiles(extension);
						if(fi.Length > 0)
						{
							switch(extension)
							{
								case Processing.JavaFile:
									Globals.JavaFiles += fi.Length;
									break;
								case Processing.JspFile:
									Globals.JspFiles += fi.Length;
									break;
							}
							
							Globals.OtherFiles -= fi.Length;

							// This case store the file info
							m_fileList.Add(fi);
						}
					}
					DirectoryInfo[] subDir = d.GetDirectories();
					
					foreach (DirectoryInfo subDi in subDir)
					{
						FillFileList(subDi.FullName);
					}
				}
			}
			else
			{
				// A missing folder empties the list collected so far.
				m_fileList.Clear();
			}	
		}

		/// <summary>
		/// This function read java sourcecodes Strings-text finding the char '
		/// </summary>
		/// <param name="bufferFile">MyStreamReader thats is the source of the code input</param>
		/// <param name="previous">Previous quotation mark char to be compared relating to <comment>,<\\>,<%\>,<\%>,//</param>
		/// <param name="current">Current quotation mark char to be compared relating to <comment>,<%\>,<\"> and to verify the end of file</param>
		public void ReadQuotationMark_Simple(MyStreamReader bufferFile , int previous , int current)
		{
			do
			{
				previous = current;
				current = bufferFile.Read();
				// End of input ends the literal silently.
				if(current == -1)
					return;
				if(previous == '\\')
				{
					if(current == '\\' || current == '\'')
					{
						// An escaped quote or backslash that is directly followed by a quote
						// closes the literal; the closing quote is consumed.
						if (bufferFile.Peek() == '\'')
						{
							// Leave the quotation mark
							current = bufferFile.Read();
							return;
						}
					}
				}
			}
			while(previous == '\\' || current != '\'');
		}
		
		/// <summary>
		/// This function read java sourcecodes Strings-text finding the char "
		/// </summary>
		/// <param name="bufferFile">MyStreamReader thats is the source of the code input</param>
		/// <param name="previous">Previous quotation mark char to be compared relating to <comment>,<\\>,<%\>,<\%>,<//></param>
		/// <param name="current">Current quotation mark char to be compared relating to <comment>,<\">,<\"\> and to verify the end of file</param>
		public void ReadQuotationMark_Double(MyStreamReader bufferFile , int previous , int current)
		{
			while(true)
			{
				previous = current;
				current = bufferFile.Read();
				if(current == -1)
					return;

				if(previous == '\\' && current == '\\' && bufferFile.Peek() == '\"')
				{
					// Leave the quotation mark
					current = bufferFile.Read();
					return;
				}				
				// A double backslash is read past as a pair, so its second character cannot escape
				// the next quote.
				if(previous == '\\' && current == '\\')
				{
					current = bufferFile.Read();
				}					
				else if(previous != '\\' && current == '\"')
				{
					break;
				}
			}
		}
		
		/// <summary>
		/// This function plus 1 to the appropriate counter depending of the context.
		/// </summary>
		/// <param name="context">Value that identify the source code type.</param>
		public void ContextEvaluator(int context)
		{
			switch(context)
			{
				case NOT_SOURCE:
					m_currentFileCounters.BlankLines++;
					Globals.DataCounters.BlankLines++;
					break;
				
				case COMMENTED_SOURCE:
					m_currentFileCounters.CommentedLines++;
					Globals.DataCounters.CommentedLines++;
					break;
				
				case SOURCE:
					m_currentFileCounters.SourceLines++;
					Globals.DataCounters.SourceLines++;
					break;
				
				case HTML:
					m_currentFileCounters.HTMLLines++;
					Globals.DataCounters.HTMLLines++;
					break;
				
				case TAGLIB_DIRECTIVE:
					m_currentFileCounters.TagLibDirectives++;
					Globals.DataCounters.TagLibDirectives++;
					break;
				
				case PAGE_DIRECTIVE:
					m_currentFileCounters.PageDirectives++;
					Globals.DataCounters.PageDirectives++;
					break;
				
				case INCLUDE_DIRECTIVE:
					m_currentFileCounters.IncludeDirectives++;
					Globals.DataCounters.IncludeDirectives++;
					break;
			}
		}
		
		/// <summary>
		/// This function process the files
		/// </summary>
		/// <param name="fileName">File to be processed</param>
		public void ProcessFile(string fileName)
		{
			try
			{
			
				if (System.IO.File.Exists(fileName))
				{

					MyStreamReader bufferFile = new MyStreamReader(System.IO.File.OpenText(fileName));
					
					// Must be assigned before parsing starts, because ContextEvaluator writes to
					// it.
					m_currentFileCounters = Globals.GetFileCounter(fileName);
					
					// This is an extension test, in any case. Files with other extensions are
					// opened but not counted.
					if (fileName.EndsWith(".java", StringComparison.OrdinalIgnoreCase))
					{
						ProcessJavaFile(bufferFile, false);
					}
					else if (fileName.EndsWith(".jsp", StringComparison.OrdinalIgnoreCase))
					{
						ProcessJSPFile(bufferFile);
					}

					bufferFile.Close();
				}
								
			}
			catch(Exception ex)
			{
				Utils.ErrorMessage("The following error occurred while reading " + fileName + ": " + ex.Message, MessageBoxIcon.Error);
			}
		}
		
		/// <summary>
		/// This function is the responsible of count the java lines source code.
		/// </summary>
		/// <param name="bufferFile">MyStreamReader thats is the source of the code input</param>
		/// <param name="exitOnJSPTag"> Boolean value determining if this function was called 
		/// from a .jsp file in the middle of an execution.</param>
		public void ProcessJavaFile(MyStreamReader bufferFile, bool exitOnJSPTag)
		{
			// Line state: a comment marks the line COMMENTED only while it is still NOT_SOURCE, so
			// a line with both code and a comment counts as source.
			// Inside a JSP scriptlet the line of the "<%" is already a source line.
			int sourceValue = exitOnJSPTag ? SOURCE : NOT_SOURCE;//Whether a blank line (0), commented line (1) or source code line (2)
			int previous    = ' '; //Previous character read
			int current     = ' '; // Current character read
			
			while(previous != -1)
			{
				previous = current;
				current  = bufferFile.Read();
				
				if(previous == -1 || current == -1) 
				{
					// The last line is counted here when it has no trailing newline.
					if(previous != '\n')
						ContextEvaluator(sourceValue);
					return;
				}
				if(current == '/' || current == '*')
				{
					if(previous == '/' && sourceValue == NOT_SOURCE) 
					{
						sourceValue = COMMENTED_SOURCE;
					}
					if(previous == '/' && current == '/')
					{
						// Skips to the end of the line and leaves the '\n' unread, so the next
						// pass counts the line.
						while(bufferFile.Peek() != '\n')
						{
							previous = current;
							current  = bufferFile.Read();
							if(previous == -1 || current == -1) 
							{
								break;
							}
						}	
					}
					else if(previous == '/' && current == '*')
					{
						do
						{
							previous = current;
							current  = bufferFile.Read();						
							if(current == '\n')
							{
								// Each newline inside a block comment counts the finished line,
								// and the lines that follow inside the comment count as commented.
								ContextEvaluator(sourceValue);
								sourceValue = COMMENTED_SOURCE;
							}

							if(previous == -1 || current == -1) 
							{
								break;
							}
						}
						while(previous != '*' || current != '/');
							   
					}
				}
				else if(previous != '\\' && current == '\"')
				{
					ReadQuotationMark_Double(bufferFile, previous , current);
				}			
				else if(current == '\'')
				{
					ReadQuotationMark_Simple(bufferFile, previous , current);
				}
				else if(current == '\n')
				{
					ContextEvaluator(sourceValue);
					sourceValue = NOT_SOURCE;
				}
				else if(current != '\t' && current != ' ' && current != '\r')
				{
					// Inside a JSP scriptlet this returns at "%>" without counting the current
					// line; ProcessJSPFile goes on with its own state, which is already SOURCE.
					if(exitOnJSPTag && bufferFile.IsNextString("%>", current, true, false))
						return;
					sourceValue = SOURCE;
				}
			}
		}
		
		/// <summary>
		/// This function is the responsible of count .jsp lines source code.
		/// </summary>
		/// <param name="bufferFile">MyStreamReader thats is the source of the code input</param>
		public void ProcessJSPFile(MyStreamReader bufferFile)
		{
			// Same precedence as in Java files, but text outside tags makes the line HTML, and a
			// "<%" block makes it SOURCE.
			int sourceValue = NOT_SOURCE;//Whether a commented line (1) or source code line (2)
			int previous = ' '; //Previous character read
			int current  = ' '; // Current character read
			
			while(previous != -1)
			{
				previous = current;
				current = bufferFile.Read();
				
				if(previous == -1 || current == -1) 
				{
					if(previous != '\n')
						ContextEvaluator(sourceValue);
					return;
				}
				// The checks are tried in order, so "<%--" must be tested before "<%@" and "<%",
				// and "<!--" before plain HTML.
				if(bufferFile.IsNextString("<!--",current , true, false)) //Verify whether the current character is 'text' (in text font)
				{
					if(sourceValue == NOT_SOURCE) 
					{
						sourceValue = COMMENTED_SOURCE;
					}
					while(true)
					{
						previous = current;
						current  = bufferFile.Read();

						if(current == '\n')
						{
							ContextEvaluator(sourceValue);
							sourceValue = COMMENTED_SOURCE;
						}
						else if(current == -1)
							break;
						else if(bufferFile.IsNextString("-->", current , true, false)) // Verify whether the character is -->
						   break;
					}
				}
				else if(bufferFile.IsNextString("<%--" , current , true, false))
				{
					if(sourceValue == NOT_SOURCE) 
					{
						sourceValue = COMMENTED_SOURCE;
					}
					while(true)
					{
						previous = current;
						current  = bufferFile.Read();

						if(current == '\n')
						{
							ContextEvaluator(sourceValue);
							sourceValue = COMMENTED_SOURCE;
						}
						else if(current == -1) 
							break;
						else if(bufferFile.IsNextString("--%>" , current , true , false))
						   break;
					}
				}
				else if(bufferFile.IsNextString("<%@", current , true, false))
				{
					// Each taglib, page or include keyword adds one directive count, on top of the
					// line count.
					sourceValue = SOURCE;
					while(true)
					{
						previous = current;
						current  = bufferFile.Read();		

						// Whitespace is skipped so that the keyword checks below are reached with
						// the first non-blank character.
						if(current == ' ' || current == '\t' || current == '\r')
							continue;
				
						if(current == '\n')
						{
							ContextEvaluator(sourceValue);
						}
						else if(current == -1)
						{
							break;
						}
						else if(bufferFile.IsNextString("taglib", current , false , true))
						{
							ContextEvaluator(TAGLIB_DIRECTIVE);
						}
						else if(bufferFile.IsNextString("page", current, false, true))
						{
							ContextEvaluator(PAGE_DIRECTIVE);
						}
						else if(bufferFile.IsNextString("include", current, false, true))
						{
							ContextEvaluator(INCLUDE_DIRECTIVE);
						}
						else if(previous != '\\' && current == '\"')
						{
							ReadQuotationMark_Double(bufferFile, previous , current);
						}
						else if(current == '\'')
						{
							ReadQuotationMark_Simple(bufferFile, previous , current);
						}
						
						else if(bufferFile.IsNextString("%>", current , true, false))
						{
							break;
						}
					}
				}
				else if(bufferFile.IsNextString("<jsp:", current , false, true))
				{
					sourceValue = SOURCE;
					while(true)
					{
						previous = current;
						current  = bufferFile.Read();
				
						if(current == '\n')
						{
							ContextEvaluator(sourceValue);
						}
						else if(current == -1)
						{
							break;
						}
						else if(previous != '\\' && current == '\"')
						{
							ReadQuotationMark_Double(bufferFile, previous , current);
						}
						else if(current == '\'')
						{
							ReadQuotationMark_Simple(bufferFile, previous , current);
						}
						
						else if(bufferFile.IsNextString("/>", current , true, false))
						{
							break;
						}
					}
				}
				else if(bufferFile.IsNextString("<%", current , true, false))
				{
					sourceValue = SOURCE;
					// Both branches hand the block to the Java parser, which returns at "%>";
					// declarations, expressions and scriptlets are counted the same way.
					if(bufferFile.IsNextString("!", current , true, false) || bufferFile.IsNextString("=", current , true, false))
					{
						ProcessJavaFile(bufferFile, true);
					}
					else
					{
						ProcessJavaFile(bufferFile, true);
					}
				}
				else if(current == '\n')
				{
					ContextEvaluator(sourceValue);
					sourceValue = NOT_SOURCE;
				}
				else if(current != '\t' && current != ' ' && current != '\r')
				{
					sourceValue= HTML;
				}
			}
		}
		#endregion
	}
}
