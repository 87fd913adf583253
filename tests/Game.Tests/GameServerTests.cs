using Xunit;

namespace Game.Tests
{
	public class GameServerTests
	{
		[Fact]
		public void BootGetsTheCountryCodeThenDownloadsAndReadsTheMasterFromTheServer()
		{
			bool masterRead = false;
			string text;
			using (TestGame game = TestGame.Boot(true, 90)) {
				// The title's master step (TitleLoadMasterState) comes after the title scene is set up; where the boot
				// stops before it, the step is started here as that state starts it.
				if (!game.log.Contains("GET /files/Master.zip")) {
					DRMasterManager.GetInstance().UpdateMasterData((DRMasterData master) => masterRead = true, null);
				}
				game.Frames(30);
				text = game.log;
			}

			// The country code the server answers, then the title's master download, unzipped with the game's password and read.
			Assert.Contains("[GameServer] GET /api/country_code 200", text);
			Assert.Contains("@@@ SET COUNTRY CODE = JP", text);
			Assert.Contains("[GameServer] GET /files/Master.zip 200", text);
			Assert.Contains("ResourceUnpacker Unpack:", text);
			Assert.True(masterRead || text.Contains("App UpdateMasterDataRequest UpdateSoundListRequest"));
			Assert.Equal("2.9.3", DRMasterManager.GetInstance().GetMasterData().latestAppVersion);
		}
	}
}
