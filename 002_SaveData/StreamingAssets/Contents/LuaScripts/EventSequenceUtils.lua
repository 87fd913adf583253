-- Event sequences: events dispatched by id, and the touch areas Lua keeps for the room and title.

-- Looks a dotted path up from the globals ("TitleEvent.title_change_room_request").
function GetTableByPath(path)
	local value = _G
	for key in string.gmatch(path, "[^%.]+") do
		if type(value) ~= "table" then
			return nil
		end
		value = value[key]
	end
	return value
end

-- DispatchEvent(id): plays the event's OnEnter as a MultiEvent coroutine (C# steps it until it
-- yields "true" or "false"). An id with no OnEnter is only logged: C# would step a missing
-- function forever.
function DispatchEvent(id)
	local event = GetTableByPath(id)
	if type(event) ~= "table" or type(event.OnEnter) ~= "function" then
		EventSequenceFunctions.GetInstance():ForceDebugLog("DispatchEvent: no event " .. id)
		return false
	end
	EventSequenceFunctions.GetInstance():ExecuteEventLua(id .. ".OnEnter", "", "", "", "", "")
	return true
end

-- Touch areas: name -> { func, x1, y1, x2, y2 } in the UI units C# passes to UpdateTouch.
-- An area without bounds takes a touch anywhere.
TouchEvents = {}
TouchStartX = nil
TouchStartY = nil

function AddTouchEvent(name, func, x1, y1, x2, y2)
	TouchEvents[name] = { func = func, x1 = x1, y1 = y1, x2 = x2, y2 = y2 }
end

function DeleteTouchEvent(name)
	TouchEvents[name] = nil
end

function DeleteAllTouchEvents()
	TouchEvents = {}
end

local function IsInTouchArea(area, x, y)
	if area.x1 == nil then
		return true
	end
	return math.min(area.x1, area.x2) <= x and x <= math.max(area.x1, area.x2)
		and math.min(area.y1, area.y2) <= y and y <= math.max(area.y1, area.y2)
end

-- "true" when an area takes a tap at (x, y) (C#: RoomIdleState skips its own raycast then).
function HasTouchEvent(x, y)
	for name, area in pairs(TouchEvents) do
		if IsInTouchArea(area, x, y) then
			return "true"
		end
	end
	return "false"
end

-- A finger went down (C#: EventSequenceFunctions.Update).
function UpdateTouch(x, y)
	TouchStartX = x
	TouchStartY = y
end

-- The finger was lifted: each area holding the touch-down point runs its function.
function UpdateTouchEnd()
	if TouchStartX == nil then
		return
	end
	local x, y = TouchStartX, TouchStartY
	TouchStartX = nil
	TouchStartY = nil
	local hits = {}
	for name, area in pairs(TouchEvents) do
		if IsInTouchArea(area, x, y) then
			hits[#hits + 1] = area.func
		end
	end
	for _, func in ipairs(hits) do
		func()
	end
end
