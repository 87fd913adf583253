using System;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LuaBindingTests
	{
		// As OnEnterToHome does: the Alrelin actor and the room background through the ActorManager binding,
		// each with the collider the room's raycast looks for, where the actor stands.
		[Fact]
		public void LuaAddsTheRoomActorsThroughActorManagerWithTheirColliders()
		{
			// druyoro: RoomUIRoot with its room layers.
			using TestGame game = TestGame.Boot(false, 30);
			SLua.LuaState lua = MelteRen.GetInstance().luaContext;

			object x = lua.doString(
				"local am = ActorManager.GetInstance()\n" +
				"am:AddActor('alrelin', 'yamadaroom', '50')\n" +
				"am:AddActor('bg', 'ng_YR_Bg')\n" +
				"am:SetPosition('bg', '12', '-34')\n" +
				"return am:GetPositionX('bg')");
			// Actor's collider set-up runs 0.1 s later.
			game.Frames(6);

			Assert.Equal("12", x);
			Actor alrelin = ActorManager.GetInstance().GetActor("alrelin");
			Assert.NotNull(alrelin);
			BoxCollider body = alrelin.GetActorSsObj().transform.Find("Collider").GetComponent<BoxCollider>();
			Assert.True(body.isTrigger);
			Assert.Equal(300f, body.size.z);

			GameObject bg = ActorManager.GetInstance().GetActor("bg").GetActorObj();
			Assert.Equal("ng_YR_Bg(Clone)", bg.name);
			Assert.Equal("room_layer_00", bg.transform.parent.name);
			Vector3 at = bg.transform.position;
			RaycastHit hit;
			Assert.True(Physics.Raycast(new Ray(at - Vector3.forward * 5f, Vector3.forward), out hit, 10f));
			Assert.Equal("BlockCollision", hit.collider.gameObject.name);
		}

		// An event dispatched from Lua runs as MultiEvent's coroutine and ends on its "true", handing play back.
		[Fact]
		public async Task EventRunFromLuaEndsOnItsTrue()
		{
			using TestGame game = TestGame.Boot(false, 30);
			SLua.LuaState lua = MelteRen.GetInstance().luaContext;
			lua.doString("TestEvent = { OnEnter = function() coroutine.yield() coroutine.yield('true') end }");
			EventSequenceFunctions.GetInstance().isGamePlayable = false;

			Task run = Task.Run(() => lua.doString("EventSequenceFunctions.GetInstance():ExecuteEventLua('TestEvent.OnEnter', '', '', '', '', '')"));

			Assert.Same(run, await Task.WhenAny(run, Task.Delay(TimeSpan.FromSeconds(10))));
			Assert.True(EventSequenceFunctions.GetInstance().isGamePlayable);
		}
	}
}
