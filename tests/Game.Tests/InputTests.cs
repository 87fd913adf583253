using Xunit;

namespace Game.Tests
{
	public class InputTests
	{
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
