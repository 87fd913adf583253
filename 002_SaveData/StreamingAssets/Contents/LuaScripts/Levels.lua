-- The hero's level table, one row per level (C#: PlayerParamsManager.updateLevel in the room,
-- InGamePlayerStatusMaster in the dungeon).
-- nextExp: exp needed at this level to reach the next; ap: the room's AP at this level;
-- hp/atk/def/speed/accuracy/luck: the hero's base stats at this level in the dungeon.
LevelTables = {}
for lv = 1, 30 do
	LevelTables[lv] = {
		level = lv,
		nextExp = 10 * lv,
		ap = 10 + lv,
		hp = 20 + 5 * (lv - 1),
		atk = 5 + 2 * (lv - 1),
		def = 3 + (lv - 1),
		speed = 5,
		accuracy = 90,
		luck = 5,
	}
end
