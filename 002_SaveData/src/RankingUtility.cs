/// <summary>
/// GameCenterのスコアに付けるユーザーコンテキスト(64bit)の作成と展開.
/// 下位24bitにダメージ、その上に武器・盾・鎧・兜の装備の固有ID(uid)を10bitずつ詰める.
/// </summary>
public static class RankingUtility
{
	private const int DAMAGE_BITS = 24;
	private const int EQUIPMENT_BITS = 10;
	/// <summary>
	/// 24 bits hold damage from 0 to 16,777,215, and the four 10-bit equipment fields take bits 24
	/// to 63, so the whole context fills exactly 64 bits.
	/// </summary>
	private const ulong DAMAGE_MASK = (1UL << DAMAGE_BITS) - 1;
	private const ulong EQUIPMENT_MASK = (1UL << EQUIPMENT_BITS) - 1;

	/// <summary>
	/// 現在の装備(セーブデータ)とダメージからコンテキストを作る.
	/// </summary>
	public static ulong EncodeUserContext(int damage)
	{
		SaveData.PlayerParams playerParams = SaveDataManager.GetInstance().PlayerParams;
		// Damage is clamped: negative values become 0 and values above 16,777,215 become
		// 16,777,215.
		ulong context = (ulong)System.Math.Min(System.Math.Max(damage, 0), (long)DAMAGE_MASK);
		int shift = DAMAGE_BITS;
		foreach (string equipmentID in new string[] { playerParams.weapon, playerParams.shield, playerParams.armor, playerParams.helmet })
		{
			// Weapon uid 3 becomes 3<<24 = 50,331,648; shield, armor and helmet follow at shifts
			// 34, 44 and 54. Uids above 1023 lose their high bits to the mask.
			context |= (GetEquipmentUid(equipmentID) & EQUIPMENT_MASK) << shift;
			shift += EQUIPMENT_BITS;
		}
		return context;
	}

	/// <summary>
	/// コンテキスト(10進数の文字列)を展開する. 読めない時は空のデータ.
	/// </summary>
	public static UserRankingData DecodeUserContext(string context)
	{
		UserRankingData data = new UserRankingData();
		ulong value;
		// The context must be an unsigned decimal string; otherwise a default UserRankingData is
		// returned with nothing filled in.
		if (!ulong.TryParse(context, out value))
		{
			Debug.LogWarning("RankingUtility DecodeUserContext invalid context:" + context);
			return data;
		}
		// The damage field is at most 24 bits, so it fits in int without sign loss.
		data.damage = (int)(value & DAMAGE_MASK);
		data.weapon = GetEquipmentID((value >> DAMAGE_BITS) & EQUIPMENT_MASK);
		data.shield = GetEquipmentID((value >> (DAMAGE_BITS + EQUIPMENT_BITS)) & EQUIPMENT_MASK);
		data.armor = GetEquipmentID((value >> (DAMAGE_BITS + EQUIPMENT_BITS * 2)) & EQUIPMENT_MASK);
		data.helmet = GetEquipmentID((value >> (DAMAGE_BITS + EQUIPMENT_BITS * 3)) & EQUIPMENT_MASK);
		return data;
	}

	private static ulong GetEquipmentUid(string equipmentID)
	{
		if (string.IsNullOrEmpty(equipmentID))
		{
			return 0;
		}
		EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(equipmentID);
		// Empty IDs, unknown IDs and uids of 0 or less all encode as 0, which decodes back to an
		// empty string, so 0 means no equipment.
		return (masterData != null && masterData.uid > 0) ? (ulong)masterData.uid : 0;
	}

	private static string GetEquipmentID(ulong uid)
	{
		if (uid == 0)
		{
			return string.Empty;
		}
		// Linear scan of the master data; the first entry with a matching uid wins.
		foreach (EquipmentsMasterData masterData in EquipmentsMasterManager.GetInstance().GetMasterDataArray())
		{
			if ((ulong)masterData.uid == uid)
			{
				return masterData.id;
			}
		}
		return string.Empty;
	}
}
