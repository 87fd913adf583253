using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	public class InputTests
	{
		[Fact]
		public void TypedSendPressesAMultiSelectButtonByItsPathWithABool()
		{
			using TestGame game = TestGame.Boot(false, 20);
			int chosen = 0;
			DialogController.GetInstance().ShowCommonMultiSelectWindow(null, "?", new List<string> { "A", "B" }, true, false, 0f, 0f, i => chosen = i);

			// The second button is a copy of the first: only its path tells them apart.
			game.Command("send multiSelectBtnContainer/multiSelectBtn(Clone) OnPress false");
			game.Frames(5);
			Assert.Equal(0, chosen);
			game.Command("send multiSelectBtnContainer/multiSelectBtn(Clone) OnPress true");
			game.Frames(5);
			Assert.Equal(2, chosen);
		}

		[Fact]
		public void BackKeyClosesTheOptionWindowThroughApp()
		{
			using TestGame game = TestGame.Boot(false, 20);
			App.GetInstance().ChangeSubState("TitleOptionState");
			game.Frames(2);
			Assert.NotNull(RoomViewController.GetInstance().GetOptionView());

			// App.Update passes the key to the active state, whose Back closes the window.
			game.Command("key Escape");
			Assert.Null(RoomViewController.GetInstance().GetOptionView());
		}
	}
}
