/*
 * Keeps a health bar placed above a character and shows its HP, level, boss frame and critical
 * countdown. SetPosition and UpdateHPBarHeight store a root point and a height, and UpdatePosition
 * combines them into the local position. HP goes through SetHP, either at once or through a change
 * that Update advances each frame from _fromHP to _toHP before it runs the one stored completion
 * callback. Update also drives two separate blinks, a background colour pulse and a fade of the
 * countdown label, each with its own flag and elapsed time. Awake must run first, because it
 * caches the background colour that StopBlinkBGAnimation restores.
 */
using System;
using UnityEngine;

/// <summary>
/// キャラクターの上に出すHPバー. レベル、HPの数値、攻撃予告 (クリティカル) のカウントを持つ.
/// </summary>
public class HPBarView : MonoBehaviour
{
	// 点滅1回の時間
	private const float BLINK_TIME = 0.5f;

	public GameObject hpInfoRoot;           // HPバーと数値の親
	public UISprite hpBarSprite;            // HPバー (fillAmount)
	public UISprite hpBarBgSprite;          // HPバーの背景
	public UILabel hpLabel;                 // HPの数値
	public UILabel levelLabel;              // レベル
	public GameObject bossFrame;            // ボスの枠
	public GameObject criticalDisplay;      // 攻撃予告の表示
	public UILabel criticalCountLabel;      // 攻撃予告の残りターン
	public float baseBarHeight = 40f;       // キャラクターの位置からの高さ
	public float[] addBarHeights;           // モンスターサイズ (eMonsterSize の順) ごとに足す高さ
	public float barAnimSpeed = 0.3f;       // HPバーが変わる時間
	public Color blinkBGColor = new Color(1f, 0f, 0f, 1f);

	/// <summary>
	/// Starts at 1 and is only assigned through Mathf.Max(max, 1), so SetHP can divide by it
	/// without a zero check.
	/// </summary>
	private int _maxHP = 1;
	private Vector2 _rootPosition = Vector2.zero;
	private float _barHeight;
	private Color _defaultBGColor;
	private bool _isBlinkBG = false;
	private float _blinkBGTime = 0f;
	private bool _isBlinkCritical = false;
	private float _blinkCriticalTime = 0f;
	/// <summary>
	/// Holds at most one pending completion callback, shared by the animated and immediate paths of
	/// UpdateHPInfo.
	/// </summary>
	private Action _onCompleteUpdateHPCallback;
	private bool _isAnimateHP = false;
	private int _fromHP;
	private int _toHP;
	private float _hpAnimTime;
	private float _hpElapsedTime;

	/// <summary>
	/// HPの数値 (現在/最大) を表示するかどうか.
	/// </summary>
	public bool isShowHPLabel
	{
		set { hpLabel.gameObject.SetActive(value); }
	}

	/// <summary>
	/// HPの数値をバーの中央に置くかどうか (置かない時は左寄せ).
	/// </summary>
	public bool isCenterHPLabel
	{
		set { hpLabel.pivot = value ? UIWidget.Pivot.Center : UIWidget.Pivot.Left; }
	}

	void Awake()
	{
		_barHeight = baseBarHeight;
		// This is cached before any blink touches the sprite; reading it later could capture a
		// blended colour.
		_defaultBGColor = hpBarBgSprite.color;
		criticalDisplay.SetActive(false);
		bossFrame.SetActive(false);
	}

