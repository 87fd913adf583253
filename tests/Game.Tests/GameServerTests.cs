using Xunit;

namespace Game.Tests
{
	public class GameServerTests
	{
		[Fact]
		public void BootGetsTheCountryCodeThenDownloadsAndReadsTheMasterFromTheServer()
		{
			string text;
			using (TestGame game = TestGame.Boot(true, 30)) {
				// The title's master step (TitleLoadMasterState) reads the downloaded master, then goes on to the sound list.
				game.FramesUntil(() => game.log.Contains("App UpdateMasterDataRequest UpdateSoundListRequest"), 600);
				text = game.log;
			}

			// The country code the server answers, then the title's master download, unzipped with the game's password and read.
			Assert.Contains("[GameServer] GET /api/country_code 200", text);
			Assert.Contains("@@@ SET COUNTRY CODE = JP", text);
			Assert.Contains("[GameServer] GET /files/Master.zip 200", text);
			Assert.Contains("ResourceUnpacker Unpack:", text);
			Assert.Contains("App UpdateMasterDataRequest UpdateSoundListRequest", text);
			Assert.Equal("2.9.3", DRMasterManager.GetInstance().GetMasterData().latestAppVersion);
		}
	}
}
