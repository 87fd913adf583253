using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DungeonFightTests
	{
		// The tutorial's first floor (row/column): the start door at 4/0, slimes at 1/1 and 3/3, the spike trap at 1/3,
		// the goal at 0/4.
		static readonly string[] LineOverTheSlime = { "3/0", "2/0", "1/0", "1/1", "0/1", "0/2", "0/3" };
		internal static readonly string[] LineOverBothSlimes = { "3/0", "2/0", "1/0", "1/1", "1/2", "2/2", "3/2", "3/3", "3/4", "2/4", "1/4" };
		static readonly string[] LineOverTheTrap = { "4/1", "4/2", "4/3", "4/4", "3/4", "2/4", "1/4", "1/3", "0/3" };

		// The finger from the start door over the tiles to the goal (or another door) and off the screen.
		internal static List<string> Charge(TestGame game, string[] tiles, string start = "4/0", string door = "0/4")
		{
			game.Frames(30);
			game.Command("send " + start + "/FloorObject_Start(Clone) OnPress true");
			game.Frames(2);
			foreach (string tile in tiles) {
				game.Command("send " + tile + "/FloorPanel(Clone) OnDragOver");
				game.Frames(2);
			}
			game.Command("send " + door + "/FloorObject_Goal(Clone) OnDragOver");
			game.Frames(2);
			game.Command("touch 500 500");
			return new List<string>();
		}

		// Runs the charge until the condition holds, taps a first-time guide away once it takes taps, and notes the
		// run's active states in turn.
		internal static bool RunUntil(TestGame game, List<string> states, Func<bool> done, int most)
		{
			for (int i = 0; i < most && !done(); i++) {
				game.Frames(1);
				if (GameState.GetInstance() == null) {
					return done();
				}
				if (GameState.GetInstance().IsShowGuide() && i % 15 == 0) {
					game.Command("send Guide(Clone)/_guideButtonMessage OnClick");
				}
				string state = GameState.GetInstance().GetActiveState().name;
				if (states.Count == 0 || states[states.Count - 1] != state) {
					states.Add(state);
				}
			}
			return done();
		}

		// A fight: the line crosses a slime; the player's and the slime's turns run through the game's damage code,
		// the slime's AI picks its poison on its first attack, the poison's first-time guide blocks the charge until
		// its button is clicked, the beaten slime gives its exp, and the poison takes HP on each step after.
		[Fact]
		public void ASlimeOnTheLineFightsPoisonsWithItsGuideAndIsBeaten()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				GameState gameState = GameState.GetInstance();
				GameEnemyStatus slime = gameState.GetFloorMonsterStatus("1_1");
				Assert.Equal("Monster_Slime", slime.monsterID);
				List<string> states = Charge(game, LineOverTheSlime);
				bool guideShown = false;
				Assert.True(RunUntil(game, states, () => {
					guideShown |= GameState.GetInstance().IsShowGuide();
					return gameState.acquiredPlayerExp > 0;
				}, 900));
				Assert.Contains("GameChargePlayerBattlePlayerAttackState", states);
				Assert.Contains("GameChargePlayerBattleEnemyAttackState", states);
				Assert.Contains("CallLuaSkillFunction skillID:Skill_SlimePoison caller:1_1 target:Player", game.log);
				Assert.True(guideShown);
				Assert.True(gameState.GetPlayer().ContainsGuideID("Guide_Poison"));
				Assert.Equal(2, gameState.acquiredPlayerExp);
				// The poison ticks on the steps' turns: by the goal each of its turns left took its value, and it is gone.
				GamePlayerStatus player = gameState.GetPlayer().status;
				BasePhaseChangeInfo poison = Array.Find(player.GetPhaseChangeInfoArray(), x => x.master.phaseChange == PhaseChangeMasterData.ePhaseChange.Poison);
				int hp = player.currentHP - poison.currentRemainingTurn * poison.master.value;
				Assert.True(RunUntil(game, states, () => gameState.GetActiveState().name == "GameChargePlayerGoalState", 600));
				Assert.Equal(hp, player.currentHP);
				Assert.False(player.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Poison));
			}
		}

		// A trap: the line steps on the spike trap; its skill runs through Lua, it hurts the player each of its turns
		// by its master's damage, and the charge walks on.
		[Fact]
		public void TheSpikeTrapOnTheLineTakesHPAndTheChargeWalksOn()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				GameState gameState = GameState.GetInstance();
				int hp = gameState.GetPlayer().status.currentHP;
				List<string> states = Charge(game, LineOverTheTrap);
				Assert.True(RunUntil(game, states, () => states.Contains("GameChargePlayerTrapState"), 600));
				Assert.True(RunUntil(game, states, () => states[states.Count - 1] != "GameChargePlayerTrapState", 300));
				TrapMasterData spike = TrapMasterManager.GetInstance().GetMasterData("Trap_Spike");
				Assert.InRange(hp - gameState.GetPlayer().status.currentHP, spike.turn * spike.minValue, spike.turn * spike.maxValue);
				Assert.Contains("CallLuaSkillFunction skillID:Skill_TrapSpike caller:Trap_1_3", game.log);
				Assert.DoesNotContain("cannot resume dead coroutine", game.log);
			}
		}

		// Level up: with the exp of earlier floors (as a resumed run carries it) the slime's exp is enough; the
		// charge goes through the level-up state and the player's level and stats come from Levels.lua's table.
		[Fact]
		public void TheSlimesExpIsEnoughForTheNextLevel()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				GameState gameState = GameState.GetInstance();
				gameState.acquiredPlayerExp = 8;
				int maxHP = gameState.GetPlayer().status.GetCurrentMaxHP();
				List<string> states = Charge(game, LineOverTheSlime);
				Assert.True(RunUntil(game, states, () => gameState.GetPlayer().status.level == 2, 1200));
				Assert.Contains("GameChargePlayerBattleEnemyAttackState", states);
				Assert.Equal(10, gameState.GetPlayer().status.exp + gameState.acquiredPlayerExp);
				Assert.Equal(maxHP + 5, gameState.GetPlayer().status.GetCurrentMaxHP());
			}
		}

		// Death: at 1 HP the slimes (or the penalty) kill the player; a dungeon with full recovery by death (set on
		// the tutorial's master row here) resurrects for free: the event runs, HP is full again and the charge goes on.
		[Fact]
		public void DeathInADungeonWithFullRecoveryResurrectsForFree()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				// The master is an asset the process keeps for the next boots: the change is put back after the test.
				DungeonsMasterData master = DungeonsMasterManager.GetInstance().GetMasterData("Dungeon_101");
				string before = master.fullRecoveryByDead;
				master.fullRecoveryByDead = "on";
				try {
					GameState gameState = GameState.GetInstance();
					gameState.GetPlayer().status.currentHP = 1;
					List<string> states = Charge(game, LineOverBothSlimes);
					Assert.True(RunUntil(game, states, () => states.Contains("GameContinueResurrectionState"), 1500));
					Assert.Contains("GameContinueDeadAnimationState", states);
					Assert.Contains("DungeonEvent.DungeonEventSub_HpFull", game.log);
					Assert.Equal(gameState.GetPlayer().status.GetCurrentMaxHP(), gameState.GetPlayer().status.currentHP);
					Assert.True(RunUntil(game, states, () => !gameState.GetActiveState().name.StartsWith("GameContinue"), 600));
				}
				finally {
					master.fullRecoveryByDead = before;
				}
			}
		}

		// Game over: the death offers to continue with a rice ball; its messages are tapped, the rice ball declined,
		// giving up confirmed: the game-over screen, then the room with the small reward through its reward chain
		// to idle.
		[Fact]
		public void DeathDeclinedToContinueEndsTheRunWithTheSmallReward()
		{
			using (TestGame game = DungeonRunTests.BootToRun()) {
				GameState gameState = GameState.GetInstance();
				gameState.GetPlayer().status.currentHP = 1;
				List<string> states = Charge(game, LineOverBothSlimes);
				Assert.True(RunUntil(game, states, () => states.Contains("GameContinueCheckResurrectionState"), 1500));
				for (int i = 0; i < 60 && GameState.GetInstance().GetActiveState().name != "GameGameOverState"; i++) {
					string state = GameState.GetInstance().GetActiveState().name;
					if (DialogController.GetInstance().dialogUI.didPressMessageWindowDelegate != null) {
						game.Command("send SystemWIndow01_Dungeon(Clone) OnTapArea");
					}
					else if (state == "GameContinueReCheckResurrectionState") {
						game.Command("send SystemWIndow01_Dungeon(Clone) OnSelectYes");
					}
					else {
						game.Command("send SystemWIndow01_Dungeon(Clone) OnSelectNo");
					}
					game.Frames(20);
					if (states[states.Count - 1] != state) {
						states.Add(state);
					}
				}
				Assert.Contains("GameContinueReCheckResurrectionState", states);
				Assert.True(game.FramesUntil(() => RoomState.GetInstance() != null && TestGame.SubState(RoomState.GetInstance()) != null && TestGame.SubState(RoomState.GetInstance()).StartsWith("RoomReward"), 600));
				Assert.Equal("smallreward", RoomState.GetInstance().rewardType);
				Assert.True(game.FramesUntil(() => TestGame.SubState(RoomState.GetInstance()) == "RoomIdleState", 1200));
			}
		}
	}
}
