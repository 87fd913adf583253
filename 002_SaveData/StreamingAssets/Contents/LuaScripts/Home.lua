-- The room (C#: RoomPlayStartEventState -> MelteRen.ChangeHome -> callEvent("OnEnterToHome")), and what
-- the room's C# reads or calls by name.

-- Values the C# reads (StatusView, PlayerParamsManager) and the hook RoomRewardInitState calls once the
-- dungeon's result is loaded. 1 holds the big reward's exp back while an event shows it.
EventSequenceParams = EventSequenceParams or {}
EventSequenceParams.isSkipBigRewardExp = 0

function EventSequenceParams.OnLoadResult()
	EventSequenceParams.isSkipBigRewardExp = 0
end

-- The room's story events, each played once where the player reaches it (OnEnterToHome): the game starts on the
-- first entry into the room (flag RoomEvent_101), the next chapter on the return from the first cleared dungeon
-- (flag RoomEvent_201).
function DispatchRoomStoryEvent(from)
	local esf = EventSequenceFunctions.GetInstance()
	if esf:ExecuteFlagGet("RoomEvent_101") ~= "true" then
		DispatchEvent("RoomEvent.RoomEvent_101")
	elseif from == "bigreward" and esf:ExecuteFlagGet("RoomEvent_201") ~= "true" then
		DispatchEvent("RoomEvent.RoomEvent_201")
	end
end

-- Actors an event added that stay on the player panel when it is hidden (RoomViewController.ActivePlayerPannelObj).
EventSequence_AddActors = {}

-- Closing the lock-dungeon spell search runs its OnClose once (C#: RoomMainMenuLockDungeonSearchSpellState).
EventSequence_AlrelinMenuEvent = EventSequence_AlrelinMenuEvent or {}

-- Sweep (souji) cycle in seconds (C#: MelteRen.GetSoujiCountTimeSec, RoomPlaySweepEventState).
souji_count_time_sec = 6 * 60 * 60

-- The room's actors: name, prefab, depth, x, y (UI units / 8, as Lua has them: the player panel scales them by 8;
-- the screen's centre at 0, 0; outside a dungeon ActorManager.UpdateActorActive shows only actors within
-- x -99..99, y -199..199).
-- The room background's BlockCollision and the furniture take the taps that open the main menu
-- (RoomIdleState's raycast); Alrelin's tap is Lua's (her menu).
HomeActors = {
	{ "bg", "ng_YR_Bg", "0", 0 / 8, 0 / 8 },
	{ "airconditioner", "ng_YR_AirConditioner", "0", 0 / 8, 170 / 8 },
	{ "pictureframe", "ng_YR_PictureFrame", "0", 75 / 8, 110 / 8 },
	{ "drawer", "ng_YR_Drawer2", "0", -75 / 8, 20 / 8 },
	{ "monitor", "ng_YR_MonitorAnim", "0", 70 / 8, 10 / 8 },
	{ "desk", "ng_YR_Desk", "0", 70 / 8, -40 / 8 },
	{ "chair", "ng_YR_Chair", "0", 35 / 8, -100 / 8 },
	{ "bed", "ng_YR_Bed", "0", -60 / 8, -150 / 8 },
	{ "alrelin", "yamadaroom", "50", 0 / 8, -85 / 8 },
}

-- Alrelin's touch area (her collider, from her feet up) in the units UpdateTouch/HasTouchEvent get (UI units / 8).
HomeAlrelinTouchArea = { -20 / 8, -85 / 8, 20 / 8, 5 / 8 }

-- Entering the room (from: "", or the reward type after a dungeon; exp, level and the functions
-- unlocked at this level as C# passes them). Adding an actor that is there already keeps it.
function OnEnterToHome(from, exp, level, functions)
	local am = ActorManager.GetInstance()
	for _, actor in ipairs(HomeActors) do
		am:AddActor(actor[1], actor[2], actor[3])
		am:SetPosition(actor[1], tostring(actor[4]), tostring(actor[5]))
	end
	local area = HomeAlrelinTouchArea
	AddTouchEvent("Home.alrelin", function()
		EventSequenceFunctions.GetInstance():ExcuteShowAlrelinMenuRequest()
	end, area[1], area[2], area[3], area[4])
	-- Alrelin's free tweet button beside her speech bubble (UI units, over her head); a tweet from it
	-- counts for the event's tweet bonus.
	EventSequenceFunctions.GetInstance():ExecuteOpenFreeTweetButton(0, 5)
	-- The floors' maps come in the asset bundles: entering the room turns their download on, and the room reloads
	-- the title to fetch them while they are not yet fetched (RoomState.ReloadSceneRequestWhenActivateDownloadAssetBundle).
	if EventSequenceFunctions.GetInstance():IsImplementedDownloadAssetBundleWhenTutorialComplete() then
		EventSequenceFunctions.GetInstance():ActivateDownloadAssetBundle()
	end
	-- A cleared dungeon opens in the dungeon list (TowerSelectWindowView lists PlayerParams.unlockDungeons).
	if from == "bigreward" then
		EventSequenceFunctions.GetInstance():ExecuteUpdateUnlockDungeons(EventSequenceFunctions.GetInstance():ExcuteGetNowClearedDungeonID())
	end
	UnlockOnEnterToHome(from)
	DispatchRoomStoryEvent(from)
	return true
end

-- Reward after a dungeon (C#: MelteRen.ReserveEventForReward): the reward's event is reserved for
-- RoomEvent.RoomEvent_INIT, which C# runs next; C# loads its LuaCode block by this id.
function ReserveEventForReward(rewardType, addExp, level)
	RoomEvent = RoomEvent or {}
	RoomEvent.ReservedEventID = "RoomEvent.RoomEvent_" .. rewardType
	RoomEvent.ReservedEventID_sub = nil
	RoomEvent.ReservedExp = addExp
	RoomEvent.ReservedLevel = level
end

-- Ducks: no duck event is waiting, so room events may start (EventControl), and no duck signal is
-- shown to reset (RoomViewController.ResetDuckSignal).
function is_duck_event_ready()
	return "true"
end

function ResetDuckSignal()
	return "false"
end

-- Suspend / resume (C#: EventSequenceFunctions.UpdateApplicationPause, RoomPlayResumeEventState).
-- No demo here plays on through a pause; an event that must be played again after the app was paused
-- reserves itself in SuspendResumeEventID.
SuspendResumeEventID = nil
MenuOpenFlag = false

function IsEventDemoPlaying()
	return "false"
end

function HasSuspendResumeEvent()
	return tostring(SuspendResumeEventID ~= nil)
end

function DispatchSuspendResumeEvent()
	local id = SuspendResumeEventID
	SuspendResumeEventID = nil
	if id ~= nil then
		DispatchEvent(id)
	end
end

function UpdateMenuOpenFlag(flag)
	MenuOpenFlag = flag
end

-- A talking actor (C#: CSharpEvent.AddVoiceEffect / StartSerifWindow): its talk animation plays; with a message,
-- the message window shows it, and when its text is out the actor takes its end animation. A tap closes the
-- window, which ends the C# event's wait (ExcuteShowMessageWithActor).
EventSequence_MsgComplete = EventSequence_MsgComplete or {}

function SetKutipackVoiceForCSharp(actorName, animTalk, animEnd, message, emotion, position)
	if actorName ~= nil and animTalk ~= nil then
		ActorManager.GetInstance():PlayAnimation(actorName, animTalk, "false")
	end
	if message ~= nil then
		EventSequence_MsgComplete.OnMsgComplete = function()
			if actorName ~= nil and animEnd ~= nil then
				ActorManager.GetInstance():PlayAnimation(actorName, animEnd, "true")
			end
		end
		EventSequenceFunctions.GetInstance():ExcuteShowMessageWithActor("CSharpEvent", { "message", message, "position", position or "bottom" })
	end
end

-- What play brings as the room is entered (OnEnterToHome): a dungeon's reward event, a cleared dungeon's rewards
-- (from "bigreward"), the music player once it is the player's, and what the player's level brings.
function UnlockOnEnterToHome(from)
	local esf = EventSequenceFunctions.GetInstance()
	-- Back from a dungeon, the reward's event (reserved by ReserveEventForReward) plays: it shows the exp gained,
	-- and its end hands play back to the room (RoomRewardPlayEventState waits for it).
	if from == "bigreward" or from == "middlereward" or from == "smallreward" then
		DispatchEvent("RoomEvent.RoomEvent_INIT")
	end
	local level = tonumber(esf:ExecuteBridgeGetStringByName("PlayerParams.level")) or 1
	if from == "bigreward" then
		-- A cleared dungeon leaves a lock-dungeon scroll of the player's level while the scroll list has room.
		if esf:GetCurrentLockDungeonListCount() < tonumber(esf:GetLockDungeonListMax()) then
			esf:ForceDebugLog("Home: lock dungeon scroll " .. esf:ExcuteGetLockDungeonID(level))
		end
		-- Once a dungeon is cleared, Alrelin can take the player back to the title.
		esf:ExecuteUpdateUnlockAlrelinMenus("AlrelinMenu_GoTitle")
		esf:ForceDebugLog("Home: AlrelinMenu_GoTitle")
		-- The tutorial's last dungeon cleared: the Yamanote line (its released station and its menu) and the
		-- slime event dungeon open.
		if esf:ExecuteHasClearedDungeon("Dungeon_103") and not esf:IsUnlockEventDungeon("Dungeon_EventSlime") then
			esf:ExecuteUpdateUnlockKingDevilDungeons("Dungeon_Yamanote_Shibuya")
			esf:ExecuteUpdateUnlockAlrelinFunctions("AlrelinFunction_010")
			esf:ExecuteUpdateUnlockEventDungeons("Dungeon_EventSlime")
			esf:ForceDebugLog("Home: Yamanote line and event dungeon open")
		end
	end
	-- The music player, once bought (or restored): its menu and the title's tune, which every player has heard.
	if esf:HasJalnotorMusic() and not esf:IsUnlockJalnotorMusic() then
		esf:UnlockJalnotorMusic()
		esf:UnlockBouzeMusicBGM("Music_001")
	end
	-- The level that opens the scroll menu shows the lock dungeons: their first appearance's event plays once.
	if level >= AlrelinFunctions.AlrelinFunction_005.unlockLevel and esf:ExecuteFlagGet("RoomEvent_LockDungeon_FirstAppear") ~= "true" then
		DispatchEvent("RoomEvent.RoomEvent_LockDungeon_FirstAppear")
	end
	-- The level that opens the hungry adventurers' menu brings the first of them.
	if level >= AlrelinFunctions.AlrelinFunction_007.unlockLevel then
		esf:ExecuteUpdateUnlockHaraheriAdventurers("HaraheriAdventurer_Sato")
	end
end