	void Update()
	{
		if (_isAnimateHP)
		{
			_hpElapsedTime += Time.deltaTime;
			// Clamp holds the rate at 1 when a frame overshoots the end. For 100 to 40 over 0.3 s,
			// 0.15 s gives rate 0.5 and shows 70.
			float rate = Mathf.Clamp01(_hpElapsedTime / _hpAnimTime);
			SetHP(Mathf.RoundToInt(Mathf.Lerp(_fromHP, _toHP, rate)));
			// At rate 1 this frame has already drawn _toHP, so the callback sees the finished bar.
			if (rate >= 1f)
			{
				_isAnimateHP = false;
				RunUpdateHPCallback();
			}
		}
		if (_isBlinkBG)
		{
			_blinkBGTime += Time.deltaTime;
			// A triangle wave over each 0.5 s cycle: t = 0 gives 0 (default colour), t = 0.25
			// gives 1 (full blinkBGColor), and t = 0.5 is back at 0.
			float rate = 1f - Mathf.Abs(Mathf.Repeat(_blinkBGTime, BLINK_TIME) / BLINK_TIME * 2f - 1f);
			hpBarBgSprite.color = Color.Lerp(_defaultBGColor, blinkBGColor, rate);
		}
		if (_isBlinkCritical)
		{
			_blinkCriticalTime += Time.deltaTime;
			// The inverse of the background wave: alpha is 1 at the start of each cycle, 0 at 0.25
			// s and 1 again at 0.5 s, so the count fades out and back in.
			criticalCountLabel.alpha = Mathf.Abs(Mathf.Repeat(_blinkCriticalTime, BLINK_TIME) / BLINK_TIME * 2f - 1f);
		}
	}

	/// <summary>
	/// キャラクターの位置 (x, y) に合わせる. バーはその上の高さに出る.
	/// </summary>
	public void SetPosition(float x, float y)
	{
		_rootPosition = new Vector2(x, y);
		UpdatePosition();
	}

	/// <summary>
	/// バーの高さ = (基本の高さ + サイズ分の高さ) * キャラクターのスケール.
	/// </summary>
	public void UpdateHPBarHeight(MonsterMasterData.eMonsterSize size, float scale)
	{
		// For example, base 40, a size entry of 20 and scale 1.5 give (40 + 20) * 1.5 = 90 above
		// the root.
		_barHeight = (baseBarHeight + GetAddBarHeight(size)) * scale;
		UpdatePosition();
	}

	/// <summary>
	/// モンスターサイズで足す高さ. 設定が無いサイズは 0.
	/// </summary>
	public float GetAddBarHeight(MonsterMasterData.eMonsterSize size)
	{
		int index = (int)size;
		// A null array or a size past its end adds nothing, so addBarHeights may list fewer sizes
		// than the enum has.
		if (addBarHeights == null || index >= addBarHeights.Length)
		{
			return 0f;
		}
		return addBarHeights[index];
	}

	/// <summary>
	/// キャラクターの位置に高さを足した、バーの位置.
	/// </summary>
	public Vector3 GetPositionIncludingRoot()
	{
		return transform.localPosition;
	}

	private void UpdatePosition()
	{
		transform.localPosition = new Vector3(_rootPosition.x, _rootPosition.y + _barHeight, transform.localPosition.z);
	}

	public void SetActiveHPInfo(bool isActive)
	{
		hpInfoRoot.SetActive(isActive);
	}

	/// <summary>
	/// HPと最大HPを設定する. 高さは UpdateHPBarHeight で合わせる.
	/// </summary>
	public void SetHPInfo(int current, int max, MonsterMasterData.eMonsterSize size, bool isBoss)
	{
		// A max of 0 or less becomes 1, which keeps the fill ratio in SetHP finite.
		_maxHP = Mathf.Max(max, 1);
		bossFrame.SetActive(isBoss);
		SetHP(current);
	}

	/// <summary>
	/// HPを即座に更新する.
	/// </summary>
	public void UpdateHPBar(int hp)
	{
		// This cancels a running change without running its callback. The callback stays stored
		// and runs at the start of the next UpdateHPInfo.
		_isAnimateHP = false;
		SetHP(hp);
	}

