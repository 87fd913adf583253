-- Alrelin's menu (C#: AlrelinMenusMasterManager, AlrelinMenuWindowView.AddMenuContents), ordered by index.
-- The first six are unlocked on a new save (PlayerParams), the rest by events.
AlrelinMenus = {
	AlrelinMenu_Schedule = { name = "よてい", index = 1, actionType = "SCHEDULE" },
	AlrelinMenu_Monster = { name = "モンスター", index = 2, actionType = "MONSTER" },
	AlrelinMenu_SetEquip = { name = "セットそうび", index = 3, actionType = "SET_EQUIP" },
	AlrelinMenu_StampSheet = { name = "スタンプ", index = 4, actionType = "STAMPSHEET" },
	AlrelinMenu_SearchInfo = { name = "たんさく", index = 5, actionType = "SEARCHINFO" },
	AlrelinMenu_JalnotorMusic = { name = "おんがく", index = 6, actionType = "JALNOTOR" },
	AlrelinMenu_Option = { name = "せってい", index = 7, actionType = "OPTION" },
	AlrelinMenu_GoTitle = { name = "タイトルへ", index = 8, actionType = "GOTITLE" },
}
