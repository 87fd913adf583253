-- Sort order of each item / equipment `sort` key (C#: ItemSortMasterManager). BuySort needs "other".
ItemSort = {
	food = 1,
	key = 2,
	other = 3,
}

WeaponSort = {
	sword = 1,
	axe = 2,
	lance = 3,
	whip = 4,
	hummer = 5,
	stone = 6,
}

ProtectionSort = {
	shield = 1,
	armor = 2,
	helmet = 3,
}

BuySort = {
	food = 1,
	key = 2,
	other = 3,
}
