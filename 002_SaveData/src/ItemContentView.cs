/*
 * Drives one NGUI item slot. It stores the item's ids, passes taps to a callback, greys or enables
 * the button, shows a remaining-turn label and a broken icon, and plays iTween animations for
 * pre-use, use, break, cancel, pickup, get and discard. InitItemContent must run first, because it
 * records the defaults that CancelUseItem, ResetSpriteDepth, ResetLabelDepth and SetEnabledButton
 * restore. iTween calls the private completion handlers by their method-name strings. The three
 * floor-item animations share one stored callback, so starting a new one replaces any callback
 * still pending.
 */
using UnityEngine;
using System;

public class ItemContentView : MonoBehaviour
{
	/// <summary>
	/// Distances are in local units added to the current Y position. The scale is the absolute
	/// local x/y scale the pre-use tween reaches.
	/// </summary>
	[SerializeField]
	private float preUseItemPositionY = 3.0f;
	[SerializeField]
	private float preUseItemMoveTime = 0.1f;
	[SerializeField]
	private float preUseItemScale = 1.2f;
	[SerializeField]
	private float preUseItemLoopScaleTime = 0.2f;
	[SerializeField]
	private float useItemFadeTime = 0.5f;
	[SerializeField]
	private UIButtonMessage buttonMessage;
	[SerializeField]
	private UISprite iconSprite;
	[SerializeField]
	private UISprite iconShadowSprite;
	[SerializeField]
	private UILabel remainingTurnLabel;

	[SerializeField]
	private float pickUpItemPositionY = 1.5f;
	[SerializeField]
	private float pickUpItemMoveTime = 0.5f;
	[SerializeField]
	private float getItemPositionY = 1.5f;
	[SerializeField]
	private float getItemMoveTime = 0.5f;
	[SerializeField]
	private float getItemScaleTime = 0.3f;

	// アイテム情報
	private InventoryItemInfo		itemInfo;
	// 押した際のコールバック
	private Action<ItemContentView> onTouchCallback;

	/// <summary>
	/// Set only by PlayPreUseItem. If that has not run, CancelUseItem moves the slot to the zero
	/// vector.
	/// </summary>
	private Vector3	 defaultPosition;
	private Vector3  defaultScale;
	private Color	 defaultDisabledColor;
	private string	 defaultSpriteName;
	private Color	 defaultSpriteColor;
	private int defaultIconSpriteDepth;
	private int defaultIconShadowSpriteDepth;
	private int defaultTurnLabelDepth;
	/// <summary>
	/// Stays false when no master data is found for the item. When true, UpdateIconSpriteName never
	/// swaps in the broken sprite.
	/// </summary>
	private bool isInfiniteAvailable = false;

	/// <summary>
	/// 床アイテムアニメーション完了コールバック.
	/// </summary>
	private Action floorItemAnimationCallback;
	public CallbackInfo callbackInfo = null;

	#region ItemAnimation
	private const string USE_EFFECT_PREF_NAME = "SpriteStudioFiles/Prefab/ItemUseEffect00";
	private const string ENABLE_EFFECT_PREF_NAME = "Particles/ItemOKEffect00";
	/// <summary>
	/// Render queue handed to the use-effect animation in PlayUseItem.
	/// </summary>
	public const int ITEM_EFFECT_RENDER_QUEUE = 3311;

	#endregion

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="itemID">ItemID.</param>
	/// <param name="actualItemID">実際のItemID.</param>
	/// <param name="icon">アイコンのSprite名称.</param>
	/// <param name="callback">押した際のコールバック.</param>
	public void InitItemContent(string itemID, string actualItemID, string icon, Action<ItemContentView> callback)
	{
		itemInfo = new InventoryItemInfo();
		itemInfo.itemID = itemID;
		itemInfo.actualItemID = actualItemID;

		// A null result keeps the previous isInfiniteAvailable value, which is false on a fresh
		// component.
		ItemMasterData itemMasterData = ItemMasterManager.GetInstance().GetMasterData (itemID);
		if (itemMasterData != null) {
			isInfiniteAvailable = itemMasterData.isInfiniteAvailable;
		}

		defaultSpriteName = icon;
		iconSprite.spriteName = icon;
		iconSprite.MakePixelPerfect();
		if(iconShadowSprite != null) {
			iconShadowSprite.spriteName = icon;
			iconShadowSprite.MakePixelPerfect();
			iconShadowSprite.gameObject.SetActive(false);
		}

		// UIButtonMessage calls OnTouchContent by name on this object, so renaming that method
		// stops taps from reaching the callback.
		buttonMessage.target = this.gameObject;
		buttonMessage.functionName = "OnTouchContent";
		onTouchCallback = callback;

		// These snapshots are what the cancel and reset methods restore. They must be taken before
		// any tween changes scale, color or depth.
		defaultScale = this.transform.localScale;
		UIButton button = this.gameObject.GetComponent<UIButton>();
		defaultDisabledColor = button.disabledColor;
		defaultSpriteColor = iconSprite.color;
		defaultIconSpriteDepth = iconSprite.depth;
		if(iconShadowSprite != null) {
			defaultIconShadowSpriteDepth = iconShadowSprite.depth;
		}
		defaultTurnLabelDepth = remainingTurnLabel.depth;
	}
	/// <summary>
	/// アイテム情報の取得
	/// </summary>
	/// <returns>アイテム情報.</returns>
	public InventoryItemInfo GetItemInfo()
	{
		return itemInfo;
	}

