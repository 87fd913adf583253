/*
 * Fills three labels with localized text: a fixed attack and defence line, plus two format strings
 * with accuracy and luck inserted as {0}.
 */
using UnityEngine;

/// <summary>
/// 威力特殊能力の上昇テキストのView.
/// </summary>
public class StarPowerUpTextView : MonoBehaviour
{
    [SerializeField]
    private UILabel attackDefenceUpLabel;   // 攻守上昇テキストのラベル
    [SerializeField]
    private UILabel hitRateLabel;           // 命中率上昇テキストのラベル
    [SerializeField]
    private UILabel criticalRateLabel;      // 会心率上昇テキストのラベル

    public void SetStarus( int accuracy, int luck )
    {
        attackDefenceUpLabel.text = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_SpecialPowerStatus_000");
        // Values are inserted as plain integers, so accuracy 5 appears as "5".
        hitRateLabel.text         = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_SpecialPowerStatus_001"), accuracy.ToString());
        criticalRateLabel.text    = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_SpecialPowerStatus_002"), luck.ToString());
    }
}
