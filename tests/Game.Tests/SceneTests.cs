using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SceneTests
	{
		[Fact]
		public void ReloadSceneGoesThroughDruyoroReloadBackToDruyoroWithAppRunningAgain()
		{
			string text;
			App first;
			// The server answers the country code, so App reaches TitleState.
			using (TestGame game = TestGame.Boot(true, 0)) {
				Assert.True(game.FramesUntil(() => InTitle(null), 300));
				first = App.GetInstance();
				// As after a download, a data transfer or a resource reload.
				first.ReloadScene();
				Assert.True(game.FramesUntil(() => InTitle(first), 300));
				text = game.log;
			}
			int reload = text.IndexOf("[Host] Loaded scene druyoro_reload");
			Assert.True(reload > 0, text);
			Assert.True(text.IndexOf("ReloadSceneController.ReloadScene", reload) > reload);
			Assert.True(text.IndexOf("[Host] Loaded scene druyoro\n", reload) > reload);
			Assert.Equal("druyoro", Application.loadedLevelName);
		}

		// An App other than the given one has entered TitleState.
		static bool InTitle(App old)
		{
			App app = App.GetInstance();
			return app != null && app != old && app.GetCurrentSubState() != null && app.GetCurrentSubState().name == "TitleState";
		}
	}
}
