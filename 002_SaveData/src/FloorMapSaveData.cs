/*
 * Plain record for one map tile at a row and column: its type and subtype, the wall kind and
 * design on each side, string IDs, trap flag, design and group numbers, pipe settings, draw index,
 * random item flag, gold and use count.
 */
using UnityEngine;

public class FloorMapSaveData
{
	public int row;
	public int col;
	public TileInfo.eType type;
	public TileInfo.eSubType subType;
	public TileInfo.eWall top;
	public TileInfo.eWall bottom;
	public TileInfo.eWall left;
	public TileInfo.eWall right;
	public TileInfo.eWallDesign topDesign;
	public TileInfo.eWallDesign bottomDesign;
	public TileInfo.eWallDesign leftDesign;
	public TileInfo.eWallDesign rightDesign;
	public string objectID;
	public string fID;
	public bool isHideTrap;
	public int designID;
	public int subDesignID;
	public int subTypeGroupID;
	public string pipeDirection;
    public string pipeMonsterGroupID;
    public int pipeRate;
	public int bigMonsterID;
	public Vector2 drawIndex;
	public bool isDeployRandomItem;
	public int dropGold;
	public int useCount;
}
