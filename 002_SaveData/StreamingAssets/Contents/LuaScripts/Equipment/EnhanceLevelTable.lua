-- Enhance exp needed to reach each level, per enhanceLevelType (C#: EnhanceLevelMasterManager).
-- EnhanceLevels.level_<n>.<type>, cumulative; levels up to 50 are looked up.
EnhanceLevels = {}
for lv = 1, 50 do
	EnhanceLevels["level_" .. lv] = {
		expType_1 = 10 * lv * (lv + 1) // 2,
	}
end