	/// <summary>
	/// HPを current から next へ time 秒 (0未満なら barAnimSpeed) で変える. 変わり終わると callback を呼ぶ.
	/// </summary>
	public void UpdateHPInfo(int current, int next, bool useShake, bool barAnimation = true, float time = -1f, Action callback = null)
	{
		// 変化中のコールバックは先に呼んでおく
		_isAnimateHP = false;
		// Any running change stops where it stands and its callback fires before the new one is
		// stored, so an interrupted change still reports completion.
		RunUpdateHPCallback();
		_onCompleteUpdateHPCallback = callback;

		// Only a drop in HP shakes; healing or an equal value does not.
		if (useShake && next < current)
		{
			iTween.ShakePosition(hpInfoRoot, iTween.Hash("x", 3f, "y", 3f, "time", 0.3f, "islocal", true));
		}

		// A negative time means barAnimSpeed. Zero, or barAnimation false, takes the immediate
		// path below.
		float animTime = (time < 0f) ? barAnimSpeed : time;
		if (!barAnimation || animTime <= 0f)
		{
			SetHP(next);
			// On the immediate path the callback runs synchronously, before UpdateHPInfo returns.
			RunUpdateHPCallback();
			return;
		}

		_fromHP = current;
		_toHP = next;
		_hpAnimTime = animTime;
		_hpElapsedTime = 0f;
		_isAnimateHP = true;
	}

	private void RunUpdateHPCallback()
	{
		// The field is cleared before the call, so the callback can start a new UpdateHPInfo and
		// store a new callback without it being wiped or run again.
		Action callback = _onCompleteUpdateHPCallback;
		_onCompleteUpdateHPCallback = null;
		if (callback != null)
		{
			callback();
		}
	}

	private void SetHP(int hp)
	{
		// Values out of range are clamped: -5 shows 0/max with an empty bar, and 150 with max 100
		// shows 100/100 with a full bar.
		int currentHP = Mathf.Clamp(hp, 0, _maxHP);
		hpBarSprite.fillAmount = (float)currentHP / _maxHP;
		hpLabel.text = string.Format("{0}/{1}", currentHP, _maxHP);
	}

	public void SetMonsterLevel(int level)
	{
		levelLabel.text = "Lv." + level;
	}

	/// <summary>
	/// HPバーの背景の点滅 (HPが少ない時).
	/// </summary>
	public void PlayBlinkBGAnimation()
	{
		// A repeat call while blinking keeps the running phase instead of restarting it.
		if (_isBlinkBG)
			return;

		_isBlinkBG = true;
		_blinkBGTime = 0f;
	}

	public void StopBlinkBGAnimation()
	{
		_isBlinkBG = false;
		// Update leaves the sprite at the last frame's blend, so the cached colour must be written
		// back.
		hpBarBgSprite.color = _defaultBGColor;
	}

	#region 攻撃予告

	public void SetActiveCriticalDisplay(bool isActive)
	{
		criticalDisplay.SetActive(isActive);
	}

	/// <summary>
	/// 攻撃までの残りターン.
	/// </summary>
	public void SetCriticalNoticeCount(int count)
	{
		criticalCountLabel.text = count.ToString();
	}

	/// <summary>
	/// 攻撃予告が出た時のアニメーション (飛び出して表示).
	/// </summary>
	public void ShowCriticalDisplayAnimation()
	{
		criticalDisplay.SetActive(true);
		// The display starts at half size so that the 0.3 s easeOutBack tween to full size
		// overshoots slightly before it settles.
		criticalDisplay.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		iTween.ScaleTo(criticalDisplay, iTween.Hash(
			"x", 1f, "y", 1f, "time", 0.3f, "islocal", true,
			"easetype", iTween.EaseType.easeOutBack));
	}

	/// <summary>
	/// 攻撃のターンになった時の点滅.
	/// </summary>
	public void PlayCriticalDisplayAnimation()
	{
		// Unlike PlayBlinkBGAnimation there is no guard, so each call restarts the fade from full
		// alpha.
		_isBlinkCritical = true;
		_blinkCriticalTime = 0f;
	}

	public void StopCriticalDisplayAnimation()
	{
		_isBlinkCritical = false;
		criticalCountLabel.alpha = 1f;
	}

	/// <summary>
	/// 攻撃予告が発動した時に表示を消す.
	/// </summary>
	public void HideCriticalDisplayAnimation()
	{
		StopCriticalDisplayAnimation();
		// Any scale tween still running from ShowCriticalDisplayAnimation is stopped before the
		// scale is forced back to one, so the next show starts from a known state.
		iTween.Stop(criticalDisplay);
		criticalDisplay.transform.localScale = Vector3.one;
		criticalDisplay.SetActive(false);
	}

	#endregion
}
