using UnityEngine;

/// <summary>
/// タイルのサブ種別（水・屋根・配管など）のオブジェクト1つ分の情報（上と下のオブジェクト）
/// </summary>
public class MapSubTypeObjectInfo
{
	/// <summary>上に置いたGameObject</summary>
	public GameObject mapObject;
	/// <summary>下に置いたGameObject</summary>
	public GameObject bottomObject;
	/// <summary>タイルの行</summary>
	public int row;
	/// <summary>タイルの列</summary>
	public int col;
	/// <summary>サブ種別</summary>
	public TileInfo.eSubType subType;
	/// <summary>サブ種別のグループID</summary>
	public int subTypeGroupID;
}