	public bool IsInfiniteAvailable()
	{
		return isInfiniteAvailable;
	}

	/// <summary>
	/// アイコン表示の設定
	/// </summary>
	/// <param name="isEnabled">アイコン表示状態</param>
	public void SetEnabledIcon(bool isEnabled)
	{
		iconSprite.enabled = isEnabled;
		remainingTurnLabel.enabled = isEnabled;
	}

	public bool IsEnabledButton()
	{
		BoxCollider boxCollider = this.gameObject.GetComponent<BoxCollider>();
		// A slot with no BoxCollider counts as enabled.
		return boxCollider ? boxCollider.enabled : true;
	}

	/// <summary>
	/// ボタンの有効無効状態の設定
	/// </summary>
	/// <param name="isEnabled">ボタンの有効無効</param>
	public void SetEnabledButton(bool isEnabled)
	{
		// ボタンコンポーネントの有効無効などで、自身のボタンが押せるかをセットする
		// ButtonMessageの方を有効無効をしなかったのは、NGUIのボタンを同じGameObject上で使用しているのが原因
		UIButton button = this.gameObject.GetComponent<UIButton>();
		// The collider is switched along with the UIButton, which stops touches from reaching the
		// object at all.
		button.isEnabled = isEnabled;
		BoxCollider boxCollider = this.gameObject.GetComponent<BoxCollider>();
		if(boxCollider != null) {
			boxCollider.enabled = isEnabled;
		}

		// ボタンが有効で残りターンの表示がない場合のみ通常色、それ以外はグレーにする
		if( isEnabled && string.IsNullOrEmpty (remainingTurnLabel.text)) {
			iconSprite.color = defaultSpriteColor;
		} else {
			iconSprite.color = new Color(0.5f, 0.5f, 0.5f);
		}
	}

	/// <summary>
	/// 入手した際の演出アニメーション
	/// </summary>
	public void PlayAddContent()
	{
		// Includes tweens on child objects. Each one plays forward from its current state.
		UITweener[] tweens = this.gameObject.GetComponentsInChildren<UITweener>();
		foreach(var tween in tweens) {
			tween.PlayForward();
		}
	}

	/// <summary>
	/// 使用アイテムスロットリストのコンテンツ押下時のアニメーション再生
	/// </summary>
	public void PlayPreUseItem()
	{
		// Saves the resting position so CancelUseItem can return to it after the lift.
		defaultPosition = this.transform.localPosition;
		float moveY = this.transform.localPosition.y+preUseItemPositionY;
		iTween.MoveTo(this.gameObject,iTween.Hash(
			"y",		moveY,
			"time",		preUseItemMoveTime,
			"islocal",	true,
			"oncomplete","OnCompletePreUseItem",
			"easetype", iTween.EaseType.easeInCubic));
		// Runs in parallel with the move and over the same time. Only x and y change; z keeps its
		// value.
		iTween.ScaleTo( this.gameObject, iTween.Hash(
			"x",		preUseItemScale,
			"y",		preUseItemScale, 
			"time",		preUseItemMoveTime,
			"islocal",	true,
			"easetype", iTween.EaseType.easeInCubic));
	}

