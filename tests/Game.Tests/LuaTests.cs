using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LuaTests
	{
		// Boots the host (no game server: App waits at the country-code step) with a fresh Lua state.
		static StringWriter Boot()
		{
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			PlayerLoop.SetDataPaths(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")), null, null, null);
			if (MelteRen.IsInitialized()) {
				MelteRen.GetInstance().ResetAll();
			}
			// The screen of BootTests: the boot scene keeps the first aspect ratio it saw.
			GameHost.Program.Boot(1536, 2048);
			GameHost.Program.RunFrames(30);
			return log;
		}

		[Fact]
		public void TitleLoadsTheBootLuaAndOnEnterToTitleShowsTheButtonsAndSetsTapToStart()
		{
			TextWriter stdout = Console.Out;
			StringWriter log = Boot();
			try {
				// TitleState loads the boot Lua through App.LoadNecessaryLuaFileRequest (files, then the
				// LuaCode master's BOOT blocks), then the title plays its Lua event.
				App.GetInstance().ChangeSubState("TitleState");
				GameHost.Program.RunFrames(60);
				Assert.Contains("App_DelayLoadNecessaryLuaFile_Equipment/EnhanceLevelTable", log.ToString());
				TitleState title = TitleState.GetInstance();
				title.ChangeSubState("TitlePlayEventState");
				GameHost.Program.RunFrames(5);
				Assert.True(title.isButtonRequested);
				Assert.Equal("TitleIdleState", title.GetCurrentSubState().name);

				// A tap on the title, as EventSequenceFunctions.Update hands it to Lua, reaches TitleIdleState's
				// change-room request; right after a window closed it is held back by the title's lockout.
				title.delayActiveNextButtonTime = 10f;
				title.currentDelayActiveNextButtonTime = 0f;
				MelteRen.GetInstance().luaContext.doString("UpdateTouch(10, 20) UpdateTouchEnd()");
				Assert.Contains("TitleIdleState EvChangeRoomEventRequest cancel", log.ToString());
				Assert.Equal("TitleIdleState", title.GetCurrentSubState().name);
			}
			finally {
				Console.SetOut(stdout);
			}
			Assert.DoesNotContain("[Error] [string", log.ToString());
		}

		[Fact]
		public void EnhanceAndSortTablesLoadIntoTheirMasterManagers()
		{
			TextWriter stdout = Console.Out;
			Boot();
			try {
				bool loaded = false;
				App.GetInstance().LoadNecessaryLuaFileRequest(() => { loaded = true; }, null);
				for (int i = 0; i < 120 && !loaded; i++) {
					GameHost.Program.RunFrames(1);
				}
				Assert.True(loaded);
			}
			finally {
				Console.SetOut(stdout);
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
