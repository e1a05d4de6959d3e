/*
 * Checks MyStreamReader.IsNextString on in-memory UTF-8 text: a failed match puts back every
 * character it read, a match consumes them, and its flags skip spaces or ignore case.
 */
namespace LineCounterPrototype.Tests
{
	#region Using Directives

	using System.IO;
	using System.Text;
	using Xunit;

	#endregion

	public class MyStreamReaderTests
	{
		private static MyStreamReader Reader(string text)
		{
			return new MyStreamReader(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(text))));
		}

		[Fact]
		public void AMismatchGivesTheFollowingCharactersBackInOrder()
		{
			MyStreamReader reader = Reader("<%-x");
			// '<' is read first; the check reads '%', '-', 'x' and fails on x.
			Assert.False(reader.IsNextString("<%--", reader.Read(), false, false));
			Assert.Equal("%-x", "" + (char)reader.Read() + (char)reader.Read() + (char)reader.Read());
			Assert.Equal(-1, reader.Read());
		}

		[Fact]
		public void SpacesAndCaseCanBeIgnored()
		{
			MyStreamReader reader = Reader("% >PaGe!");
			Assert.True(reader.IsNextString("%>", reader.Read(), true, false));
			Assert.True(reader.IsNextString("page", reader.Read(), false, true));
			Assert.Equal('!', reader.Read());
		}
	}
}
