namespace LineCounterPrototype.Tests
{
	#region Using Directives

	using System;
	using System.IO;
	using Xunit;

	#endregion

	/// <summary>
	/// The line and directive rules, through Processing.ProcessFile. A line takes the kind of the last
	/// thing seen on it, and the end of the file counts a last line that has no newline.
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
				"char q = '\"';\n");			// source
			Assert.Equal(new[] {1, 3, 3, 0}, new[] {counters.BlankLines, counters.CommentedLines, counters.SourceLines, counters.HTMLLines});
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
				"<%\n" +									// source
				"int i = 0;\n" +							// source
				"%>\n" +									// source
				"</html>");									// HTML
			Assert.Equal(new[] {0, 3, 7, 2}, new[] {counters.BlankLines, counters.CommentedLines, counters.SourceLines, counters.HTMLLines});
			Assert.Equal(new[] {1, 1, 1}, new[] {counters.TagLibDirectives, counters.PageDirectives, counters.IncludeDirectives});
		}

		/// <summary>
		/// Counts in a domain of its own, where Globals is read from a registry without the program's key.
		/// </summary>
		[Fact]
		public void CountingNeedsNoRegistryKey()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(Path.Combine(folder, "registry"));
			File.WriteAllText(Path.Combine(folder, "A.java"), "class A {}\n");
			string registry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(folder, "registry"));
			AppDomain domain = AppDomain.CreateDomain("Without the key", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				domain.SetData("folder", folder);
				domain.DoCallBack(CountTheFolder);
				Assert.Equal(1, domain.GetData("JavaFiles"));
			}
			finally
			{
				AppDomain.Unload(domain);
				Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
				Directory.Delete(folder, true);
			}
		}

		private static void CountTheFolder()
		{
			new Processing().FillFileList((string)AppDomain.CurrentDomain.GetData("folder"));
			AppDomain.CurrentDomain.SetData("JavaFiles", Globals.JavaFiles);
		}
	}
}
