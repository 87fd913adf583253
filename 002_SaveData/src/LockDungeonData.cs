/// <summary>
/// A saved record of one lock dungeon. IsEnableDungeonData treats the dungeon as valid while the
/// server time minus createDate stays below GetExpirationHour × 3600. The hour count equals
/// referenceTime because rare is multiplied by zero, so the default gives 18 × 3600 = 64800, in the
/// same units as the server time. Folk craft numbers are computed only for dungeon IDs 2102, 2202
/// and 2302; every other ID gets −1.
/// </summary>
public class LockDungeonData
{
	public const int EXPIRATION_DATE_COEFFICIENT = 0;// 暫定的に係数に0を設定;
	public const int EXPIRATION_DATE_ADD_VALUE = 1;// 暫定的に追加時間に1を設定;
	
	public int		status;
	public long		createDate;
	public long		folkCraftKey;
	public int		dungeonID;
	public int		level;

	public bool IsEnableDungeonData(int rare, int referenceTime = 18)
	{
		double t1 = PlayerParamsManager.GetInstance().GetServerTime();
		double diffTime = t1 - this.createDate;
		double expirationDate = this.GetExpirationDate(rare, referenceTime);
		Debug.Log("@@@ DUNGEON SPELL: createDate:" + this.createDate);
		Debug.Log("@@@ DUNGEON SPELL: diff:" + diffTime + "/" + expirationDate);
		return (diffTime < expirationDate);
	}

	public double GetExpirationDate(int rare, int referenceTime = 18)
	{
		return this.GetExpirationHour(rare, referenceTime) * 3600;
	}

	public int GetExpirationHour(int rare, int referenceTime = 18)
	{
		return referenceTime + 1 * (rare * 0);
	}

	public static bool IsFolkCraftValid( int dungeonID )
	{
		if ( dungeonID == 2102 )
			return true;
		else	if ( dungeonID == 2202 )
			return	true;
		else	if ( dungeonID == 2302 )
			return	true;
		else
			return	false;
	}

	public static int CalcFolkCraftNo( int dungeonID, long folkCraftKey )
	{
		if ( LockDungeonData.IsFolkCraftValid( dungeonID ) == true )
			return	PlayerParamsManager.GetInstance().CalcFolkCraftNo( folkCraftKey );
		else
			return	-1;
	}

}
