using UnityEngine;

///<summary>
/// 探索タイル情報
///</summary>
public class SearchTileInfo
{
    // インデックス
    public Vector2 index;
    // 入ってきた方向
    public GameDragLineState.eDragDirection direction;
}
