/*
 * Shows a row of star sprites, all cloned from one template sprite that always stays at index 0,
 * so at least one star exists. Stars can be greyed out, and clicks reach a callback only while
 * enabled. Adding or removing a star lays the row out again within a fixed width and resizes the
 * box collider. The use-request animation pulses the first star's scale with iTween and cycles the
 * template through the Star_NN frames counted in its atlas at Awake. Stopping it resets the scale
 * and frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 特殊能力の星表示View.
/// </summary>
public class SpecialPowerStarView : MonoBehaviour
{
    // 星が1〜３個のとき表示に使われる領域の横幅
    private const float MAX_STAR_GRID_WIDTH = 60f;

    [SerializeField]
    private UISprite sprite;            // Star リソースが設定されたスプライト
    [SerializeField]
    private UISprite bgSprite;          // Star Bg リソースが設定されたスプライト

    /// <summary>
    /// The template sprite is at index 0 and clones follow in the order they were added.
    /// </summary>
    private List<UISprite> starSpriteList;            // 星のスプライト一覧

    private System.Action onClickStarCallback;      // 星クリック時のコールバック

    private Vector3 startmoveToStarPosition;
    private Vector3 completeMoveToStarPosition;

    private System.Action onCompleteUseStarAnimationCallback;

    private Vector3 defaultColliderSize;            // デフォルトのコライダーサイズ

    // 使用リクエスト時のUIスプライトの処理用コルーチン
    private IEnumerator loopAnimationCoroutine;
    /// <summary>
    /// Clearing this ends the frame-cycling loop in PlayUseStarRequestLoopAnimation.
    /// </summary>
    private bool        isPlayingLoopAnimation;     // アニメーションを再生中かどうか

    // 星がクリックが可能な状態かどうか
    bool isEnabledStar;

    // 相手リソースをループで使う際の最大数
    private int maxSpriteNameCount;

    void Awake()
    {
        isEnabledStar = true;

        // リストにスプライトをセットしておく
        starSpriteList = new List<UISprite>();
        starSpriteList.Add(sprite);

        // コライダーが付いていればサイズ情報を設定しておく
        BoxCollider collider = gameObject.GetComponent<BoxCollider>();
        if (collider != null)
        {
            defaultColliderSize = collider.size;
        }

        maxSpriteNameCount = 0;
        bool isMaxCount = true;
        while(isMaxCount)
        {
            // Counts frames until the first gap. If Star_00 to Star_03 exist, the count is 4; if
            // Star_00 is missing, it is 0.
            if (sprite.atlas.GetSprite(string.Format("Star_{0}", maxSpriteNameCount.ToString("D2"))) != null)
            {
                maxSpriteNameCount++;
            }
            else
            {
                isMaxCount = false;
            }
        }

        loopAnimationCoroutine = PlayUseStarRequestLoopAnimation();
        isPlayingLoopAnimation = false;
        bgSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// 星 がクリック可能かどうかを取得する.
    /// </summary>
    public bool IsEnabledStar()
    {
        return isEnabledStar;
    }

    /// <summary>
    /// 星 のクリックを可能にするかどうかを設定する.
    /// </summary>
    public void SetEnabledStar(bool isEnabled)
    {
        isEnabledStar = isEnabled;

        // Disabled stars keep full alpha with RGB halved to 0.5; enabled stars are plain white.
        Color color = new Color(1f, 1f, 1f, 1f);
        if (!isEnabledStar)
        {
            color.r = 0.5f;
            color.g = 0.5f;
            color.b = 0.5f;
        }

        for (int i = 0; i < GetStarCount(); ++i)
        {
            starSpriteList[i].color = color;
        }
    }

    /// <summary>
    /// 星クリック時のコールバックをセットする.
    /// </summary>
    public void SetOnClickStarCallBack( System.Action callback )
    {
        onClickStarCallback = callback;
    }

    /// <summary>
    /// 星 がクリックされた時の処理.
    /// </summary>
    private void OnClickStar()
    {
        // Clicks are ignored while disabled or when no callback is set.
        if (onClickStarCallback != null && isEnabledStar)
        {
            onClickStarCallback();
        }
    }

    /// <summary>
    /// 星を追加する.
    /// </summary>
    public void AddStar()
    {
        // The clone copies the template's current state, including color and sprite name; position
        // and depth are set by UpdateStarPosition.
        GameObject     addStarObject = Instantiate(sprite.gameObject) as GameObject;
        addStarObject.transform.parent     = sprite.transform.parent;
        addStarObject.transform.localScale = new Vector3( 1, 1, 1 );

        UISprite starSprite = addStarObject.GetComponent<UISprite>();
        starSpriteList.Add(starSprite);

        UpdateStarPosition();

        UpdateColliderSize();
    }

    /// <summary>
    /// 星を削除する.
    /// <para> 常に星が1個は存在する状態にしているため１個以下のときは削除しない.</para>
    /// </summary>
    public void RemoveStar()
    {
        int starCount = GetStarCount();
        if (starCount > 1)
        {
            // Only the last star is removed, so the template at index 0 is never destroyed.
            UISprite removeMonsterView = starSpriteList[starCount - 1];
            starSpriteList.RemoveAt(starCount - 1);
            Destroy(removeMonsterView.gameObject);

            UpdateStarPosition();

            UpdateColliderSize();
        }
    }

    /// <summary>
    /// 星 の数を取得する.
    /// </summary>
    /// <returns>星 の数.</returns>
    public int GetStarCount()
    {
        return starSpriteList.Count;
    }

    /// <summary>
    /// 星の表示位置を更新する.
    /// </summary>
    private void UpdateStarPosition()
    {
        int starCount = GetStarCount();
        // Example: sprite width 40 with 3 stars gives min(20*2, 60) = 40, so x = -20, 0, 20. With
        // 5 stars it is capped at 60, spaced by 15. A single star sits at 0.
        float gridWidth = Mathf.Min( (sprite.width / 2)*(starCount - 1), MAX_STAR_GRID_WIDTH);

        Vector3 pos = new Vector3(-gridWidth / 2, 0, 0);
        int depth = sprite.depth;
        for( int i = 0; i < starCount; ++i )
        {
            UISprite starSprite = starSpriteList[i];
            starSprite.transform.localPosition = pos;
            starSprite.depth = depth;

            if (starCount > 1)
            {
                pos.x += gridWidth / ( starCount - 1 );
                // Each following star gets a depth one lower than the star before it.
                --depth;
            }
        }

    }

    /// <summary>
    /// コライダーのサイズを再設定する.
    /// </summary>
    private void UpdateColliderSize()
    {
        BoxCollider collider = gameObject.GetComponent<BoxCollider>();
        if (collider != null)
        {
            Vector3 size = collider.size;
            // Example: default width 20 with 2 stars gives 20 + 10*2 = 40. With 5 stars 70 is
            // clamped to 60, and the result never drops below the default width.
            size.x = Mathf.Clamp(defaultColliderSize.x + (defaultColliderSize.x / 2) * GetStarCount(), defaultColliderSize.x, MAX_STAR_GRID_WIDTH);
            collider.size = size;
        }
    }
    
#region 使用リクエスト アニメーション

    /// <summary>
    /// 使用リクエストのアニメーションを再生する.
    /// </summary>
    public void PlayUseStarRequestAnimation()
    {
        // Only the first star pulses; the loop type repeats the scale tween until iTween.Stop.
        UISprite starSprite = starSpriteList[0];

        float animTime = 0.2f;
        // サイズの大きさを変更
        iTween.ScaleTo( starSprite.gameObject,
                        iTween.Hash("x",        1.2f,
                                    "y",        1.2f,
                                    "time",     animTime,
                                    "islocal",  true,
                                    "easetype", iTween.EaseType.easeInCubic,
                                    "looptype", iTween.LoopType.loop));

        isPlayingLoopAnimation = true;

        StartCoroutine(loopAnimationCoroutine);
    }

    /// <summary>
    /// 使用リクエストを受けている際の処理用コルーチン.
    /// </summary>
    private IEnumerator PlayUseStarRequestLoopAnimation()
    {
        int currentCount = 0;
        while (isPlayingLoopAnimation)
        {
            // The wait scales with the last frame's deltaTime, so the cycle speed follows frame
            // rate. At 60 fps each frame shows for about 0.029 s.
            yield return new WaitForSeconds(UnityEngine.Time.deltaTime * 1.75f);
            currentCount++;
            // The frame index wraps to 0. With a count of 0 every step stays on Star_00.
            if (currentCount >= maxSpriteNameCount)
            {
                currentCount = 0;
            }

            sprite.spriteName = string.Format("Star_{0}", currentCount.ToString("D2"));
        }
    }

    /// <summary>
    /// 使用リクエストのアニメーションを止める.
    /// </summary>
    public void StopUseStarRequestAnimation()
    {
        UISprite starSprite = starSpriteList[0];
        iTween.Stop(starSprite.gameObject);
        starSprite.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        isPlayingLoopAnimation = false;

        StopCoroutine(loopAnimationCoroutine);
        // Returns the template to its first frame after the loop stops.
        sprite.spriteName = "Star_00";
    }

    public void HideStarAnimation()
    {
        // Child particles are stopped before the fade starts.
        ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>();
        if (particles != null && particles.Length > 0)
        {
            foreach (ParticleSystem particle in particles)
            {
                particle.Stop();
            }
        }

        float animTime = 0.3f;
        // 透明化
        iTween.ValueTo(gameObject,
                        iTween.Hash("from", 1.0f,
                                    "to", 0f,
                                    "time", animTime,
                                    "onupdate", "OnUpdateHideStarAnimation",
                                    "easetype", iTween.EaseType.easeOutCubic));
    }

    /// <summary>
    /// 時間による透明度の更新.
    /// </summary>
    private void OnUpdateHideStarAnimation(float val)
    {
        // Only the template sprite's alpha is faded; cloned stars keep theirs.
        sprite.alpha = val;
    }

#endregion
}
