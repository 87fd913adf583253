-- Entry points the C# side calls by name (QUABERENLuaManager.RaiseEvent, TitleLoadMasterState).

-- callEvent(name, ...): runs the global handler of that name (OnEnterToTitle, OnEnterToHome, ...).
-- Returns true when a handler ran and reported a change, false otherwise (RaiseEvent casts to bool).
function callEvent(name, ...)
	local handler = _G[name]
	if type(handler) ~= "function" then
		return false
	end
	return handler(...) == true
end

-- Build flag set once the master data is loaded (TitleLoadMasterState.InitAfterLoadMaster).
IsProductionBuild = false

function SetProductionBuild(flag)
	IsProductionBuild = (flag == "true")
end
