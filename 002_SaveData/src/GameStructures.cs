using UnityEngine;

/// <summary>
/// プレイヤーの装備.
/// </summary>
public struct PlayerEquipments
{
	/// <summary>The 武器.</summary>
	public string weapon;

	/// <summary>The 盾.</summary>
	public string shield;

	/// <summary>The 鎧.</summary>
	public string armor;

	/// <summary>The 兜.</summary>
	public string helmet;

	/// <summary>
	/// プレイヤーの装備.
	/// </summary>
	/// <param name="wp">Wp.</param>
	/// <param name="sh">Sh.</param>
	/// <param name="ar">Ar.</param>
	/// <param name="hl">Hl.</param>
	public PlayerEquipments(string wp, string sh, string ar, string hl)
	{
		// All four slots are stored as given, with null or empty values allowed.
		weapon = wp;
		shield = sh;
		armor = ar;
		helmet = hl;
	}
}

/// <summary>
/// 入手したお宝情報.
/// </summary>
public struct AcquisitionTreasureInfo
{
    /// <summary>The レアリティ.</summary>
    public TileTreasureInfo.eRare rare;

    /// <summary>The 床.</summary>
    public int floor;

    /// <summary>The 床type.</summary>
    public MapLoader.eFloorType floorType;

    /// <summary>The special floor ID.</summary>
    public string specialFloorID;

    /// <summary>
    /// 入手したお宝情報.
    /// </summary>
    /// <param name="r">The rarity.</param>
    /// <param name="fr">Fr.</param>
    /// <param name="ft">Ft.</param>
    /// <param name="s">The special floor ID.</param>
    public AcquisitionTreasureInfo(TileTreasureInfo.eRare r, int fr, MapLoader.eFloorType ft, string s)
    {
        // The floor number is kept together with floorType and specialFloorID, so one treasure
        // record identifies a special floor as well as a numbered one.
        rare = r;
        floor = fr;
        floorType = ft;
        specialFloorID = s;
    }
}

//============================================================
// ReflectionSkillData
//============================================================
/// <summary>
/// ReflectionSkillData.
/// </summary>
public class ReflectionSkillData {
	/// <summary>
	/// Every field starts as null or zero, so readers must handle an unset caller, target or skill.
	/// </summary>
	public string caller = null;
	public string target = null;
	public string skillID = null;
	/// <summary>
	/// The reflect effect name is null unless the reflection sets one.
	/// </summary>
	public string reflectEffectName = null;

	/// <summary>
	/// The darkness circle range.
	/// </summary>
	public float darknessCircleRange = 0f;


	/// <summary>
	/// The remove delay circle time.
	/// </summary>
	public float removeDelayCircleTime = 0f;

	/// <summary>
	/// 同じ属性で無くても反射する指定
	/// </summary>
	public bool isIgnoreBreakMagicReflection = false;
}


/// <summary>
/// Pulled Object info.
/// </summary>
public class PulledObjectInfo
{
	/// <summary>
	/// The index of the start.
	/// </summary>
	public Vector2 startIndex;

	/// <summary>
	/// The pulled index.
	/// </summary>
	public Vector2 pulledIndex;

	/// <summary>
	/// The index of the hit object.
	/// </summary>
	public Vector2 hitObjectIndex;
}
