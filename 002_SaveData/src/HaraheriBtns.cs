using UnityEngine;

/// <summary>
/// バナーボタン マネージャー
/// </summary>
public class HaraheriBtns : MonoBehaviour {

    // ボタンのスプライト
    [SerializeField]
    private UISprite m_Sprite;
    // NewアイコンのUILabel
    [SerializeField]
    private UILabel m_NewIcon;
    // newアイコン新アニメタイマー
    private float m_NewsNewIconTimer = 0.0f;

    /// <summary>
    /// ハラヘリボタン情報を取得します
    /// </summary>
	public HaraheriButtonInfo haraheriButtonInfo { get; private set; }

    /// <summary>
    /// ハラヘリボタン情報で初期化します
    /// </summary>
    /// <param name="_haraheriButtonInfo">ハラヘリボタン情報</param>
	public void Init(HaraheriButtonInfo _haraheriButtonInfo) {
        // ハラヘリボタン情報を設定
        haraheriButtonInfo = _haraheriButtonInfo;

        // ハラヘリボタン表示設定
        if(haraheriButtonInfo != null) {
            // スプライトを設定
            m_Sprite.spriteName = haraheriButtonInfo.iconName;
            // newアイコン表示フラグを設定
            m_NewIcon.gameObject.SetActive(haraheriButtonInfo.isNew);
        }
    }

    /// <summary>
    /// アップデート
    /// </summary>
    private void Update() {
        // newアイコン新アニメ
        m_NewsNewIconTimer = NewIcon.UpdateNewIconLabel(m_NewIcon.gameObject, m_NewsNewIconTimer, "New!!_", "iNew!_", 0.5f);
    }

    /// <summary>
    /// ボタン表示設定
    /// </summary>
    /// <param name="isActive">表示フラグ</param>
    public void SetActive(bool isActive) {
        // ハラヘリボタン情報が空の場合は表示しない
        if(haraheriButtonInfo == null) {
            // With no button info there is no sprite or badge set up, so the button stays hidden
            // even when a caller asks to show it.
            isActive = false;
        }
        // ボタン表示設定
        this.gameObject.SetActive(isActive);
    }
}
