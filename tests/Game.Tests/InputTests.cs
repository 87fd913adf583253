using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class InputTests
	{
		static void Boot()
		{
			PlayerLoop.SetDataPaths(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")), null, null, null);
			// The screen BootTests uses: the game keeps the first screen it sees for the process.
			GameHost.Program.Boot(1536, 2048);
			GameHost.Program.RunFrames(20);
		}

		[Fact]
		public void TypedSendPressesAMultiSelectButtonByItsPathWithABool()
		{
			Boot();
			int chosen = 0;
			DialogController.GetInstance().ShowCommonMultiSelectWindow(null, "?", new List<string> { "A", "B" }, true, false, 0f, 0f, i => chosen = i);

			// The second button is a copy of the first: only its path tells them apart.
			GameHost.Program.Command("send multiSelectBtnContainer/multiSelectBtn(Clone) OnPress false");
			GameHost.Program.RunFrames(5);
			Assert.Equal(0, chosen);
			GameHost.Program.Command("send multiSelectBtnContainer/multiSelectBtn(Clone) OnPress true");
			GameHost.Program.RunFrames(5);
			Assert.Equal(2, chosen);
		}

		[Fact]
		public void BackKeyClosesTheOptionWindowThroughApp()
		{
			Boot();
			App.GetInstance().ChangeSubState("TitleOptionState");
			GameHost.Program.RunFrames(2);
			Assert.NotNull(RoomViewController.GetInstance().GetOptionView());

			// App.Update passes the key to the active state, whose Back closes the window.
			GameHost.Program.Command("key Escape");
			Assert.Null(RoomViewController.GetInstance().GetOptionView());
		}
	}
}
