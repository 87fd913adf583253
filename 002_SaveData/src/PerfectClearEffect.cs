/// <summary>
/// パーフェクトクリア演出の光の粒. トロフィー獲得演出と同じ動き(配置位置へ飛んで表示され、hideEffectTime で消える).
/// </summary>
public class PerfectClearEffect : TrophyGetEffect {
}
