using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The title's states, driven from their real parent TitleState under App on scene druyoro.
	public class TitleTests : IDisposable
	{
		readonly TextWriter stdout = Console.Out;
		StringWriter log;

		public void Dispose()
		{
			Console.SetOut(stdout);
			// The device's plug-in database is left empty for the next boot.
			InAppPurchasePlugin.RemoveAllTablesAndInitDB();
		}

		// Boots to App on a new install and enters TitleState, with the master data the title's first
		// step loads; then puts the title in the given state.
		TitleState BootToTitle(string firstState)
		{
			log = new StringWriter();
			Console.SetOut(log);
			PlayerLoop.SetDataPaths(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")), null, null, null);
			// A new install: the plug-in's database holds no save.
			InAppPurchasePlugin.RemoveAllTablesAndInitDB();
			// The device of BootTests: the screen size is taken once per run.
			GameHost.Program.Boot(1536, 2048);
			for (int i = 0; i < 300 && App.GetInstance() == null; i++) {
				PlayerLoop.Frame();
			}
			Frames(1);
			// The sound manager the scene holds.
			if (DRAudioManager.GetInstance() == null) {
				PlayerLoop.CreateSceneObject("DRAudioManager").AddComponent<DRAudioManager>();
			}
			// The UI camera RoomViewController.InitRoom collects before the title.
			RoomViewController rvc = RoomViewController.GetInstance();
			if (rvc.uiCamera == null || rvc.uiCamera.Length == 0) {
				GameObject camera = new GameObject("UICamera");
				camera.transform.parent = rvc.transform;
				rvc.uiCamera = new UICamera[] { camera.AddComponent<UICamera>() };
			}
			DRMasterData master = new DRMasterData();
			typeof(DRMasterManager).GetField("masterData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(DRMasterManager.GetInstance(), master);

			// TitleState's own start-up (Lua, room view, then the master data from the server, which
			// does not answer here) runs first; the test then puts the title in the given state.
			App.GetInstance().ChangeSubState("TitleState");
			TitleState title = (TitleState)App.GetInstance().GetCurrentSubState();
			Frames(60);
			title.ChangeSubState(firstState);
			Frames(1);
			return title;
		}

		static void Frames(int n)
		{
			for (int i = 0; i < n; i++) {
				PlayerLoop.Frame();
			}
		}

		static string Active()
		{
			return App.GetInstance().GetActiveState().name;
		}

		[Fact]
		public void FreshSaveRecordsTheDeviceUuidSoTheFraudCheckPasses()
		{
			BootToTitle("TitleIdleState");
			Assert.False(string.IsNullOrEmpty(SaveDataManager.GetInstance().UUID));
			Assert.Equal(InAppPurchasePlugin.GetUUId(), SaveDataManager.GetInstance().UUID);

			App.eResult? result = null;
			App.GetInstance().UpdateAppContentsRequest((App.eResult r) => { result = r; }, true, App.eRequest.UdidResetCheck, App.eRequest.FraudCheck);
			Assert.Equal(App.eResult.Complete, result);
		}

		[Fact]
		public void ShopButtonOpensTheShopAndClosingReturnsToTheTitle()
		{
			TitleState title = BootToTitle("TitleIdleState");
			App.GetInstance().ShowShopAndNewsButtonRequest();
			RoomViewController.GetInstance().OnShopOpen();
			Frames(2);
			Assert.Equal("TitleShopState", title.GetCurrentSubState().name);
			Assert.Equal("RoomShopConnectState", Active());
			Assert.NotNull(RoomViewController.GetInstance().GetShopView());

			((BaseShopState)title.GetCurrentSubState()).ReturnPreviousState();
			Frames(1);
			Assert.Equal("TitleIdleState", Active());
			Assert.Null(RoomViewController.GetInstance().GetShopView());
		}

		[Fact]
		public void DataTransferButtonOpensTheTransferPageAndItsCloseReturnsToTheTitle()
		{
			BootToTitle("TitleIdleState");
			App.GetInstance().ShowShopAndNewsButtonRequest();
			RoomViewController.GetInstance().OnMovingOpen();
			Frames(5);
			Assert.Equal("TitleSupportMovingState", Active());
			Assert.Contains("ShowWithURL:" + ServerInfo.MovingTopURL, log.ToString());

			RoomViewController.GetInstance().GetSupportMovingView().OnClose();
			Frames(2);
			Assert.Equal("TitleIdleState", Active());
			Assert.False(RoomViewController.GetInstance().IsSupportMovingOpen());
		}

		[Fact]
		public void AcceptedInviteSpellShowsTheThanksSpellTheInviterCanEnter()
		{
			TitleState title = BootToTitle("TitleInputInviteSpellState");
			// What InvitationSpellInputView.OnDecide stores for an accepted invite spell.
			SaveDataManager.GetInstance().PersistentData.invitedUserID = "inviter0001";
			SaveDataManager.GetInstance().PersistentData.invitedUnixTime = PlayerParamsManager.GetInstance().GetServerTime();
			((TitleInputInviteSpellState)title.GetCurrentSubState()).OnInputSuccess();
			Frames(1);
			Assert.Equal("TitleShowThanksSpellState", Active());

			ThanksSpellMenuView view = RoomViewController.GetInstance().GetThanksSpellMenuView();
			UILabel label = (UILabel)typeof(ThanksSpellMenuView).GetField("m_ThanksSpellListText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
			Assert.Equal(SaveDataManager.GetInstance().UUID, InviteSpellUtils.DecryptionThanksSpell(label.text, "inviter0001", InviteSpellUtils.SPELL_ENABLE_DAY));

			view.OnClose();
			Frames(2);
			Assert.Equal("TitleIdleState", Active());
			Assert.Null(RoomViewController.GetInstance().GetThanksSpellMenuView());
		}

		[Fact]
		public void RegionChosenOnTheFirstRunIsSavedThenTheMasterDataLoads()
		{
			TitleState title = BootToTitle("TitleSelectRegionState");
			// As TitleState.InitRoom finds a save without a region and country code XX.
			typeof(TitleState).GetField("_isCheckRegion", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(title, true);
			Frames(1);
			Assert.Equal("TitleSelectRegionIdleState", Active());

			// The second choice of the region dialog.
			DialogController.GetInstance().dialogUI.GetMessageWindowView().GetMultiSelectBtnObjs()[1].GetComponent<MultiSelectBtns>().OnPress(true);
			Frames(6);
			Assert.Equal("OTHER", SaveDataManager.GetInstance().REGION);
			Assert.Equal("OTHER", RegionInfo.Region);
			Assert.Equal("TitleLoadMasterState", title.GetCurrentSubState().name);
		}
	}
}
