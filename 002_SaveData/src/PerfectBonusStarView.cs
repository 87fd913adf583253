using UnityEngine;

/// <summary>
/// パーフェクトクリアボーナスの星表示. 表示位置と消去は GameUIView が行う.
/// </summary>
public class PerfectBonusStarView : MonoBehaviour
{
}
