using UnityEngine;

/// <summary>
/// フロアに置いたオブジェクト（モンスター・アイテムなど）1つ分の情報
/// </summary>
public class MapObjectInfo
{
	/// <summary>置いたGameObject</summary>
	public GameObject mapObject;
	/// <summary>タイルの行</summary>
	public int row;
	/// <summary>タイルの列</summary>
	public int col;
	/// <summary>タイルの種別</summary>
	public TileInfo.eType type;
	/// <summary>オブジェクトID</summary>
	public string id;
}
