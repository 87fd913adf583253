-- The main menu's functions (C#: AlrelinFunctionsMasterManager, MainMenuWindowView.AddMenuContents).
-- functionType 1 = MENU, menuType 1 = DEFAULT (AlrelinTypes.cs); a function unlocks at unlockLevel
-- (AlrelinFunction_000 is unlocked from the start; PlayerParams never records AlrelinFunction_006, so the event
-- list is AlrelinFunction_009). The Yamanote line (AlrelinFunction_010) is not unlocked by level: the event that opens
-- the line unlocks it (EventSequenceFunctions.ExecuteUpdateUnlockAlrelinFunctions).
AlrelinFunctions = {
	AlrelinFunction_000 = { name = "ぼうけん", index = 1, actionType = "PLAY", functionType = 1, menuType = 1, unlockLevel = 1 },
	AlrelinFunction_001 = { name = "そうび", index = 2, actionType = "EQUIP", functionType = 1, menuType = 1, unlockLevel = 2 },
	AlrelinFunction_002 = { name = "かいもの", index = 3, actionType = "ITEMSHOP", functionType = 1, menuType = 1, unlockLevel = 2 },
	AlrelinFunction_003 = { name = "うる", index = 4, actionType = "SELL", functionType = 1, menuType = 1, unlockLevel = 3 },
	AlrelinFunction_004 = { name = "きょうか", index = 5, actionType = "ENHANCE", functionType = 1, menuType = 1, unlockLevel = 3 },
	AlrelinFunction_005 = { name = "まきもの", index = 6, actionType = "LOCKDUNGEON", functionType = 1, menuType = 1, unlockLevel = 4 },
	AlrelinFunction_006 = { name = "イベント", index = 7, actionType = "EVENTDUNGEON", functionType = 1, menuType = 1, unlockLevel = 4 },
	AlrelinFunction_007 = { name = "はらへり", index = 8, actionType = "HARAHERI", functionType = 1, menuType = 1, unlockLevel = 5 },
	AlrelinFunction_008 = { name = "ランキング", index = 9, actionType = "RANKING", functionType = 1, menuType = 1, unlockLevel = 5 },
	AlrelinFunction_009 = { name = "イベント", index = 7, actionType = "EVENTDUNGEON", functionType = 1, menuType = 1, unlockLevel = 4 },
	AlrelinFunction_010 = { name = "やまのて", index = 10, actionType = "KINGDEVIL", functionType = 1, menuType = 1, unlockLevel = 999 },
}
