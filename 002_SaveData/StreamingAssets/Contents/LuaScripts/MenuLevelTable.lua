-- Player levels: exp to the next level and the stamina (ap) at that level (C#: PlayerParamsManager.updateLevel).
LevelTables = {}
for lv = 1, 30 do
	LevelTables[lv] = { level = lv, nextExp = 20 * lv, ap = 5 + lv // 2 }
end
