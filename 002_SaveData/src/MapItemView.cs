/*
 * Shows one map item as a SpriteStudio object, with its touch reaction, drop, collect, open/close
 * and tween-out animations, and optional treasure contents, effect and particle children.
 * InitSSObject must run first, because most members use the draw manager and parts root it
 * creates. UpdatePosition turns the item's local y into a tile row and a render queue, and
 * animations, moves and tweens return to it so that draw order follows position. PlayAnimation
 * keeps a single pending end callback, which CallbackPlayEnd or the tween-out chain fires. iTween
 * reaches its completion and update handlers by method-name strings, so renaming those methods
 * stops the callbacks. OnDestroy decrements the asset bundle reference counts under the same keys
 * used when loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Library_SpriteStudio;
using UnityEngine;

/// <summary>
/// アイテム表示View
/// </summary>
public class MapItemView : MonoBehaviour
{
	/// <summary>
	/// Each value other than Idle is appended to baseAnimName with an underscore to form the
	/// SpriteStudio animation name; Idle uses the bare base name. For a base name Box, Opening
	/// plays Box_Opening.
	/// </summary>
	public enum eAnim
	{
		Idle,
		FadeIn,
		In,
		Out,
		Blink,
		HalfOpened,
		Opening,
		Opened,
		Open,
		Open_1,
		Open_2,
		Open_3,
		Open_4,
		Close,
	}

	/// <summary>
	/// The base item render queue.
	/// </summary>
	public const int BASE_ITEM_RENDER_QUEUE = 3050;

	/// <summary>
	/// The get item render queue.
	/// </summary>
	public const int GET_ITEM_RENDER_QUEUE  = 3195;

	/// <summary>
	/// SpriteStudioオブジェクト名
	/// </summary>
	private const string SS_PREF_NAME = "SpriteStudioFiles/Prefab/Objects00";

	/// <summary>
	/// 装備宝箱プレハブ名
	/// </summary>
	private const string TREASURE_EQUIPMENTS_PREF_NAME = "Prefabs/Game/TreasureEquipments";

	/// <summary>
	/// Parent of the SpriteStudio prefab instance created in InitSSObject and of the effect created
	/// by AddEffectObject.
	/// </summary>
	[SerializeField]
	private GameObject baseItemOffset = null;

	/// <summary>
	/// Parent of the treasure contents; after ShowTreasureContentsAndHideSSObject, SetActive
	/// toggles this object instead of the SpriteStudio object.
	/// </summary>
	[SerializeField]
	private GameObject treasureContentsParent = null;

	/// <summary>
	/// Tween played on touch; its local position is recorded in Awake and restored before each
	/// play, so repeated taps start from the same place.
	/// </summary>
	[SerializeField]
	private iTweenEvent tweenEvent = null;

	/// <summary>
	/// 見えなくなるのにかかる時間
	/// </summary>
	public static float TWWEN_OUT_TIME = 1.0f;

	/// <summary>
	/// 見えなくなるアニメーションのy軸の移動距離
	/// </summary>
	[SerializeField]
	private float tweenOutPositionY = 10.0f;

	/// <summary>
	/// 見えなくなる時のアニメーションの云々
	/// </summary>
	[SerializeField]
	private float tweenOutMoveTime = 0.8f;

	/// <summary>
	/// 見えなくなるミリを小さくするアニメーション
	/// </summary>
	[SerializeField]
	private float tweenOutScaleTime = 0.3f;

	/// <summary>
	/// 開閉アニメーションのループが切替される間隔の時間
	/// </summary>
	[SerializeField]
	private float loopOpenCloseAnimInterval = 0.5f;

	/// <summary>
	/// パーティクルが存在格納されてるパス
	/// </summary>
	protected string PARTICLE_ADDRESS = "Particles/";

	/// <summary>
	/// spritestudio draw manager
	/// </summary>
	private Script_SpriteStudio_DrawManagerView ssView = null;

	/// <summary>
	/// spritestudio parts root
	/// </summary>
	private Script_SpriteStudio_PartsRoot ssPartsRoot = null;
	
	/// <summary>
	/// アニメーションの再生が終了した時に呼ばれるコールバック
	/// </summary>
	private System.Action playEndCallback = null;
	
	/// <summary>
	/// 移動後のコールバック
	/// </summary>
	private System.Action onMoveCallback = null;

	/// <summary>
	/// Local position of tweenEvent, taken in Awake.
	/// </summary>
	private Vector3 defaultTweenPosition = Vector3.zero;

	/// <summary>
	/// Set on every UpdatePosition call; PlayTweenOutAnimation rises from here rather than from the
	/// current position.
	/// </summary>
	private Vector3 defaultTweenOutPosition = Vector3.zero;

	/// <summary>
	/// アニメーションの終わりで表示を隠すかどうか
	/// </summary>
	private bool isPlayEndHide = false;

	/// <summary>
	/// 予期し指定されているアニメーションネーム
	/// </summary>
	private string baseAnimName;

	/// <summary>
	/// 初期のレンダーキュー オフセット値
	/// </summary>
	private int baseRanderQueue = 0;

	/// <summary>
	/// 表示完了コールバック
	/// </summary>
	private Action onCompleteAppearCallback = null;

	/// <summary>
	/// ボタンタップ時に送信するメッセージコンポーネント
	/// </summary>
	private UIButtonMessage buttonMessage = null;

	/// <summary>
	/// コライダー
	/// </summary>
	private BoxCollider buttonCollider = null;

	/// <summary>
	/// アイテム名
	/// </summary>
	private string touchItemName;

	/// <summary>
	/// アイテム説明
	/// </summary>
	private string touchItemDescription;

	/// <summary>
	/// アイテムタッチ SE名
	/// </summary>
	private string touchItemSEName;

	/// <summary>
	/// 装備宝箱名
	/// </summary>
	private string touchTreasureContentsName;

	/// <summary>
	/// 装備宝箱説明
	/// </summary>
	private string touchTreasureContentsDescription;

	/// <summary>
	/// エフェクト
	/// </summary>
	private GameObject effectObject = null;

	/// <summary>
	/// 装備宝箱オブジェクト
	/// </summary>
	private GameObject treasureContentsObject = null;

	/// <summary>
	/// SSオブジェクトを非表示にしフロアアイテムを表示する
	/// </summary>
	private bool isHideSSObject = false;

	/// <summary>
	/// 宝箱中身レンダーキュー更新を有効にするか
	/// </summary>
	private bool isEnableTreasureContentsRenderQueue = false;

	/// <summary>
	/// ループ開閉コルーチン
	/// </summary>
	private IEnumerator loopOpenCloseAnimCoroutine = null;

	/// <summary>
	/// ループ開閉アニメーションフラグ
	/// </summary>
	/// <remarks>
	///  trueの間、ループアニメーションが連続する
	/// </remarks>
	private bool isPlayLoopOpenCloseAnimation = false;

	/// <summary>
	/// 実行中のアニメーション識別子
	/// </summary>
	private eAnim currentAnim = eAnim.Idle;

	/// <summary>
	/// Extra render queue added in UpdatePosition: 0 from Awake, 10 after PlayDropAnimation, 500
	/// after PlayGetStarAnimation.
	/// </summary>
	private int addOffsetDrawQueue = 0;

	/// <summary>
	/// 落下アニメーションの開始位置
	/// </summary>
	private Vector3 startDropPosition = Vector3.zero;

	/// <summary>
	/// 落下アニメーションの終了位置
	/// </summary>
	private Vector3 nextDropPosition = Vector3.zero;

	/// <summary>
	/// 落下アニメーションの落下時間
	/// </summary>
	private float dropAnimationTime = 0.0f;

	/// <summary>
	/// 落下アニメーションの現在の時間
	/// </summary>
	private float currentDropAnimationTime = 0.0f;

	/// <summary>
	/// ドロップアニメーション完了後の遅延時間
	/// </summary>
	private float delayCompleteDropAnimationTime = 0.0f;

	/// <summary>
	/// Stored as (column, row) in x and y, the reverse of SetFloorIndex's argument order.
	/// </summary>
	private Vector2 floorIndex = new Vector2();

	/// <summary>
	/// Fixed start for the hide tween, so OnUpdateTreasureContents interpolates from one point
	/// instead of building on the previous frame.
	/// </summary>
	private Vector3 startHideTreasureContentsPosition = new Vector3();

	/// <summary>
	/// When true, Parabola recalculates the render queue before the move and on every tween update.
	/// </summary>
	private bool isForceSetRenderQueue = false;

	/// <summary>
	///  UpdatePositionのFloatCastを防ぐ
	/// </summary>
	private Vector2 nextMoveToPosition = new Vector2();

	/// <summary>
	/// iTweenのActionイベントを受け取るデリゲート
	/// </summary>
	protected System.Action<string> didFinishActionDelegate;

	/// <summary>
	/// パーティクルオブジェクト
	/// </summary>
	private GameObject particleObject;

	/// <summary>
	/// Runs before InitSSObject, so the touch tween's rest position is taken before anything moves
	/// it.
	/// </summary>
	void Awake()
	{
		// Needs tweenEvent assigned in the inspector; without it this line throws.
		defaultTweenPosition = this.tweenEvent.transform.localPosition;
		this.addOffsetDrawQueue = 0;
	}

	/// <summary>
	/// spritestudioオブジェクトの初期化
	/// </summary>
	public void InitSSObject(string name)
	{ 
		// The draw manager is added on this object. Its mesh list decides which branch
		// UpdatePosition, PlayAnimation and the render queue helpers use.
		ssView = this.gameObject.AddComponent<Script_SpriteStudio_DrawManagerView>();
		// The mesh components are added only when there is no MeshRenderer yet, so a renderer
		// already on the prefab is kept.
		if(this.gameObject.GetComponent<MeshRenderer>() == null)
		{
			this.gameObject.AddComponent<MeshFilter>();
			this.gameObject.AddComponent<MeshRenderer>();
		}

		// The key matches the one decremented at the end of OnDestroy.
		var obj = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(SS_PREF_NAME, "MapItemView_" + SS_PREF_NAME);
		GameObject ss = NGUITools.AddChild(this.baseItemOffset, obj);
		ssPartsRoot = ss.GetComponent<Script_SpriteStudio_PartsRoot>();
		// The library's base queue for transparent drawing. Offsets written later subtract it so
		// that offset plus base gives the absolute queue wanted, e.g. 3050 plus 30 per row.
		baseRanderQueue = Library_SpriteStudio.DrawManager.ValueKindDrawQueue[(int)Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT];

		// Computes the render queue before the first animation plays.
		UpdatePosition();
		// Must be set before PlayAnimation, which builds animation names from it.
		baseAnimName = name;
		// Idle passes a play count of 0, unlike the one-shot animations.
		PlayAnimation(eAnim.Idle, null, false);

		// Either component may be missing; SetTouchCallback and SetActiveTouchEvent then log an
		// error and do nothing.
		buttonMessage  = this.gameObject.GetComponent<UIButtonMessage>();
		buttonCollider = this.gameObject.GetComponent<BoxCollider>();

		// Set here even if the Idle animation was not found, since PlayAnimation changes
		// currentAnim only on success.
		currentAnim = eAnim.Idle;
	}

	/// <summary>
	/// ポジションの再計算
	/// </summary>
	public void UpdatePosition()
	{
		// Uses the current position both as the row source and as the start of any later
		// tween-out.
		UpdatePosition(this.transform.localPosition, this.transform.localPosition);
	}

	/// <summary>
	/// ポジションの再計算
	/// </summary>
	/// <param name='pos'>位置情報</param>
	public void UpdatePosition(Vector3 pos, Vector3 tweenOutPosition, int addTreasureContentsRanderQueue = 0, int addSSRanderQueue = 0)
	{
		// Recorded for PlayTweenOutAnimation before the queue is computed.
		defaultTweenOutPosition = tweenOutPosition;
		float max_hight;
		Vector2 tileSize = MapView.GetTileSize();
		// Mathf.Floor(2.5f) is 2, so the reference height is two tile heights.
		max_hight = tileSize.y * Mathf.Floor(2.50f);

		float tile_hight;
		// Distance from the reference height down to the item; it grows as the item moves lower.
		tile_hight = max_hight - pos.y;

		int row;
        // Tile height 100 and y 50 give (200-50)/100 = 1.5, so row 1. At y -150, 350/100 gives row
        // 3. Above y 200 the row turns negative.
        row = (int)Mathf.Floor((float)tile_hight / MapView.GetTileSize().y);
		// Once the mesh list exists, the queue goes through RenderQueueSet; before that the base
		// kind and offset are stored on the view. Rows are 30 queue steps apart, so lower rows
		// draw over higher ones.
		if(ssView.ArrayListMeshDraw != null)
		{
			ssView.RenderQueueSet(Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT, BASE_ITEM_RENDER_QUEUE - baseRanderQueue + (30 * row) + (addOffsetDrawQueue + addSSRanderQueue));
		}
		else
		{
			ssView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;
			ssView.OffsetDrawQueue = BASE_ITEM_RENDER_QUEUE - baseRanderQueue + (30 * row) + (addOffsetDrawQueue + addSSRanderQueue);
		}
		
		// Keeps the treasure contents panel one step above the SpriteStudio queue just set.
		UpdateTreasureContentsRenderQueue(addTreasureContentsRanderQueue);
	}

	/// <summary>
	/// タッチ時のアニメーションを開始
	/// </summary>
	public void PlayTouchAction()
	{
		// Returns when there is nothing visible to react: SpriteStudio object hidden and no
		// treasure contents. After ShowTreasureContentsAndHideSSObject the contents exist, so taps
		// still play.
		if(!ssPartsRoot.gameObject.activeSelf && treasureContentsObject == null)
		{
			return;
		}

		// Resets the tween's position so an interrupted earlier play does not shift the start
		// point.
		this.tweenEvent.transform.localPosition = defaultTweenPosition;
		this.tweenEvent.Play();
	}
	
	/// <summary>
	/// 位置情報を取得
	/// </summary>
	/// <returns>位置情報</returns>
	public Vector2 GetPosition()
	{
		// Drops z and returns the local x and y.
		Vector3 wk = this.gameObject.transform.localPosition;
		return new Vector2(wk.x, this.gameObject.transform.localPosition.y);
	}

	/// <summary>
	/// 位置を連携
	/// </summary>
	/// <param name='p'>位置情報</param>
	public void SetPosition(Vector2 p)
	{
		// Keeps z from the world position, then recomputes the render queue for the new row.
		this.gameObject.transform.localPosition = new Vector3(p.x, p.y, this.gameObject.transform.position.z);
		UpdatePosition();
	}

	/// <summary>
	/// 表示状態を取得
	/// </summary>
	/// <returns>アクティブ</returns>
	public bool GetActive()
	{
		// Reports only the SpriteStudio object, which stays false after
		// ShowTreasureContentsAndHideSSObject even when the contents are shown.
		return ssPartsRoot.gameObject.activeSelf;
	}

	/// <summary>
	/// 表示状態を設定
	/// </summary>
	public void SetActive(bool isActive)
	{
		// isHideSSObject, set only by ShowTreasureContentsAndHideSSObject, decides which object is
		// toggled.
		if (this.isHideSSObject == false)
		{
			this.ssPartsRoot.gameObject.SetActive(isActive);
		}
		else
		{
			this.treasureContentsParent.SetActive(isActive);
		}

		// An effect from AddEffectObject follows the item's visibility.
		if (this.effectObject != null)
		{
			this.effectObject.SetActive(isActive);
		}
	}

	/// <summary>
	/// 表示しているフロアの場所を取得
	/// </summary>
	public Vector2 GetFloorIndex()
	{
		return this.floorIndex;
	}

	/// <summary>
	/// 表示しているフロアの場所を設定
	/// </summary>
	/// <param name="row">行目</param>
	/// <param name="col">列目</param>
	public void SetFloorIndex(int row, int col)
	{
		// Column goes into x and row into y.
		this.floorIndex = new Vector2(col, row);
	}

	/// <summary>
	/// アニメーション再生
	/// </summary>
	/// <param name='e'>アニメーションタイプ</param>
	/// <param name='callback'>再生終了時に呼ばれるコールバック</param>
	/// <param name='isPlayEndHide'>アニメーションの終わりで表示を隠すかどうか</param>
	public void PlayAnimation(eAnim anim, System.Action callback, bool playEndHide, bool forceAnim = true, float rateTime = 1.0f)
	{
		// initialized notInitAnimation Call
		if(forceAnim == false && ssPartsRoot.gameObject.activeSelf == false)
		{
			// With forceAnim false and the object hidden, nothing plays, but the caller's callback
			// still runs at once, so callers that chain on it continue.
			if(callback != null)
			{
				callback();
			}

			return;
		}

		// Replaces any callback still pending, so only the most recent caller is notified when an
		// animation ends.
		playEndCallback = callback;
		this.isPlayEndHide = playEndHide;

		// Every animation plays with a count of 1 except Idle and Blink, which pass 0.
		int loopCount = 1;
		if(anim == eAnim.Idle || anim == eAnim.Blink)
		{
			loopCount = 0;
		}

		// Out uses the fixed absolute queue 3195 regardless of row or addOffsetDrawQueue, so the
		// collected item draws above the others; every other animation recomputes the row-based
		// queue.
		if(anim == eAnim.Out)
		{
			if(ssView.ArrayListMeshDraw != null)
			{
				ssView.RenderQueueSet(Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT, GET_ITEM_RENDER_QUEUE - baseRanderQueue);
			}
			else
			{
				ssView.OffsetDrawQueue = GET_ITEM_RENDER_QUEUE - baseRanderQueue;
			}

			// Moves the contents panel to one step above the raised queue.
			UpdateTreasureContentsRenderQueue();
		}
		else
		{
			UpdatePosition();
		}

		// Makes a hidden item visible again before playing.
		SetActive(true);

		// Idle plays the bare base name; any other value adds an underscore and the enum name.
		string animName = baseAnimName;
		if(anim != eAnim.Idle)
		{
			animName += "_" + anim; 
		}

		// A negative index means the sheet has no animation of that name.
		int animationNo = ssPartsRoot.AnimationGetIndexNo(animName);
		if(animationNo >= 0)
		{
			// currentAnim changes only when the animation exists; StopLoopOpenCloseAnimation
			// depends on this value.
			this.currentAnim = anim;
			// Set on every play, so the end handler always reads the latest callback and hide
			// flag.
			this.ssPartsRoot.FunctionPlayEnd = this.CallbackPlayEnd;
			// rateTime sets playback speed and direction; HideTreasureContents passes -1 to run
			// Opening in reverse.
			this.ssPartsRoot.AnimationPlay(animationNo, loopCount, -1, rateTime, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE);
		}
		else
		{
			// アニメーションが見つからなかったらアニメーション終了時に呼ばれるようにする
			if(this.isPlayEndHide == true)
			{
				// With no animation, hiding falls back to the rise-and-shrink tween, which ends by
				// calling the stored callback. If playEndHide is false, nothing on this path calls
				// the callback.
				PlayTweenOutAnimation();
			}
		}
	}

	/// <summary>
	/// アニメーション再生終了時のコールバック
	/// </summary>
	private bool CallbackPlayEnd(GameObject ObjectControl)
	{
		// The callback runs before hiding and may start another PlayAnimation, which replaces
		// playEndCallback; the open/close loop relies on this.
		if(playEndCallback != null)
		{
			playEndCallback();
		}

		if(isPlayEndHide == true)
		{
			// Hides the item and shrinks it to 0.01 scale once its animation has ended.
			SetActive(false);
			this.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		}

		return true;
	}

	/// <summary>
	/// 現在再生されているアニメーション取得
	/// </summary>
	public eAnim GetCurrentAnim ()
	{
		return currentAnim;
	}
	
	/// <summary>
	/// 移動開始
	/// </summary>
	public void MoveTo(Vector2 p, System.Action callback, iTween.EaseType type = iTween.EaseType.linear, float time = 0.0f, bool isLocal = true)
	{
		// 移動後のコールバック
		onMoveCallback = callback;

		// A zero time is handled by hand, because iTween would not call onComplete for it.
		if(time == 0.0f)
		{
			// timeを0にした場合iTweenで"onComplete"がコールされないので手動でコールする
			if (isLocal)
			{
				this.transform.localPosition = p;
			}
			else
			{
				this.transform.position = p;
			}
			// Calls the completion handler itself so the callback and render queue update still
			// happen.
			OnCompleteMoveTo();
			return;
		}

		// iTween reaches OnCompleteMoveTo by name.
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"x", p.x, "y", p.y, "time", time, "islocal", isLocal,
			"oncomplete", "OnCompleteMoveTo", "easetype", type
		));
	}

	/// <summary>
	/// MoveTo完了
	/// </summary>
	private void OnCompleteMoveTo()
	{
		// The callback runs before the render queue is recalculated for the new position.
		if(onMoveCallback != null)
		{
			onMoveCallback();
		}

		// Moving can change the row, so the queue is refreshed.
		UpdatePosition();
	}

	/// <summary>
	/// 消した時の上に上がって消えるアニメーションを再生する
	/// </summary>
	private void PlayTweenOutAnimation()
	{
		// Rises from the position recorded by the last UpdatePosition. With y 40 and
		// tweenOutPositionY 10 it moves to 50 over tweenOutMoveTime.
		Vector3 pos = defaultTweenOutPosition;
		pos.y += tweenOutPositionY;

		iTween.MoveTo(this.gameObject, iTween.Hash(
			"x", pos.x, "y", pos.y, "time", tweenOutMoveTime, "islocal", true,
			"oncomplete", "OnCompleteTweenOutPosition", "easetype", iTween.EaseType.easeOutQuart
		));
	}

	/// <summary>
	/// PlayTweenOutAnimationのyボタン移動の完了時に呼ばれる
	/// </summary>
	private void OnCompleteTweenOutPosition()
	{
		// Second stage: after rising, x and y shrink to 0.01 and the tween then calls
		// OnCompleteTweenOutScale.
		iTween.ScaleTo(this.gameObject, iTween.Hash(
			"x", 0.01f, "y", 0.01f, "time", tweenOutScaleTime, "islocal", true,
			"oncomplete", "OnCompleteTweenOutScale", "easetype", iTween.EaseType.easeInBack
		));
	}

	/// <summary>
	/// PlayTweenOutAnimationのtween処理の完了時に呼ばれる
	/// </summary>
	private void OnCompleteTweenOutScale()
	{
		// 完了時にコールバックが実装されていたら処理を継続する
		if(playEndCallback != null)
		{
			// Last stage of the tween-out chain; it calls the callback stored by PlayAnimation
			// when no animation was found.
			playEndCallback();
		}

		// Hides the item only when the PlayAnimation call asked for it.
		if(isPlayEndHide == true)
		{
			SetActive(false);
		}
	}

	/// <summary>
	/// フロアアイテム出現時のドロップアニメーションを再生する
	/// </summary>
	/// <param name="callback"> ドロップアニメーション完了後のコールバック </param>
	/// <param name="addPosition"> ドロップアニメーション指定つのオフセット値 </param>
	/// <param name="isShowParticle"> パーティクルを表示するか（主に、サ高効果を使う際はfalseを指定すると良い） </param>
    public void PlayDropAnimation(Action callback, Vector2 addPosition = new Vector2(), bool isShowParticle = true)
	{
		// Captured by the appear callback below, which destroys it when the drop completes.
		GameObject showTrapEffect = null;
		// The completion callback waits this long after landing: 0.5 s, or 1.0 s when the smoke
		// particle is shown.
		this.delayCompleteDropAnimationTime = 0.5f;

		// サブ判定効果中はエフェクト / ドロップアニメーションは表示されない
		if (isShowParticle == true)
		{
			this.delayCompleteDropAnimationTime = 1.0f;
            GameObject resource = FileUtility.LoadResource("Particles/SmokeParticle00_NoLoop") as GameObject;
			showTrapEffect = NGUITools.AddChild(base.gameObject, resource);
			showTrapEffect.transform.localPosition = Vector3.zero;

			// Each renderer gets its own material copy, so changing renderQueue does not touch the
			// shared material.
			ParticleSystem[]  particles = showTrapEffect.GetComponentsInChildren<ParticleSystem>();
			if(particles != null)
			{							// パーティクルに個別のマテリアルを設定する
				foreach (ParticleSystem particle in particles) 
				{
					Material material = new Material(particle.GetComponent<Renderer>().material);

					if (ssView.ArrayListMeshDraw != null)
					{
						// Absolute queue equals the current offset plus 3050, computed before
						// addOffsetDrawQueue is raised below.
						material.renderQueue = ssView.ArrayListMeshDraw.OffsetDrawQueue + BASE_ITEM_RENDER_QUEUE;
					}
					else
					{
						material.renderQueue = ssView.OffsetDrawQueue + BASE_ITEM_RENDER_QUEUE;
					}

					particle.GetComponent<Renderer>().material = material;

					particle.Play();
				}
			}
		}

		// Before a new drop replaces a pending appear callback, the pending one is run so its
		// caller is notified and its smoke destroyed.
		if (this.onCompleteAppearCallback != null)
		{
			this.onCompleteAppearCallback();
		}

		// Stored for DelayOnCompletePlayDropAnimation, or OnDestroy if destroyed first; it calls
		// the caller first and then removes the smoke.
		this.onCompleteAppearCallback = () =>
		{
			if (callback != null)
			{
				callback();
			}

			// 処理終了でエフェクトを消す
			if (showTrapEffect != null)
			{
				GameObject.Destroy(showTrapEffect);
				showTrapEffect = null;
			}
		};

		// 一時的にレンダーキューを上げる
		addOffsetDrawQueue = 10;
		// Applies the +10 queue raise for the drop.
		this.UpdatePosition();

		// アニメーションを指定し開始処理
		this.nextDropPosition = this.transform.localPosition;
		this.nextDropPosition.x += addPosition.x;
		this.nextDropPosition.y += addPosition.y;
		float addParticleOffsetY = 10f;
		this.startDropPosition = this.transform.localPosition;
		// The item starts 10 units above its current y and falls to the landing y.
		this.startDropPosition.y += addParticleOffsetY;
		
		// Snaps to the start point before the tween begins.
		this.transform.localPosition = this.startDropPosition;
		
		// アニメーション開始
		this.currentDropAnimationTime = 0.0f;
		// Used by both the iTween time and the x interpolation in OnUpdatePlayDropAnimation.
		this.dropAnimationTime = 0.5f;

		// Only y is tweened, with a bounce; x is moved linearly in the update handler.
		iTween.MoveTo(
			this.gameObject, 
			iTween.Hash(
				"y", this.nextDropPosition.y, "time", this.dropAnimationTime, 
				"islocal", true, "onupdate", "OnUpdatePlayDropAnimation",
				"oncomplete", "OnCompletePlayDropAnimation",
				"easetype", iTween.EaseType.easeOutBounce
			)
		);
	}

	/// <summary>
	/// フロア表示アイテム落下アニメーションの更新
	/// </summary>
	private void OnUpdatePlayDropAnimation()
	{
		// Elapsed time is clamped to the drop length. With 0.1 s elapsed of 0.5 s, x is 20% of the
		// way from start to end.
		this.currentDropAnimationTime = Mathf.Min(this.currentDropAnimationTime + Time.deltaTime, this.dropAnimationTime);

		Vector3 currentPos = this.transform.localPosition;
		currentPos.x = Mathf.Lerp(this.startDropPosition.x, this.nextDropPosition.x, this.currentDropAnimationTime / this.dropAnimationTime);
		this.transform.localPosition = currentPos;
	}
	
	/// <summary>
	/// フロア表示アイテム落下アニメーションの終了
	/// </summary>
	private void OnCompletePlayDropAnimation()
	{
		// Snaps to the exact landing point to clear any leftover from frame-based x interpolation.
		this.transform.localPosition = this.nextDropPosition;
		// The callback is deferred by delayCompleteDropAnimationTime.
		StartCoroutine(DelayOnCompletePlayDropAnimation());
	}
	
	/// <summary>
	/// 少し間を置いてコールバックを投げる
	/// </summary>
	/// <returns></returns>
	private IEnumerator DelayOnCompletePlayDropAnimation()
	{
		// Waits 0.5 s, or 1.0 s when the smoke particle was shown.
		yield return new WaitForSeconds(this.delayCompleteDropAnimationTime);

		// Runs the caller's callback and destroys the smoke.
		if (this.onCompleteAppearCallback != null)
		{
			this.onCompleteAppearCallback();
		}
		// Cleared so OnDestroy does not run it a second time.
		this.onCompleteAppearCallback = null;
	}

	/// <summary>
	/// タッチ時のコールバック設定
	/// </summary>
	/// <param name='target'>タッチ時のメッセージを受け取るgameObject</param>
	/// <param name='functionName'>タッチ時に呼ばれる関数名</param>
	public void SetTouchCallback(GameObject target, string functionName)
	{
		// UIButtonMessage comes from InitSSObject; without it this logs an error and changes
		// nothing.
		if(buttonMessage == null)
		{
			Debug.LogError("MapItemView SetTouchCallback buttonMessage is null");
			return;
		}

		// The message is sent to target using this function name.
		buttonMessage.target       = target;
		buttonMessage.functionName = functionName;
	}

	/// <summary>
	/// タッチコールバックを有効化
	/// </summary>
	public void SetActiveTouchEvent(bool isActive)
	{
		// The collider also comes from InitSSObject; without it this logs an error and returns.
		if(buttonCollider == null)
		{
			Debug.LogError("MapItemView SetActiveTouchEvent buttonCollider is null");
			return;
		}

		// Turning the collider off turns touch input off while the message settings stay.
		buttonCollider.enabled = isActive;
	}

	/// <summary>
	/// アイテム名を取得
	/// </summary>
	/// <returns>アイテム名</returns>
	public string GetTouchItemName()
	{
		return touchItemName;
	}

	/// <summary>
	/// アイテム名を設定
	/// </summary>
	/// <param name='name'>アイテム名</param>
	public void SetTouchItemName(string name)
	{
		// Touch texts and the SE name are only stored and returned here.
		touchItemName = name;
	}

	/// <summary>
	/// アイテム説明を取得
	/// </summary>
	/// <returns>アイテム説明</returns>
	public string GetTouchItemDescription()
	{
		return touchItemDescription;
	}

	/// <summary>
	/// アイテム説明を設定
	/// </summary>
	/// <param name='text'>アイテム説明</param>
	public void SetTouchItemDescription(string text)
	{
		touchItemDescription = text;
	}

	/// <summary>
	/// アイテムタッチSEを取得
	/// </summary>
	public string GetTouchItemSEName()
	{
		return touchItemSEName;
	}

	/// <summary>
	/// アイテムタッチSE名を設定
	/// </summary>
	/// <param name='text'>SE名</param>
	public void SetTouchItemSEName(string text)
	{
		touchItemSEName = text;
	}

	/// <summary>
	/// 宝箱中身の名前
	/// </summary>
	/// <returns>宝箱中身の名前</returns>
	public string GetTouchTreasureContentsName()
	{
		return touchTreasureContentsName;
	}

	/// <summary>
	/// 宝箱中身の名前を設定
	/// </summary>
	/// <param name='text'>宝箱中身の名前</param>
	public void SetTouchTreasureContentsName(string text)
	{
		touchTreasureContentsName = text;
	}

	/// <summary>
	/// 宝箱中身の説明文を取得
	/// </summary>
	/// <returns>宝箱中身の説明文</returns>
	public string GetTouchTreasureContentsDescription()
	{
		return touchTreasureContentsDescription;
	}

	/// <summary>
	/// 宝箱中身の説明文を設定
	/// </summary>
	/// <param name='text'>宝箱中身の説明文</param>
	public void SetTouchTreasureContentsDescription(string text)
	{
		touchTreasureContentsDescription = text;
	}

	/// <summary>
	/// エフェクトを追加
	/// </summary>
	/// <param name="effectPath">エフェクトのパス</param>
	public void AddEffectObject(string effectPath)
	{
		// Loads the effect by resource path and parents it under baseItemOffset.
		var resource = FileUtility.LoadResource(effectPath) as GameObject;
		// Replaces the stored reference, which SetActive and RemoveEffectObject use.
		effectObject = NGUITools.AddChild(baseItemOffset, resource);
	
		ParticleSystem[]  particles = effectObject.GetComponentsInChildren<ParticleSystem>();
		if(particles != null)
		{							// パーティクルに個別のマテリアルを設定する
			foreach (ParticleSystem particle in particles) 
			{
				// A material copy per renderer keeps the queue change from reaching the shared
				// material.
				Material material     = new Material(particle.GetComponent<Renderer>().material);
				// 3200, above the collect queue 3195 used by Out.
				material.renderQueue  = GET_ITEM_RENDER_QUEUE + 5; // 開いたけど演出のキューを超えるようにする
				particle.GetComponent<Renderer>().material = material;

				// Matches particle size to the item's scale; an x scale of 0.5 halves startSize.
				particle.startSize *= transform.localScale.x; // ローカルスケールの大きさに合わせる
			}
		}
	}

	/// <summary>
	/// エフェクト消滅
	/// </summary>
	public void RemoveEffectObject(string effectPath)
	{
		// Destroys the current effect and clears the reference so SetActive stops toggling it.
		GameObject.Destroy(effectObject);
		effectObject = null;
	}

	/// <summary>
	/// 宝箱中身をオブジェクトに追加
	/// </summary>
	/// <param name="iconName">中身スプライト名</param>
	/// <param name="type">中身の種類</param>
	public void AddTreasureContents(string iconName, TileTreasureInfo.eContentsType type, bool enableUpdateRenderQueue = true)
	{
		// Only one contents object is allowed; a second call logs an error and keeps the first.
		if (treasureContentsObject != null)
		{
			Debug.LogError("MapItemView AddTreasureContents treasureContentsObject are already exist.");
			return;
		}
		
		// Equipment contents are a prefab whose first child UISprite shows iconName.
		if (type == TileTreasureInfo.eContentsType.Equipment)
		{
            GameObject resource = FileUtility.LoadResource(TREASURE_EQUIPMENTS_PREF_NAME) as GameObject;
			treasureContentsObject = NGUITools.AddChild(treasureContentsParent, resource);
			
			UISprite treasureContentsSprite = treasureContentsObject.GetComponentInChildren<UISprite>();
			if (treasureContentsSprite != null)
			{
				treasureContentsSprite.spriteName = iconName;
			}
		}
		else if (type == TileTreasureInfo.eContentsType.Item)
		{
            // Item contents are a SpriteStudio object under their own key; OnDestroy decrements
            // that key only when the contents have a parts root, which is this case.
            var resource = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(SS_PREF_NAME, "MapItemView_treasureContentsObject");
			treasureContentsObject = NGUITools.AddChild(treasureContentsParent, resource);
			
			Script_SpriteStudio_PartsRoot treasureContentsSSPartsRoot = treasureContentsObject.GetComponent<Script_SpriteStudio_PartsRoot>();
			if (treasureContentsSSPartsRoot != null)
			{
				// iconName is used as the animation name in the shared sheet, played with a count
				// of 1 at rate 0.
				int animationNo = treasureContentsSSPartsRoot.AnimationGetIndexNo(iconName);
				treasureContentsSSPartsRoot.AnimationPlay(animationNo, 1, -1, 0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE);
				
				// 手動でスプライトを断面の下にするためにデプスを下げる
				Vector3 treasureContentsLocalPosition = treasureContentsSSPartsRoot.transform.localPosition;
				// z -1 sets the contents' depth relative to the chest.
				treasureContentsLocalPosition.z = -1.0f;
				treasureContentsSSPartsRoot.transform.localPosition = treasureContentsLocalPosition;
			}
		}
		
		// Set before the update below, which does nothing while the flag is false. Other content
		// types leave treasureContentsObject null.
		isEnableTreasureContentsRenderQueue = enableUpdateRenderQueue;
		// Aligns the contents panel with the chest's current queue.
		UpdateTreasureContentsRenderQueue();
		
		// 追加した宝箱中身を非表示にしておく
		treasureContentsParent.SetActive(false);
	}

	/// <summary>
	/// 宝箱中身のレンダーキューを更新
	/// </summary>
	private void UpdateTreasureContentsRenderQueue(int addRanderQueue = 0)
	{
		// 宝箱中身の背面パネルのレンダーキューを更新
		if (treasureContentsObject == null || !isEnableTreasureContentsRenderQueue)
		{
			// Does nothing without contents or when AddTreasureContents disabled queue updates.
			return;
		}
		
		UIPanel treasureContentsPanel = treasureContentsObject.GetComponentInChildren<UIPanel>();
		if (treasureContentsPanel != null)
		{
			// Reads the offset from wherever UpdatePosition stored it, the mesh list or the view.
			int offsetDrawQueue = ssView.ArrayListMeshDraw == null ? ssView.OffsetDrawQueue : ssView.ArrayListMeshDraw.OffsetDrawQueue;
			// Offset plus base gives the chest's absolute queue; the panel goes one step above,
			// plus the caller's extra. For row 1 the chest is at 3080 and the panel at 3081 plus
			// the extra.
			treasureContentsPanel.startingRenderQueue = offsetDrawQueue + baseRanderQueue + addRanderQueue + 1;
		}
	}

	/// <summary>
	/// 宝箱中身が存在するか
	/// </summary>
	public bool IsExistTreasureContentsObject()
	{
		// True once AddTreasureContents created an Equipment or Item object.
		return treasureContentsObject != null;
	}

	/// <summary>
	/// 宝箱中身を表示する
	/// </summary>
	public void ShowTreasureContents()
	{
		// Contents are hidden when added, so showing activates them first.
		if (!treasureContentsParent.activeSelf)
		{
			treasureContentsParent.SetActive(true);
		}

		// Plays Opening forward together with the contents appearing.
		PlayAnimation(eAnim.Opening, null, false, true, 1.0f);

		// スケールアニメーション付きで表示する
		float time = 0.25f;
		// Starts from 0.01 scale and bounces up to full size over 0.25 s.
		this.treasureContentsParent.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
		iTween.ScaleTo(this.treasureContentsParent, iTween.Hash("x", 1.0f, "y", 1.0f, "time", time, "easetype", iTween.EaseType.easeOutBounce));
	}
	
	/// <summary>
	/// 宝箱中身を非表示にする
	/// </summary>
	public void HideTreasureContents()
	{
		// Already hidden contents are left alone.
		if (!treasureContentsParent.activeSelf)
		{
			return;
		}

		// スケールアニメーション付きで非表示にする
		float time = 0.25f;
		// Resets scale and records the start position that the update handler works from.
		this.treasureContentsParent.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		this.startHideTreasureContentsPosition = this.treasureContentsParent.transform.localPosition;

		// Drives OnUpdateTreasureContents with 0 to 1 over 0.25 s.
		iTween.ValueTo(this.gameObject,
			iTween.Hash(
				"from", 0.0f,
				"to", 1.0f,
				"time", time,
				"onupdate", "OnUpdateTreasureContents",
				"easetype", iTween.EaseType.easeInCubic
			)
		);

		// 0.2 s into the shrink, Opening plays in reverse.
		float delay = 0.2f;
		var action = QUABERENActionDelay.Action(delay);
		
		action.Play(() =>
		{
			// A rate of -1 reverses Opening.
			PlayAnimation(eAnim.Opening, null, false, true, -1.0f);
			// Waits 0.25 - 0.2 + 0.1 = 0.15 s more, so deactivation comes 0.35 s after the start,
			// after the 0.25 s shrink has ended.
			StartCoroutine(DelayHideTreasureContents(time - delay + 0.1f));
		});
	}
	
	/// <summary>
	/// 宝箱非表示アニメーションの更新
	/// </summary>
	private void OnUpdateTreasureContents(float val)
	{
		// Scale goes from 1 to 0.01; at val 0.5 it is 0.505.
		float scale = Mathf.Lerp(1.0f, 0.01f, val);
		this.treasureContentsParent.transform.localScale = new Vector3(scale, scale, 1.0f);
		
		Vector3 pos = this.startHideTreasureContentsPosition;
		// Sinks up to 10 units below the recorded start; at val 0.5 it is 5 below.
		pos.y = Mathf.Lerp(pos.y, pos.y - 10.0f, val);
		
		this.treasureContentsParent.transform.localPosition = pos;
	}
	
	/// <summary>
	/// 少し間を置いて宝箱中身を非表示にする
	/// </summary>
	/// <param name="delay">間を置く時間</param>
	private IEnumerator DelayHideTreasureContents(float delay)
	{
		// Deactivates the parent only after the delay has passed.
		yield return new WaitForSeconds(delay);
		// After this, IsShowTreasureContents reports false.
		treasureContentsParent.SetActive(false);
	}

	/// <summary>
	/// 宝箱中身を表示しているかどうか
	/// </summary>
	public bool IsShowTreasureContents()
	{
		// Reads the parent's own active flag, set by the show and hide methods.
		return treasureContentsParent.activeSelf;
	}

	/// <summary>
	/// 宝箱中身を表示し、SSオブジェクトを非表示にする
	/// </summary>
	public void ShowTreasureContentsAndHideSSObject()
	{
		// Centers the contents on the item before showing them.
		treasureContentsParent.transform.localPosition = Vector3.zero;
		treasureContentsParent.SetActive(true);
		ssPartsRoot.gameObject.SetActive(false);
		// From here on SetActive toggles the contents, not the SpriteStudio object.
		isHideSSObject = true;
	}

	/// <summary>
	/// 開閉ループアニメーションを開始する
	/// </summary>
	public void PlayLoopOpenCloseAnimation()
	{
		// Set before the first play; ExecutePlayLoopOpenCloseAnimation checks it each round.
		isPlayLoopOpenCloseAnimation = true;
		int count = 0;
		// Round 0 plays Close.
		ExecutePlayLoopOpenCloseAnimation(count);
	}
	
	/// <summary>
	/// ループアニメーションの実行処理
	/// アニメーションが終わったら、次のアニメーションを再生する
	/// </summary>
	private void ExecutePlayLoopOpenCloseAnimation(int count)
	{
		if (isPlayLoopOpenCloseAnimation)
		{
			// Even rounds play Close and odd rounds Open: Close, Open, Close and so on.
			eAnim anim = (count % 2 != 0) ? eAnim.Open : eAnim.Close;
			// The next round starts only from this end callback. If the animation is missing, no
			// callback comes and the loop stops.
			PlayAnimation(anim, () =>
			{
				// Kept so StopLoopOpenCloseAnimation can cancel the wait between rounds.
				loopOpenCloseAnimCoroutine = ExecuteNextPlayLoopOpenCloseAnimation(count);
				StartCoroutine(loopOpenCloseAnimCoroutine);
			}, false, true, 1.0f);
		}
	}
	
	/// <summary>
	/// ループアニメーションの実行処理
	/// </summary>
	private IEnumerator ExecuteNextPlayLoopOpenCloseAnimation(int count)
	{
		// The pause between one animation ending and the next starting.
		yield return new WaitForSeconds(loopOpenCloseAnimInterval);
		// If the loop was stopped during the wait, the flag check ends it here.
		ExecutePlayLoopOpenCloseAnimation(count + 1);
	}
	
	/// <summary>
	/// ループ開閉アニメーションを停止する
	/// </summary>
	public void StopLoopOpenCloseAnimation()
	{
		// Cancels a pending wait between rounds, if any.
		if (loopOpenCloseAnimCoroutine != null)
		{
			StopCoroutine(loopOpenCloseAnimCoroutine);
		}
		
		// Stops a round whose end callback is still to come from going on to the next.
		isPlayLoopOpenCloseAnimation = false;
		
		// Returns the chest to Close unless it is already Idle or Close.
		if (currentAnim != eAnim.Idle && currentAnim != eAnim.Close)
		{
			PlayAnimation(eAnim.Close, null, false, true, 1.0f);
		}
	}

	/// <summary>
	/// 隠し罠表示エフェクトを表示する
	/// </summary>
	public void PlayHideTrapEffect()
	{
        // Loaded under its own key, which DelayRemoveHideTrapEffect decrements after destroying
        // it.
        var resource = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject("SpriteStudioFiles/Prefab/Effect_22", "MapItemView_" + "Effect_22");
		GameObject effect = NGUITools.AddChild(base.gameObject, resource);
		
		Script_SpriteStudio_PartsRoot effectSSPartsRoot = effect.GetComponent<Script_SpriteStudio_PartsRoot>();
		
		// 手動でスプライトを断面の上にするためにデプスを上げる
		Vector3 effectLocalPosition = effectSSPartsRoot.transform.localPosition;
		// z -1 sets the effect's depth relative to the item.
		effectLocalPosition.z = -1.0f;
		effectSSPartsRoot.transform.localPosition = effectLocalPosition;
		
		// Plays the effect's Start animation once.
		int animationNo = effectSSPartsRoot.AnimationGetIndexNo("Start");
		effectSSPartsRoot.AnimationPlay(animationNo, 1, -1, 0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE);
		
		// Each call creates its own effect and its own removal coroutine.
		StartCoroutine(DelayRemoveHideTrapEffect(effect));
	}
	
	/// <summary>
	/// 隠し罠表示エフェクトを削除する
	/// </summary>
	private IEnumerator DelayRemoveHideTrapEffect(GameObject ssObject)
	{
		// The effect is removed 0.5 s after it starts, whether or not its animation has finished.
		float delay = 0.5f;
		yield return new WaitForSeconds(delay);
		GameObject.Destroy(ssObject);
		
        // Same key as the load above, so each effect's count is decremented after it is destroyed.
        DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter("SpriteStudioFiles/Prefab/Effect_22", "MapItemView_" + "Effect_22");
	}

	/// <summary>
	/// 構造回収アニメーション
	/// </summary>
	public void PlayGetStarAnimation(Vector2 p, Action callback)
	{
		// バトル終了と同時に自身が所属する宝箱部屋タイルが暗くならないように表示優先度を上げておく
		// 本来はタイルが持っているZ軸の値を表示順に合わせて低くしているが
		// この回収演出が終わり次第初期化されるためそれ程アイテムの前後関係に影響は出ない
		addOffsetDrawQueue = 500;
		// The +500 queue applies only during the move, because the Out animation then sets the
		// fixed 3195 queue.
		this.UpdatePosition();

		// 回収する部分を計算する
		this.MoveTo(p, () =>
		{
			// UIをSSのためのUpdatePositionをコールする
			UpdatePosition();

			// 取得時の表示に切り替え
			PlayAnimation(eAnim.Out, () =>
			{
				if (callback != null)
				{
					callback();
				}
			}, true);

		}, iTween.EaseType.easeOutCubic, 1.0f, false);
	}

	/// <summary>
	/// パラバラアニメーション
	/// </summary>
	public void Parabola(Vector2 p, float h, Action<string> callback, iTween.EaseType type, float time, bool isSetRenderQueue = false, int renderQueue = -1)
	{
		// Stored for OnUpdateParabola, which recalculates the queue each frame while true.
		isForceSetRenderQueue = isSetRenderQueue;
		// Target kept as Vector2.
		nextMoveToPosition = p;

		// Sets the queue for the starting row before the move starts.
		if (isForceSetRenderQueue) { UpdatePosition(); }
		
		// コールバックのアクションを設定
		this.didFinishActionDelegate = callback;
	
		// tweenのPathを設定
		List<Vector3> path = new List<Vector3>();
		
		// pの座標は移動先の座標であり、Stringは距離を含んだ物であるため暫定
		Vector3 moveDistance = new Vector3(p.x - this.transform.localPosition.x, p.y - this.transform.localPosition.y, 0);
		
		// The apex is h above the higher of the start and target y.
		float yLocation = this.transform.localPosition.y;
		if (p.y > this.transform.localPosition.y)
		{
			yLocation = p.y;
		}
		// Start (0,0), target (100,-20), h 30 gives an apex of (50,30).
		yLocation += h;
		
		// 現在の座標を開始地点で設定、これをしなければ原点の３箇所に勝手にpathは設定されてしまう
		path.Add(this.transform.localPosition);
		// 頂点の座標を設定する、これはTweenを君kる位置の中心地点の座標から計算している、yLocationを高くすると飛距離が伸びる
		path.Add(new Vector3(this.transform.localPosition.x + (moveDistance.x / 2), yLocation, 0));
		// 終点は移動先の座標
		path.Add(p);

		// 位置修正の処理は二つ目のtweenパラメータに処理を加えるため引数を使用しない
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"path", path.ToArray(), "time", time, "islocal", true,
			"movetopath", false, "onupdate", "OnUpdateParabola",
			"oncomplete", "OnCompleteAnimation", "oncompleteparams", "Parabola", "easetype", type

		));
	}

	/// <summary>
	/// パラバラアニメーションのOnUpdate
	/// 位置修正のみ
	/// </summary>
	private void OnUpdateParabola()
	{
		// Keeps draw order matching the row as the item passes through rows.
		if (isForceSetRenderQueue)
		{
			this.UpdatePosition();
		}
	}

	/// <summary>
	/// pathの登録を利用したAnimationの処理のコールバック
	/// </summary>
	private void OnCompleteAnimation(string msg)
	{
		// コールバックを発動させる
		if(this.didFinishActionDelegate != null)
		{
			// msg is the oncompleteparams string, "Parabola" or "Bounce", so one delegate can tell
			// which finished.
			this.didFinishActionDelegate(msg);
		}

		// 次の新しい座標にアイテムを合わせる
		UpdatePosition();
	}

	/// <summary>
	/// バウンドアニメーション
	/// </summary>
	public void Bounce(float h, Action<string> callback, float time)
	{
		// 移動させたい場所を記録しておく
		Vector3 movePosition = this.transform.localPosition;

		// 高さを指定して移動量を決める
		Vector3 nextPosition = this.transform.localPosition;
		// The item jumps up by h at once and then bounces back down to its original y.
		nextPosition.y += h;
		// Parabola and Bounce share didFinishActionDelegate, so starting one replaces the other's
		// pending callback.
		this.transform.localPosition = nextPosition;

		// コールバックのアクションを設定
		this.didFinishActionDelegate = callback;
		
		// Completes through OnCompleteAnimation, which also refreshes the render queue.
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"y", movePosition.y, "time", time, "islocal", true,
			"oncomplete", "OnCompleteAnimation", "oncompleteparams", "Bounce", "easetype", iTween.EaseType.easeOutBounce
		));
	}

	/// <summary>
	/// パーティクルエフェクトを設置する
	/// </summary>
	/// <param name="name">パーティクル名</param>
	public void AddParticle(string name, string layer = "Top")
	{
		// Loads from the Particles/ resource folder.
		string address = PARTICLE_ADDRESS + name;
		var    resource= FileUtility.LoadResource(address) as GameObject;

		// A missing resource logs an error and keeps any existing particle.
		if(resource != null)
		{
			// 一旦付いてるやつ取る
			this.RemoveParticle();

			// Parented to the SpriteStudio object, so it hides with it.
			particleObject = NGUITools.AddChild(ssPartsRoot.gameObject, resource);
		
			// パーティクルに個別のマテリアルを設定する
			ParticleSystem particle = this.particleObject.GetComponentInChildren<ParticleSystem>();
			if(particle != null)
			{							
				Material material = new Material(particle.GetComponent<Renderer>().material);
				// "Top" uses 3191, just under the collect queue; "Bottom" uses 3061. Any other
				// value keeps the copied material's queue.
				if(layer == "Top")
				{
					material.renderQueue  = GET_ITEM_RENDER_QUEUE - 4;

				}
				else if(layer == "Bottom")
				{
					material.renderQueue  = BASE_ITEM_RENDER_QUEUE + 11;
				}

				particle.GetComponent<Renderer>().material = material;

				particle.Play();
			}
		}
		else
		{
			Debug.LogError("AddParticle name is not exist. name:" + name);
		}
	}

	/// <summary>
	/// パーティクルを消す
	/// </summary>
	/// <param name="delay">消すのにかかる時間</param>
	/// <param name="stopDelay">パーティクル出現が止まるのにかかる時間</param>
	public void RemoveParticle(float delay = 0.0f, float stopDelay = 0.0f)
	{
		// Clamps stopDelay to delay: 2 and 1 become 1 and 1.
		if(stopDelay > delay)
		{
			// stopDelay にdelay以上の数値は設定しない
			stopDelay = delay;
		}

		// Zero stops emission at once; otherwise a coroutine stops it later.
		if(stopDelay == 0.0f)
		{
			// ストップ処理
			if(this.particleObject != null)
			{
				ParticleSystem parent_particle = this.particleObject.GetComponentInChildren<ParticleSystem>();
				if(parent_particle != null)
				{
					parent_particle.Stop();
				}
			}
		}
		else
		{
			// The coroutine acts on whatever particleObject is current when it runs, which may be
			// a newer particle.
			this.StartCoroutine(this.DelayStopParticle(stopDelay));
		}

		// Zero destroys at once; otherwise destruction is scheduled.
		if(delay == 0.0f)
		{
			if(this.particleObject != null)
			{
				GameObject.Destroy(particleObject);
				particleObject = null;
			}
		}
		else
		{
			// Like the stop coroutine, it reads particleObject when it runs, not now.
			this.StartCoroutine(this.DelayRemoveParticle(delay));
		}
	}

	/// <summary>
	/// 遅延して止める処理
	/// </summary>
	/// <param name="delay">止めるのにかかる時間</param>
	/// <returns></returns>
	private IEnumerator DelayStopParticle(float delay)
	{
		yield return new WaitForSeconds(delay);

		// this != null uses Unity's check for a destroyed component, in case the item was
		// destroyed during the wait.
		if(this != null && this.particleObject != null)
		{
			ParticleSystem parent_particle = this.particleObject.GetComponentInChildren<ParticleSystem>();
			if(parent_particle != null)
			{
				parent_particle.Stop();
			}
		}
	}

	/// <summary>
	/// 遅延して消す処理
	/// </summary>
	/// <param name="delay">消すのにかかる時間</param>
	/// <returns></returns>
	private IEnumerator DelayRemoveParticle(float delay)
	{
		yield return new WaitForSeconds(delay);

		// Same destroyed-object check before removing the particle.
		if(this != null && this.particleObject != null)
		{
			// パーティクルを消す
			GameObject.Destroy(this.particleObject);
			particleObject = null;
		}
	}

	/// <summary>
	/// 破棄時
	/// </summary>
	private void OnDestroy()
	{
		ssView                           = null;
		ssPartsRoot                      = null;
		playEndCallback                  = null;
		onMoveCallback                   = null;
		buttonMessage                    = null;
		buttonCollider                   = null;
		effectObject                     = null;
		didFinishActionDelegate          = null;
		particleObject                   = null;
		
		// Only Item contents carry a SpriteStudio parts root, so only they decrement the contents
		// key.
		if (treasureContentsObject != null && treasureContentsObject.GetComponent<Script_SpriteStudio_PartsRoot>() != null)
		{
            DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(SS_PREF_NAME, "MapItemView_treasureContentsObject");
		}
		treasureContentsObject  = null;
		loopOpenCloseAnimCoroutine = null;
		
		// A drop still waiting on its delay fires its callback here, so the caller is not left
		// waiting and the smoke is destroyed.
		if (onCompleteAppearCallback != null)
		{
			onCompleteAppearCallback();
		}
		onCompleteAppearCallback = null;
        // Matches the load in InitSSObject under the same key.
        DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(SS_PREF_NAME, "MapItemView_" + SS_PREF_NAME);
	}
}
