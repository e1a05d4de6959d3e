/*
 * Holds one file's tallies of blank, commented, source and HTML lines plus taglib, page and
 * include directive counts, with two sums that keep lines and directives apart.
 */
namespace LineCounterPrototype
{
	/// <summary>
	/// Encapsulates the counters for a specific file
	/// </summary>
	public class FileCounters
	{
		private int m_iBlankLines;
		private int m_iCommentedLines;
		private int m_iSourceLines;
		private int m_iHTMLLines;
		private int m_taglibDirectives;
		private int m_pageDirectives;
		private int m_includeDirectives;

		/// <summary>
		/// Adds only the four line categories, so directive counts never inflate the line total; 3
		/// blank, 2 commented, 10 source and 0 HTML lines give 15.
		/// </summary>
		public int SumCounters()
		{
			return m_iBlankLines + m_iCommentedLines + m_iSourceLines + m_iHTMLLines;
		}

		/// <summary>
		/// Sums the three directive kinds on their own, apart from the line total.
		/// </summary>
		public int SumDirectives()
		{
			return m_taglibDirectives + m_pageDirectives + m_includeDirectives;
		}

		/// <summary>
		/// Every tally starts at zero, so a new instance sums to 0 in both totals.
		/// </summary>
		public FileCounters()
		{
			m_iBlankLines		= 0;
			m_iCommentedLines	= 0;
			m_iSourceLines		= 0;
			m_iHTMLLines		= 0;
			m_taglibDirectives  = 0;
			m_pageDirectives    = 0;
			m_includeDirectives = 0;
		}

		public int BlankLines
		{
			get{return m_iBlankLines;}
			set{m_iBlankLines = value;}
		}

		public int CommentedLines
		{
			get{return m_iCommentedLines;}
			set{m_iCommentedLines = value;}
		}

		public int SourceLines
		{
			get{return m_iSourceLines;}
			set{m_iSourceLines = value;}
		}

		public int HTMLLines
		{
			get{return m_iHTMLLines;}
			set{m_iHTMLLines = value;}
		}

		public int TagLibDirectives
		{
			get{return m_taglibDirectives;}
			set{m_taglibDirectives = value;}
		}

		public int PageDirectives
		{
			get{return m_pageDirectives;}
			set{m_pageDirectives = value;}
		}

		public int IncludeDirectives
		{
			get{return m_includeDirectives;}
			set{m_includeDirectives = value;}
		}
	}
}