	/// <summary>
	/// 使用アイテムスロットリストのコンテンツ押下時のアニメーション再生完了時のコールバック
	/// </summary>
	private void OnCompletePreUseItem()
	{
		// 拡大縮小を繰り返す
		iTween.ScaleTo( this.gameObject, iTween.Hash(
			"x",		1f,
			"y",		1f, 
			"time",		preUseItemLoopScaleTime,
			"islocal",	true,
			"easetype", iTween.EaseType.easeInCubic,
			"looptype", iTween.LoopType.loop));
	}

	/// <summary>
	/// アイテム使用アニメーション
	/// </summary>
	public void PlayUseItem(bool isBroken=true)
	{
		// When isBroken is true, all tweens on this object stop, including the looping pre-use
		// scale, and the icon fades out. Otherwise the slot snaps back to its resting state. The
		// use effect plays in both cases.
		if(isBroken) {
			iTween.Stop( this.gameObject );
			PlayBrokenAnimation();
		} else {
			CancelUseItem();
		}

		// エフェクト再生用GameObjectの生成
		GameObject asset 	= DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(USE_EFFECT_PREF_NAME,"ItemContentView_"+USE_EFFECT_PREF_NAME);
		GameObject effect 	= NGUITools.AddChild( this.gameObject, asset);
		effect.transform.localPosition = Vector3.zero;
		effect.layer 		= this.gameObject.layer;
		EffectView ev 		= effect.AddComponent<EffectView>();
		ev.InitEffectView();

		// The effect object is destroyed only when this animation completes.
		ev.PlayAnimation( "anime_1", true, 1, () => {
			// 再生完了時
			GameObject.Destroy( effect );
			DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(USE_EFFECT_PREF_NAME,"ItemContentView_"+USE_EFFECT_PREF_NAME);
		}, null, null, ITEM_EFFECT_RENDER_QUEUE);
	}

	private void SetAlpha(float a)
	{
		iconSprite.alpha = a;
	}

	/// <summary>
	/// アイテムが壊れるアニメーション再生
	/// </summary>
	public void PlayBrokenAnimation()
	{
		// iTween calls SetAlpha by name every frame with values from 1 down to 0. The button and
		// colliders are left unchanged.
		iTween.ValueTo( this.gameObject, iTween.Hash(
			"from",		1.0f,
			"to",		0.0f,
			"time",		useItemFadeTime,
			"onupdate",	"SetAlpha"));
	}

	/// <summary>
	/// アイテム使用をキャンセルする際のアニメーション再生
	/// </summary>
	public void CancelUseItem()
	{
		// Stopping tweens first prevents a running loop or fade from overwriting the restored
		// alpha, position and scale.
		iTween.Stop( this.gameObject );
		SetAlpha( 1.0f );
		this.transform.localPosition = defaultPosition;
		this.transform.localScale = defaultScale;
		SetDisabledColor( defaultDisabledColor );
	}

	/// <summary>
	/// アイコンのスプライト名称取得
	/// _Broken が付かないスプライト名
	/// </summary>
	/// <returns>スプライト名称.</returns>
	public string GetIconName()
	{
		return defaultSpriteName;
	}

	/// <summary>
	/// 無効状態時のColorを変更。
	/// </summary>
	/// <param name="color">変更する色.</param>
	public void SetDisabledColor(Color color)
	{
		UIButton button = this.gameObject.GetComponent<UIButton>();
		button.disabledColor = color;
	}

