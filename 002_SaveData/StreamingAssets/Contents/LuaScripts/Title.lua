-- Title screen (C#: TitlePlayEventState -> MelteRen.ChangeTitle -> callEvent("OnEnterToTitle")).

function OnEnterToTitle()
	local esf = EventSequenceFunctions.GetInstance()
	-- Shop, news, option, transfer and invite buttons (TitleIdleState shows them).
	esf:ExcuteShowShopAndNewsButtonRequest()
	-- The title takes taps (a return from the room left play off: RoomViewController.DestroyRoomView).
	esf:ExcuteEventPlayable("true")
	-- Tap to start: a touch anywhere asks TitleIdleState to go on to TitleNextState.
	AddTouchEvent("TitleEvent.title_start", function()
		EventSequenceFunctions.GetInstance():ExcuteChangeRoomEventRequest()
	end)
	return true
end
