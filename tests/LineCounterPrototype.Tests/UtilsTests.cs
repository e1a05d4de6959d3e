/*
 * Checks Utils directly: sending with a results file that does not exist, and the address rules.
 */
namespace LineCounterPrototype.Tests
{
	#region Using Directives

	using System.IO;
	using Xunit;

	#endregion

	public class UtilsTests
	{
		[Fact]
		public void SendingAMissingResultsFileIsAGeneralError()
		{
			// Starts as Success so the assertion proves SendInfoMail returned GeneralError.
			Utils.MailResult result = Utils.MailResult.Success;
			Assert.Equal(1, MessageBoxes.CloseAll(() => result = Utils.SendInfoMail("me@example.org",
				Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), Utils.CreateText())));
			Assert.Equal(Utils.MailResult.GeneralError, result);
		}

		[Fact]
		public void AnAddressNeedsTextAnAtADotAfterItAndNoSpace()
		{
			Assert.True(Utils.IsValidAdress("me@example.org"));
			// Rejected in turn: no @, nothing before @, no dot after @, a space, a trailing dot.
			Assert.False(Utils.IsValidAdress("me.example.org"));
			Assert.False(Utils.IsValidAdress("@example.org"));
			Assert.False(Utils.IsValidAdress("mine.you@example"));
			Assert.False(Utils.IsValidAdress("me you@example.org"));
			Assert.False(Utils.IsValidAdress("me@example.org."));
		}
	}
}
