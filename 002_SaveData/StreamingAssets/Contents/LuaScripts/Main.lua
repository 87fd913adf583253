-- Entry points the C# side calls by name (QUABERENLuaManager.RaiseEvent, TitleLoadMasterState).

-- callEvent(name, ...): runs the global handler of that name (OnEnterToTitle, OnEnterToHome, ...),
-- else the entered dungeon's own (OnFloorEnter<n>, OnFloorInit<n>, OnFloorInitCommon).
-- Returns true when a handler ran and reported a change, false otherwise (RaiseEvent casts to bool).
function callEvent(name, ...)
	local handler = _G[name]
	if type(handler) ~= "function" and CurrentLevel ~= nil then
		handler = CurrentLevel[name]
	end
	if type(handler) ~= "function" then
		return false
	end
	return handler(...) == true
end

-- The dungeon being played: its DungeonEvent.<id> table, loaded from the LuaCode master just before
-- (MelteRen.ChangeLevel).
CurrentLevel = nil

function OnEnterToLevel(level)
	CurrentLevel = DungeonEvent ~= nil and DungeonEvent[level] or nil
	-- A new run: no move or boss-lose event is set until a floor sets one. specialMonsterID stays nil
	-- unless the move event is tied to a monster.
	EventDungeonPlayerMoveParams = { x = -1, y = -1, eventID = "" }
	EventDungeonBossParams = { eventID = "" }
	return CurrentLevel ~= nil
end

-- Build flag set once the master data is loaded (TitleLoadMasterState.InitAfterLoadMaster).
IsProductionBuild = false

function SetProductionBuild(flag)
	IsProductionBuild = (flag == "true")
end