	/// <summary>
	/// アイテムコンテンツ上部に表示する残りターン数の更新
	/// </summary>
	public void UpdateRemainingTurn(int turn, bool isOverBroken=false, bool isPlayAnimation=false, float delay=0f)
	{
		// アニメーションを再生する場合はまず最初にアニメーションを再生してから吹き出し更新処理をする
		Action action = () => {
			// With scaleTime 0.5, a label at scale (1,1) grows to (1.2,1.2) over 0.25 s. A second
			// tween, scheduled through QUABERENActionDelay after 0.25 s, shrinks it back to (1,1)
			// over 0.25 s.
			float scaleTime = 0.5f;
			
			// アニメーション再生
			if( isPlayAnimation ) {
				Vector3 currentScale = remainingTurnLabel.transform.localScale;
				iTween.ScaleTo(remainingTurnLabel.gameObject, iTween.Hash(
					"x",		currentScale.x * 1.2f,
					"y",		currentScale.y * 1.2f, 
					"time",		scaleTime/2,
					"easetype", iTween.EaseType.easeInCubic));
				
				QUABERENActionDelay.Action( scaleTime/2 ).Play( () => {
					iTween.ScaleTo(remainingTurnLabel.gameObject, iTween.Hash(
						"x",		currentScale.x,
						"y",		currentScale.y,
						"time",		scaleTime/2,
						"easetype", iTween.EaseType.easeInCubic));
				} );
			}
			
			// A positive turn always greys the icon, whatever the button state, and writes the
			// count into the localized format.
			if( turn > 0 ) {
				iconSprite.color = new Color(0.5f, 0.5f, 0.5f);
				remainingTurnLabel.text = string.Format( LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_RemainingTurnItem_000",true), turn.ToString() );
			} else {
				BoxCollider boxCollider = this.gameObject.GetComponent<BoxCollider>();
				// Restores the normal color only while the collider is enabled, so a disabled slot
				// stays grey.
				if(boxCollider != null && boxCollider.enabled) {
					iconSprite.color = defaultSpriteColor;
				}
				
				// With animation, a label that had text first shows 0 turns. It is then cleared
				// after scaleTime through QUABERENActionDelay. An already empty label stays empty
				// and no effect plays.
				if( isPlayAnimation ) {
					if( !string.IsNullOrEmpty (remainingTurnLabel.text) ) {
						remainingTurnLabel.text = string.Format( LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_RemainingTurnItem_000",true), 0 );
						QUABERENActionDelay.Action( scaleTime ).Play(()=>{
							remainingTurnLabel.text = string.Empty;
						});
					}
				} else {
					// Without animation, the label is cleared at once. The recovery effect plays
					// only if a turn count was showing.
					string turnStr = remainingTurnLabel.text;
					remainingTurnLabel.text = string.Empty;

					// 残りターンの表示があった場合は回復エフェクトを再生する
					if( !string.IsNullOrEmpty(turnStr) ) {
						PlayRecoveryEffect();
					}
				}
			}
			
			// The shadow sprite appears only for an over-broken item. It is toggled only when its
			// state actually changes.
			if( isOverBroken ) {
				if(iconShadowSprite != null && !iconShadowSprite.gameObject.activeSelf) {
					iconShadowSprite.gameObject.SetActive(true);
				}
			} else if(iconShadowSprite != null && iconShadowSprite.gameObject.activeSelf) {
				iconShadowSprite.gameObject.SetActive(false);
			}
		};
		
		// A delay of zero or less runs the update immediately, in the same call.
		if(delay > 0){
			QUABERENActionDelay.Action(delay).Play(()=>{
				action(); // 継続ターン数
			});
		}else{
			action(); // 継続ターン数
		}
	}

	/// <summary>
	/// アイテムを使用して回復した際のエフェクト
	/// </summary>
	public void PlayRecoveryEffect()
	{
		// The particle object is destroyed 0.5 s later via QUABERENActionDelay. Nothing else
		// references it.
		GameObject asset = (FileUtility.LoadResource( ENABLE_EFFECT_PREF_NAME ) as GameObject);
		GameObject effect = NGUITools.AddChild( this.gameObject, asset );
		effect.transform.localPosition = Vector3.zero;
		QUABERENActionDelay.Action( 0.5f ).Play(()=>{
			GameObject.Destroy(effect);
			effect = null;
		});
	}
	/// <summary>
	/// アイコンをスプライト名に応じて差し替え
	/// </summary>
	public void UpdateIconSpriteName(int turn)
	{
		// For example, turn 50 on a non-infinite item with default name "X" shows "X_Broken" and
		// the broken-item text. Turn 49 shows "X" again, but the label text set here is not
		// cleared in that branch.
		const int OVER_BROKEN_TURN = 50; 
		// 残りターンが50以上で且つ回収不可のアイテムの場合回収不可のスプライトに差し替える
		if( turn >= OVER_BROKEN_TURN && !isInfiniteAvailable) {
			iconSprite.spriteName = defaultSpriteName+"_Broken";
			remainingTurnLabel.text = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_RemainingTurnItem_001",true);
		} else {
			iconSprite.spriteName = defaultSpriteName;
		}
	}

	/// <summary>
	/// アイテムコンテンツを押下した時のコールバック
	/// </summary>
	/// <param name="sender">Sender.</param>
	public void OnTouchContent(GameObject sender)
	{
		// Does nothing if InitItemContent was given a null callback or has not run.
		if (onTouchCallback != null) {
			onTouchCallback(this);
		}
	}

	/// <summary>
	/// Pickup床アイテム動作アニメーション再生
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void PlayPickUpFloorItemAnimation(Action callback)
	{
		// Replaces any callback still pending from another floor animation. Only the latest one is
		// invoked.
		floorItemAnimationCallback = callback;
		float moveY = this.transform.localPosition.y+pickUpItemPositionY;
		iTween.MoveTo(this.gameObject,iTween.Hash(
			"y",		moveY,
			"time",		pickUpItemMoveTime,
			"islocal",	true,
			"oncomplete","OnCompletePickUpFloorItem",
			"easetype", iTween.EaseType.easeInCubic));
	}

	/// <summary>
	/// Pickup床アイテム動作アニメーション再生コールバック
	/// </summary>
	void OnCompletePickUpFloorItem()
	{
		if (floorItemAnimationCallback != null) {
			floorItemAnimationCallback.Invoke();
		}
	}

	/// <summary>
	/// Get床アイテム動作アニメーション再生
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void PlayGetFloorItemAnimation(Action callback)
	{
		floorItemAnimationCallback = callback;
		// The get sequence chains two tweens: this move, then a shrink started from
		// OnCompleteGetFloorItemMoveAnimation. The callback fires only after the shrink.
		float moveY = this.transform.localPosition.y + getItemPositionY;
		iTween.MoveTo(this.gameObject,iTween.Hash(
			"y",		moveY,
			"time",		getItemMoveTime,
			"islocal",	true,
			"oncomplete","OnCompleteGetFloorItemMoveAnimation",
			"easetype", iTween.EaseType.easeOutQuart));
	}

	/// <summary>
	/// Get床アイテム動作アニメーション再生コールバック
	/// </summary>
	void OnCompleteGetFloorItemMoveAnimation()
	{
		// Shrinks to 0.01 rather than 0, which keeps the scale nonzero. easeInBack overshoots
		// slightly before collapsing.
		iTween.ScaleTo( this.gameObject, iTween.Hash(
			"x",		0.01f,
			"y",		0.01f,
			"time",		getItemScaleTime,
			"islocal",	true,
			"oncomplete","OnCompleteGetFloorItemScaleAnimation",
			"easetype", iTween.EaseType.easeInBack));
	}

	/// <summary>
	/// Get床アイテム動作アニメーション再生コールバック
	/// </summary>
	void OnCompleteGetFloorItemScaleAnimation()
	{
		if (floorItemAnimationCallback != null) {
			floorItemAnimationCallback.Invoke();
		}
	}

	/// <summary>
	/// Discard床アイテム動作アニメーション再生
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void PlayThrowAwayItemAnimation(Action callback)
	{
		floorItemAnimationCallback = callback;
		// Uses the get sequence's shrink time and easing, but with no move first.
		iTween.ScaleTo(this.gameObject, iTween.Hash(
			"x",		0.01f,
			"y",		0.01f,
			"time",		getItemScaleTime,
			"islocal",	true,
			"oncomplete","OnCompleteThrowAwayItem",
			"easetype", iTween.EaseType.easeInBack));
	}

	void OnCompleteThrowAwayItem()
	{
		if (floorItemAnimationCallback != null) {
			floorItemAnimationCallback.Invoke();
		}
	}

	public void SetSpriteDepth(int d)
	{
		iconSprite.depth = d;
		if(iconShadowSprite != null) {
			// Keeps the shadow one depth step below the icon. For example, d = 10 draws the shadow
			// at 9.
			iconShadowSprite.depth = d-1;
		}

	}

	public void ResetSpriteDepth()
	{
		iconSprite.depth = defaultIconSpriteDepth;
		if(iconShadowSprite != null) {
			iconShadowSprite.depth = defaultIconShadowSpriteDepth;
		}
	}

	public void SetLabelDepth(int d)
	{
		remainingTurnLabel.depth = d;
	}

	public void ResetLabelDepth()
	{
		remainingTurnLabel.depth = defaultTurnLabelDepth;
	}
	/// <summary>
	/// Holds four flags that are set once in the constructor. The private setters keep them from
	/// changing afterwards.
	/// </summary>
	public class CallbackInfo{
		public CallbackInfo(bool _isUse, bool _isBroken, bool _animation, bool _failedUseItem){
			this.isUse = _isUse;
			this.isBroken = _isBroken;
			this.animation = _animation;
			this.failedUseItem = _failedUseItem;
		}
		public bool isUse{
			get;
			private set;
		}
		public bool isBroken{
			get;
			private set;
		}
		public bool animation{
			get;
			private set;
		}
		public bool failedUseItem{
			get;
			private set;
		}
	}
}
