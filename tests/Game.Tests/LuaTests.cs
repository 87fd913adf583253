using Xunit;

namespace Game.Tests
{
	public class LuaTests
	{
		[Fact]
		public void TitleLoadsTheBootLuaAndOnEnterToTitleShowsTheButtonsAndSetsTapToStart()
		{
			// No game server: App waits at the country-code step.
			using (TestGame game = TestGame.Boot(false, 30)) {
				// TitleState loads the boot Lua through App.LoadNecessaryLuaFileRequest (files, then the
				// LuaCode master's BOOT blocks), then the title plays its Lua event.
				App.GetInstance().ChangeSubState("TitleState");
				game.Frames(60);
				Assert.Contains("App_DelayLoadNecessaryLuaFile_Equipment/EnhanceLevelTable", game.log);
				TitleState title = TitleState.GetInstance();
				title.ChangeSubState("TitlePlayEventState");
				game.Frames(5);
				Assert.True(title.isButtonRequested);
				Assert.Equal("TitleIdleState", title.GetCurrentSubState().name);

				// A tap on the title, as EventSequenceFunctions.Update hands it to Lua, reaches TitleIdleState's
				// change-room request; right after a window closed it is held back by the title's lockout.
				title.delayActiveNextButtonTime = 10f;
				title.currentDelayActiveNextButtonTime = 0f;
				MelteRen.GetInstance().luaContext.doString("UpdateTouch(10, 20) UpdateTouchEnd()");
				Assert.Contains("TitleIdleState EvChangeRoomEventRequest cancel", game.log);
				Assert.Equal("TitleIdleState", title.GetCurrentSubState().name);
				Assert.DoesNotContain("[Error] [string", game.log);
			}
		}

		[Fact]
		public void EnhanceAndSortTablesLoadIntoTheirMasterManagers()
		{
			using (TestGame game = TestGame.Boot(false, 30)) {
				bool loaded = false;
				App.GetInstance().LoadNecessaryLuaFileRequest(() => { loaded = true; }, null);
				Assert.True(game.FramesUntil(() => loaded, 120));
			}
			// As App.LoadDownloadLuaFiles reads them once the contents are up to date.
			EnhanceLevelMasterManager.GetInstance().LoadEnhanceLevelMaster();
			EnhanceMatrixMasterManager.GetInstance().LoadEnhanceMatrixMaster();
			ItemSortMasterManager.GetInstance().LoadItemSortMaster();

			Assert.Equal(10, EnhanceLevelMasterManager.GetInstance().master["level_1"]["expType_1"]);
			Assert.Equal(30, EnhanceLevelMasterManager.GetInstance().master["level_2"]["expType_1"]);
			Assert.Equal("3", EnhanceMatrixMasterManager.GetInstance().GetEnhanceMatrixLevelData("Weapon", "matrixType_1", "level_3")["atk"].ToString());
			Assert.True(ItemSortMasterManager.GetInstance().buySortMaster.ContainsKey("other"));
		}
	}
}
