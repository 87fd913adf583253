using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SceneTests
	{
		[Fact]
		public void ReloadSceneGoesThroughDruyoroReloadBackToDruyoroWithAppRunningAgain()
		{
			// Something on this machine answers the country code, so App reaches TitleState.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
			free.Stop();
			HttpListener server = new HttpListener();
			server.Prefixes.Add(url);
			server.Start();
			server.BeginGetContext(AnswerJP, server);
			string serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);

			StringWriter log = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(log);
			PlayerLoop.SetDataPaths(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")), null, null, null);
			App first;
			try {
				// The same device as BootTests (the game keeps the first screen size it sees).
				GameHost.Program.Boot(1536, 2048);
				first = RunUntilTitle(null);
				// As after a download, a data transfer or a resource reload.
				first.ReloadScene();
				RunUntilTitle(first);
			}
			finally {
				Console.SetOut(stdout);
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverUrl);
				server.Close();
			}
			string text = log.ToString();
			int reload = text.IndexOf("[Host] Loaded scene druyoro_reload");
			Assert.True(reload > 0, text);
			Assert.True(text.IndexOf("ReloadSceneController.ReloadScene", reload) > reload);
			Assert.True(text.IndexOf("[Host] Loaded scene druyoro\n", reload) > reload);
			Assert.Equal("druyoro", Application.loadedLevelName);
			// A new App on the new scene entered the title again.
			Assert.NotSame(first, App.GetInstance());
			Assert.Equal("TitleState", App.GetInstance().GetCurrentSubState().name);
		}

		// Runs frames until an App other than the given one has entered TitleState (at most 10 s).
		static App RunUntilTitle(App old)
		{
			for (int i = 0; i < 300; i++) {
				GameHost.Program.RunFrames(1);
				App app = App.GetInstance();
				if (app != null && app != old && app.GetCurrentSubState() != null && app.GetCurrentSubState().name == "TitleState") {
					return app;
				}
			}
			return App.GetInstance();
		}

		static void AnswerJP(IAsyncResult result)
		{
			HttpListener server = (HttpListener)result.AsyncState;
			HttpListenerContext context;
			try {
				context = server.EndGetContext(result);
				server.BeginGetContext(AnswerJP, server);
			}
			catch (Exception) {
				return;
			}
			byte[] body = Encoding.ASCII.GetBytes("JP");
			context.Response.StatusCode = context.Request.Url.AbsolutePath == "/api/country_code" ? 200 : 404;
			context.Response.OutputStream.Write(body, 0, context.Request.Url.AbsolutePath == "/api/country_code" ? body.Length : 0);
			context.Response.Close();
		}
	}
}
