-- Stat added at each enhance level, per equipment category and enhanceMatrixType
-- (C#: EnhanceMatrixMasterManager). EnhanceMatrix.<category>.<type>.level_<n> = { stat = value }.
local function Matrix(stat, step)
	local t = {}
	for lv = 1, 25 do
		t["level_" .. lv] = { [stat] = step * lv }
	end
	return t
end

EnhanceMatrix = {
	Weapon = { matrixType_1 = Matrix("atk", 1) },
	Shield = { matrixType_1 = Matrix("def", 1) },
	Armor = { matrixType_1 = Matrix("def", 1) },
	Helmet = { matrixType_1 = Matrix("def", 1) },
}
