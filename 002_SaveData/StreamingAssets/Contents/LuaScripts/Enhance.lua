-- The enhance demo (C#: RoomMainMenuEnhanceState.OnEnhance -> DispatchEvent('Enhance')): the result view
-- plays while the event waits, then it closes, the enhance list comes back and play is handed back.
Enhance = {}

function Enhance.OnEnter()
	local esf = EventSequenceFunctions.GetInstance()
	esf:ExcuteEventPlayable("false")
	esf:ExcuteEnhanceEvent("Enhance.OnEnter")
	coroutine.yield("wait")
	esf:CloseEnhanceResultView()
	esf:ShowEnhanceScrollView()
	esf:ExcuteEventPlayable("true")
	coroutine.yield("true")
end
