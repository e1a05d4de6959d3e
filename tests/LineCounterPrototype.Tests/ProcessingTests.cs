namespace LineCounterPrototype.Tests
{
	#region Using Directives

	using System.IO;
	using Xunit;

	#endregion

	/// <summary>
	/// The line and directive rules, through Processing.ProcessFile. A line takes the kind of the last
	/// thing seen on it, and the end of the file counts one more line.
	/// </summary>
	public class ProcessingTests
	{
		private static FileCounters Count(string extension, string text)
		{
			string fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + extension);
			File.WriteAllText(fileName, text);
			try
			{
				new Processing().ProcessFile(fileName);
				return Globals.GetFileCounter(fileName);
			}
			finally
			{
				File.Delete(fileName);
			}
		}

		[Fact]
		public void JavaLinesAreBlankCommentedOrSource()
		{
			FileCounters counters = Count(".java",
				"// one\n" +					// commented
				"\n" +							// blank
				"/* two\n" +					// commented
				"   three */\n" +				// commented
				"int a = 1; // four\n" +		// source
				"String s = \"\\\"/* //\";\n" +	// source: neither comment starts inside the string
				"char q = '\"';\n");			// source, then the end of the file: blank
			Assert.Equal(new[] {2, 3, 3, 0}, new[] {counters.BlankLines, counters.CommentedLines, counters.SourceLines, counters.HTMLLines});
		}

		[Fact]
		public void JspLinesAndDirectivesAreCounted()
		{
			FileCounters counters = Count(".jsp",
				"<%@ page import=\"java.util.*\" %>\n" +	// source, page
				"<%@ taglib uri=\"t\" prefix=\"c\" %>\n" +	// source, taglib
				"<html>\n" +								// HTML
				"<!-- two\n" +								// commented
				"lines -->\n" +								// commented
				"<%-- hidden --%>\n" +						// commented
				"<%@ include file=\"f.jsp\" %>\n" +			// source, include
				"<jsp:include page=\"g.jsp\" />\n" +		// source
				"<% int i = 0; %>\n" +						// source
				"</html>\n");								// HTML, then the end of the file: blank
			Assert.Equal(new[] {1, 3, 5, 2}, new[] {counters.BlankLines, counters.CommentedLines, counters.SourceLines, counters.HTMLLines});
			Assert.Equal(new[] {1, 1, 1}, new[] {counters.TagLibDirectives, counters.PageDirectives, counters.IncludeDirectives});
		}
	}
}
