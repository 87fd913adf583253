/*
 * Drives the player's SpriteStudio character. PlayAnimation turns an eAnim value into an animation
 * name, saves the previous animation and its end callback, and registers CallbackPlayEnd.
 * CallbackPlayEnd runs the stored callback and can then go back to the default animation.
 * ChangePlayerEquipment changes material textures to match the equipped armor, helmet, shield and
 * weapon. The special power methods spawn an effect and chain a pose, a delay, the default
 * animation and the caller's callback. The elevator methods move the player's parts under a door's
 * "PlayerParent" child so the door animation carries the player, and each Play method has a Reset
 * that undoes it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayerView : BaseSSCharacterView
{
	/// <summary>
	/// Enter and Exit draw at this absolute render queue; PlayAnimation turns it into an offset
	/// from the transparent base queue.
	/// </summary>
	private const int ENTER_AND_EXIT_RENDER_QUEUE = 3001;

	/// <summary>
	/// Member names become animation names through ToString, sometimes with a "_Confu" or "_" plus
	/// direction suffix, so each name must match an animation in the SpriteStudio data exactly, and
	/// renaming a member breaks its lookup.
	/// </summary>
	public enum eAnim
	{
		None,
		Attack1,
		Attack2,
		Attack2_Big,					// ヒットアンドアウェイ（ビッグ武器）
		AttackBig,						// 両手武器攻撃
		AttackSpear,					// 槍攻撃
		Damage,
		Damage_Trap,					// トラップモンスター00ダメージ
		Dead,
		Defense,
		Dynamite,						// ダイナマイト投げ
		Enter,							// 出現
		Escape,							// エスケープ
		Escape2,						// エスケープ２
		Exit,							// 退場
		Idle,							// 待機（1回再生でデフォルト復帰）
		Idle_TwoHand,					// 待機２（両手武器用）
		Idle_FadeIn,					// フェード時の待機（フェードイン用）
		Idle_FadeOut,					// フェード時の待機（フェードアウト用）
		ItemGet,						// 宝箱取得
		ItemUse,						// アイテム使用
		Metal,
		PenaltyDamage,					// ペナルティダメージ
		Sleep,							// 眠っている (Idleと同じ仕様)
		Spell,							// 詠唱中（Idleと同じ仕様）
		Spray,							// 毒スプレー噴霧
		Cracker,						// クラッカー
		Victory,						// 勝利ポーズ
		Victory_BigWepon,				// 勝利ポーズ（ビッグ武器）
		Walk,
		Walk_Confu,						// 混乱時の歩き
		Walk_Escape,					// 歩きでエスケープ
		Walk_Escape2,					// 歩きでエスケープ２
		ArmorEquip,						// 防具の着脱
		HelmetEquip,					// 兜の着脱
		ShieldEquip,					// 盾の着脱
		Return,							// 帰還
		WakeUp,							// 起床
		Attack_2,						// 通常攻撃２（Attack1とモーションそっくり。処理がめんどくさいので別にただの上位互換）
		Down,							// ダウン
		Damage2,						// 被ダメージ(2回目用)
		Curry,							// カレー
		Godzilla_Up,					// ゴジラ上
		Godzilla_Down,					// ゴジラ下
		Godzilla_Left,					// ゴジラ左
		Godzilla_Right,					// ゴジラ右
		Parasol1,						// パラソル 開く
		Parasol2,						// パラソル 閉じる
		Idle_1,							// 待機_1
		Damage3,						// 女体化解除時のダメージ
		AttackSpear_Big,				// ビッグ槍攻撃
		Guard,							// ビッグ武器のガード
		Hamigaki,						// 歯磨き
		Mannequin,						// 強化フラグ
		MatocAttack,					// マトック攻撃１
		DarkBrade1,                     // ダークブレード1
		DarkBrade2,                     // ダークブレード2
		DarkBrade3,                     // ダークブレード3
		DarkBrade4,                     // ダークブレード4
		Fishing,						// 釣竿
		MatocGuard,						// マトックガード
		MatocAttack2,					// マトック攻撃２
		Attack_Yamate,					// 攻撃やめて攻撃
		ItemGet2,						// 待機できる宝箱取得
		GroundAttack,					// 地面叩き攻撃
		Shield_Up,						// 盾上向きポーズ
		Shield_Down,					// 盾下向きポーズ
		Shield_Left,					// 盾左向きポーズ
		Shield_Right,					// 盾右向きポーズ
		Avoid,							// 回避
		AvoidFalcon,					// 回避（ファルコン）
	};

	/// <summary>
	/// PlayAnimation copies this into prevAnim before replacing it, so only one level of history is
	/// kept.
	/// </summary>
	private eAnim currentAnim;
	private eAnim prevAnim;
	private eAnim defaultAnim = eAnim.Idle;

	/// <summary>
	/// When true, CallbackPlayEnd starts defaultAnim after the current animation ends.
	/// </summary>
	private bool isPlayDefault;
	private bool isPrevPlayDefault;

	/// <summary>
	/// Invoked by CallbackPlayEnd; it is not cleared after running and stays registered until the
	/// next PlayAnimation replaces it.
	/// </summary>
	private System.Action playEndCallback;
	private System.Action prevPlayEndCallback;

	/// <summary>
	/// Effect instance made by PlayAddSpecialPowerAnimation; it stays until the next add call or
	/// RemoveSpecialPowerEffect destroys it.
	/// </summary>
	private GameObject specialPowerEffect;
	/// <summary>
	/// In the warp flow this is the caller's door, which is only reparented; in the arrive flow it
	/// is instantiated here and destroyed by ResetArriveElevatorAnimation.
	/// </summary>
	private Script_SpriteStudio_PartsRoot ssDoorObject;
	/// <summary>
	/// Original parent of the caller's door, restored by ResetWarpElevatorAnimation.
	/// </summary>
	private Transform prevDoorParent;

	/// <summary>
	/// Shared by both elevator flows, so ElevatorAnimationCallbackPlayEnd runs whichever callback
	/// was stored last.
	/// </summary>
	private System.Action onCompleteElevatorCallback;

	/// <summary>
	/// Temporary parent that the arrive flow puts between the player offset and the door;
	/// DelayResetPlayerParent destroys it.
	/// </summary>
	private GameObject arrivePlayerParentObject;

	/// <summary>
	/// PlayAddSpecialPowerAnimation appends a two digit level from "00" to "04".
	/// </summary>
	private const string SPECIAL_POWER_EFFECT_PREF_NAME = "Particles/StarSpecialPowerBgEffect";

	public void InitPlayerView()
	{
		InitBaseSSCharacterView("Player");

		isPlayDefault = false;
		
		// currentAnim is reset to None first because PlayAnimation returns without playing when
		// asked for the Idle or Walk that is already current with no callback; this makes sure the
		// default animation really starts.
		currentAnim = eAnim.None;
		PlayAnimation(defaultAnim);

		playEndCallback = null;

		particleEffectSize = "Alrelin";
	}

	/// <summary>
	/// Only the first view is stored, and its circle index is reset to 0 only then. Later calls
	/// with another view keep the first one but still store and apply the range.
	/// </summary>
	public override void SetDarknessFloorView(DarknessFloorView view, float range)
	{
		if (darknessFloorView == null) {
			darknessFloorView = view;
			darknessCircleIndex = 0;
		}
		darknessCircleRange = range;
		UpdateDarknessCircleRange(range);
	}

	public eAnim GetDefaultAnimation()
	{
		return defaultAnim;
	}

	public void SetDefaultAnimation(eAnim anim)
	{
		defaultAnim = anim;
	}

	/// <summary>
	/// The computed flag is passed as the playDefault argument. So every animation except Walk goes
	/// back to defaultAnim when it ends, while Walk keeps going. No callback, direction, loop,
	/// force or confusion is used.
	/// </summary>
	public void PlayAnimation(eAnim anim)
	{
		// NOTE: 移動は毎回スキップしない
		bool isSkipSameAnim = (anim != eAnim.Walk);

		PlayAnimation(
			anim,
			null,
			isSkipSameAnim,
			eDirection.None,
			false,
			false,
			false);
	}

	/// <summary>
	/// Order of steps: the early return, the Defense to Guard swap, saving the previous state,
	/// choosing loop or single play, the render queue for Enter and Exit, registering
	/// CallbackPlayEnd, working out the final name, and starting it through a base class routine.
	/// </summary>
	public void PlayAnimation(eAnim anim, System.Action callBack, bool playDefault, eDirection direction = eDirection.None, bool isLoop = false, bool isForce = false, bool isConfuse = false)
	{
		// While Metal is current, ItemGet, Victory and ArmorEquip are flagged to skip. With a
		// non-null callback the flag only logs a warning and the animation still plays.
		bool isSkipWeaponFixAnimation =
			currentAnim == eAnim.Metal && 
			(anim == eAnim.ItemGet || anim == eAnim.Victory || anim == eAnim.ArmorEquip);

		bool isSkipAnim = isSkipWeaponFixAnimation;

		// Without isForce, a request for the Idle or Walk already current returns early only when
		// no callback is given. With a callback the animation restarts so the callback gets
		// registered. PlayAnimation(eAnim.Idle) during Idle does nothing, but
		// PlayAnimation(eAnim.Idle, cb, false) restarts Idle with cb.
		if (isForce == false) {
			if ((anim == currentAnim && (currentAnim == eAnim.Idle || currentAnim == eAnim.Walk)) ||
			    isSkipAnim)
			{
				if (isSkipAnim) {
					Debug.LogWarning("PlayerView PlayAnimation isSkipAnim anim:" + anim);
				}


				if (callBack == null) {
					return;
				}
			}
		}

		// Defense becomes Guard when the equipment master data marks the player's current weapon
		// in GameState as two-handed.
		if (anim == eAnim.Defense) {

			PlayerEquipments playerEquipments = GameState.GetInstance().GetPlayer().playerEquipments;
			bool isTwoHanded = EquipmentsMasterManager.GetInstance().GetMasterData(playerEquipments.weapon).isTwoHanded;

			if (isTwoHanded) {
				anim = eAnim.Guard;
			}
		}

		// アニメーション状態の保存
		prevAnim = currentAnim;
		// Saving happens after the early returns, so skipped calls leave the previous state as it
		// was. It also happens before currentAnim is overwritten, and this saved state is what
		// PlayPrevAnimation replays.
		isPrevPlayDefault = isPlayDefault;
		prevPlayEndCallback = playEndCallback;

		playEndCallback = callBack;
		bool isNoLoop;
		// Idle, Walk, Sleep and Spell always loop, whatever isLoop says; any other animation plays
		// once unless isLoop is true. isNoLoop later becomes a play count of 1 for single play and
		// 0 otherwise.
		switch (anim) {
		case eAnim.Idle:
		case eAnim.Walk:
		case eAnim.Sleep:
		case eAnim.Spell:
			isNoLoop = false;
			break;
		default:
			if (isLoop) {
				isNoLoop = false;
			}
			else {
				isNoLoop = true;
			}
			break;
			
		}

		// デフォルトに戻るかどうかの判定
		isPlayDefault = playDefault;

		// The offset is the fixed queue minus the transparent base, so base plus offset lands on
		// ENTER_AND_EXIT_RENDER_QUEUE. Other animations do not reset the offset here.
		if (anim == PlayerView.eAnim.Enter || anim == PlayerView.eAnim.Exit) {
			baseRanderQueue = Library_SpriteStudio.DrawManager.ValueKindDrawQueue[(int)Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT];
			ssView.RenderQueueSet(Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT, ENTER_AND_EXIT_RENDER_QUEUE - baseRanderQueue);
		}

		// コールバック
		ssPartsRoot.FunctionPlayEnd = CallbackPlayEnd;

		// アニメーション状態の設定
		currentAnim = anim;

		// Set when a confusion variant is found, so a confused animation never also gets a
		// direction suffix.
		bool isOverride = false;

		string playAnimName = anim.ToString();

		// 混乱状態か確認
		if (isConfuse) {
			// 混乱アニメがあるか調べる
			string confuseAnimName = playAnimName == "Attack1" ? "Attack_Confu" : playAnimName + "_Confu";
			// Attack1 maps to "Attack_Confu" and any other name gets "_Confu" appended, so Walk
			// becomes "Walk_Confu". The variant is used only if HasAnimation finds it.
			bool has = HasAnimation(confuseAnimName);
			if (has) {
				playAnimName = confuseAnimName;
				isOverride = true;
			}
		}
		// The direction's name is appended; Walk with a direction named Left looks for
		// "Walk_Left", and if that animation is missing the plain name plays.
		if (direction != eDirection.None && !isOverride) {
			// ダンジョン内部におてのそれぞれの方向の走りアニメがあるか調べる
			string walkDirectionAnimName = playAnimName + "_" + direction.ToString();
			bool has = HasAnimation(walkDirectionAnimName);
			if (has) {
				playAnimName = walkDirectionAnimName;
			}
		}

		// The quick and reverse modes come from base class flags. The quick routine is used only
		// for Idle and Walk; reverse play covers everything else when its flag is set.
		if (isQuickIdleAnimation && (anim == eAnim.Idle || anim == eAnim.Walk)) {
			PlaySSQuickAnimation(playAnimName, isNoLoop ? 1 : 0);
		}
		else {
			if (isRevarseAnimation) {
				PlaySSRevarseAnimation(playAnimName, isNoLoop ? 1 : 0);
			}
			else {
				PlaySSAnimation(playAnimName, isNoLoop ? 1 : 0);
			}
		}
	}

	/// <summary>
	/// The stored callback runs before the default check. PlayAnimation rewrites isPlayDefault, so
	/// a callback that starts another animation with playDefault false stops the return to the
	/// default animation.
	/// </summary>
	private bool CallbackPlayEnd (GameObject ObjectControl) 
	{
		// アニメーション終了時のリアクションの関数があれば実行
		if (playEndCallback != null) {
			playEndCallback();
		}
		
		// デフォルトに戻る場合はデフォルトアニメーションに復帰
		if (isPlayDefault) {
			PlayAnimation(defaultAnim);
		}

		// 妙に大きいメッセージ制御の影響を受けている。値は調整済み、大きい値
		int maxOffsetDrawQueue = 300;
		// The position is refreshed only while the offset object is active, the mesh draw list
		// exists and its OffsetDrawQueue is below 300. At 300 or more the position is left as it
		// is.
		if(ssPlayerOffset.activeSelf && ssView.ArrayListMeshDraw != null && ssView.ArrayListMeshDraw.OffsetDrawQueue < maxOffsetDrawQueue){
			UpdatePosition();
		}
		return true;
	}

	/// <summary>
	/// Same as the one-argument PlayAnimation for defaultAnim, except that isForce can skip the
	/// early return so an Idle that is already current restarts.
	/// </summary>
	public void PlayDefaultAnimation(bool isForce = false)
	{
		// NOTE: 移動は毎回スキップしない
		bool isSkipSameAnim = (defaultAnim != eAnim.Walk);

		PlayAnimation(
			defaultAnim,
			null,
			isSkipSameAnim,
			eDirection.None,
			false,
			isForce,
			false);
	}

	/// <summary>
	/// Only one level is stored, so two calls in a row toggle. After A then B, the first call plays
	/// A and saves B as previous, and the second call plays B again.
	/// </summary>
	public void PlayPrevAnimation()
	{
		PlayAnimation(prevAnim, prevPlayEndCallback, isPrevPlayDefault);
	}

	public eAnim GetCurrentAnim()
	{
		return currentAnim;
	}

	/// <summary>
	/// Goes through every material of the parts root and picks a texture by the start of the
	/// material's name. Materials that match no prefix keep their current texture.
	/// </summary>
	public void ChangePlayerEquipment(PlayerEquipments playerEquipments) {

		bool isTwoHanded = 
			EquipmentsMasterManager.GetInstance ().GetMasterData (playerEquipments.weapon).isTwoHanded;

		int materialCount = ssPartsRoot.TableMaterial.Length;

		for (int i = 0; i < materialCount; i++) {

			// Unity's Object.ToString puts the object's name first, so the prefix checks below
			// test the material name.
			string materialName = ssPartsRoot.TableMaterial[i].ToString();

			Texture2D texture = null;

			if (materialName.StartsWith("Armor")) {

				EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(playerEquipments.armor);

					string armorTextureName = "SpriteStudioFiles/Texture/Armors/" + masterData.texture;
					texture = DRAssetBundleManager.GetInstance().LoadTexture2DAsArmor(armorTextureName);
			}
			else if (materialName.StartsWith("Helmet")) {
				EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(playerEquipments.helmet);

					string helmetTextureName = "SpriteStudioFiles/Texture/Helmets/" + masterData.texture;
					texture = DRAssetBundleManager.GetInstance().LoadTexture2DAsHelmet(helmetTextureName);
			}
			else if (materialName.StartsWith("Shield")) {

				// This exact armor, helmet and shield combination gives the shield slot a fixed
				// texture from the weapon folder instead of the shield's own texture.
				if(playerEquipments.armor == "Armor_Bontage" &&
				   playerEquipments.helmet == "Helmet_Bontage" &&
				   playerEquipments.shield == "Shield_999")
				{
					string weaponTextureName = "SpriteStudioFiles/Texture/Weapons/Wepon_naked";
					texture = DRAssetBundleManager.GetInstance().LoadTexture2DAsWeapon(weaponTextureName);
				}
				else
				{
					EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(playerEquipments.shield);
					// A two-handed weapon hides the shield by loading the empty texture.
					if( !isTwoHanded )
					{
						string shieldTextureName = "SpriteStudioFiles/Texture/Shields/" + masterData.texture;
						texture = DRAssetBundleManager.GetInstance().LoadTexture2DAsShield(shieldTextureName);
					}
					else{
						string emptyPathName = "Textures/Etc/Empty";
						texture = Resources.Load(emptyPathName, typeof(Texture2D)) as Texture2D;
					}
				}
			}
			else if (materialName.StartsWith("Wepon")) {
				EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(playerEquipments.weapon);
				// The two weapon slots exclude each other. A one-handed weapon shows in Wepon and
				// a two-handed one in BigWepon, and the unused slot gets the empty texture.
				if( !isTwoHanded){

					string weaponTextureName = "SpriteStudioFiles/Texture/Weapons/" + masterData.texture;
					texture = DRAssetBundleManager.GetInstance().LoadTexture2DAsWeapon(weaponTextureName);
				}
				else{
					string emptyPathName = "Textures/Etc/Empty";
					texture = Resources.Load(emptyPathName, typeof(Texture2D)) as Texture2D;
				}
			}
			else if (materialName.StartsWith("BigWepon")) {
				EquipmentsMasterData masterData = EquipmentsMasterManager.GetInstance().GetMasterData(playerEquipments.weapon);
				if( isTwoHanded )
				{
					string weaponTextureName = "SpriteStudioFiles/Texture/Weapons/" + masterData.texture;
					texture = DRAssetBundleManager.GetInstance().LoadTexture2DAsWeapon(weaponTextureName);
				}
				else{
					string emptyPathName = "Textures/Etc/Empty";
					texture = Resources.Load(emptyPathName, typeof(Texture2D)) as Texture2D;
				}
			}

			// The texture is set on the material stored in TableMaterial, so that material itself
			// changes.
			if (texture != null) {

				Material newMaterial = new Material (ssPartsRoot.TableMaterial [i]);
				newMaterial.mainTexture = texture as Texture;
				ssPartsRoot.TableMaterial [i].mainTexture = texture as Texture;
			}
		}
	}

	/// <summary>
	/// Removes any earlier effect, spawns the effect for this level at the player offset's origin,
	/// and plays Victory without going back to the default. The effect stays after the sequence
	/// until RemoveSpecialPowerEffect is called.
	/// </summary>
	public void PlayAddSpecialPowerAnimation(int level, System.Action callback, float addDelay) {

		if( specialPowerEffect != null ){
			Destroy( specialPowerEffect );
			specialPowerEffect = null;
		}

		// level - 1 is clamped to 0..4 and written with two digits. Level 1 gives "00", level 3
		// gives "02", level 0 or less gives "00", and level 9 gives "04".
		level = Mathf.Clamp( (level-1), 0, 4 );
		string pathname = SPECIAL_POWER_EFFECT_PREF_NAME + level.ToString("D2");

		GameObject pref = FileUtility.LoadResource(pathname) as GameObject;
		specialPowerEffect = NGUITools.AddChild( ssPlayerOffset, pref );

		specialPowerEffect.transform.localPosition = Vector3.zero;

		// When Victory ends, the coroutine waits, plays the default animation and then calls the
		// caller's callback, in that order.
		PlayAnimation( eAnim.Victory, ()=>{
			StartCoroutine( OnCompleteAddSpecialPowerAnimation( callback, addDelay ) );
		}, false);
	}

	private IEnumerator OnCompleteAddSpecialPowerAnimation( System.Action callback, float addDelay ) {

		// With addDelay 0.3 the wait is 0.8 seconds after Victory ends.
		float delay = 0.5f + addDelay;

		yield return new WaitForSeconds( delay );

		// アニメーション終了（デフォルトアニメーションに復帰）
		PlayDefaultAnimation();

		if( callback != null ){
			callback();
		}
	}

	/// <summary>
	/// Same chain as the add sequence, but with ItemUse, no effect and a fixed 0.25 second wait.
	/// </summary>
	public void PlayExtensionSpecialPowerAnimation(System.Action callback) {

		PlayAnimation( eAnim.ItemUse, ()=>{
			StartCoroutine( OnCompleteExtensionSpecialPowerAnimation( callback ) );
		}, false);
	}

	
	private IEnumerator OnCompleteExtensionSpecialPowerAnimation( System.Action callback ) {
		
		float delay = 0.25f;
		
		yield return new WaitForSeconds( delay );
		
		// アニメーション終了（デフォルトアニメーションに復帰）
		PlayDefaultAnimation();
		
		if( callback != null ){
			callback();
		}
	}

	public void RemoveSpecialPowerEffect() {

		if( specialPowerEffect != null ){
			Destroy( specialPowerEffect );
			specialPowerEffect = null;
		}
	}

	/// <summary>
	/// エレベーター入場アニメーション.
	/// </summary>
	/// <param name="doorObject">Door object.</param>
	/// <param name="callback">Callback.</param>
	public void PlayWarpElevatorAnimation(Script_SpriteStudio_PartsRoot doorObject, System.Action callback) {
		
		// The caller's door is moved under the player offset, and the player's parts under the
		// door's first child named "PlayerParent", so the door animation carries the player. If
		// there is no such child, the parts stay where they were. ResetWarpElevatorAnimation
		// undoes both moves.
		ssDoorObject = doorObject;
		
		// 親の保存
		prevDoorParent = ssDoorObject.transform.parent;
		
		// コールバック保存
		onCompleteElevatorCallback = callback;
		
		// ドアの親を設定
		ssDoorObject.transform.parent = ssPlayerOffset.transform;
		
		Transform[] childrenTransform = ssDoorObject.gameObject.GetComponentsInChildren<Transform>();
		foreach( Transform childTransform in childrenTransform ){
			if( childTransform.gameObject.name == "PlayerParent" ){
				ssPartsRoot.transform.parent = childTransform;
				break;
			}
		}
		
		// "Owl_FlyOut" plays once. The end handler is set after AnimationPlay and runs the stored
		// callback when the door animation ends.
		int ssAnimeNo = ssDoorObject.AnimationGetIndexNo("Owl_FlyOut");
		ssDoorObject.AnimationPlay( ssAnimeNo, 1, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue );
		ssDoorObject.FunctionPlayEnd = ElevatorAnimationCallbackPlayEnd;
	}
	
	/// <summary>
	/// エレベーター入退場アニメーションpつスエンドコールバック.
	/// </summary>
	/// <returns><c>true</c>, if animation callback play end was elevatored, <c>false</c> otherwise.</returns>
	/// <param name="ObjectControl">Object control.</param>
	private bool ElevatorAnimationCallbackPlayEnd(GameObject ObjectControl)
	{
		// Both elevator flows reach this through the door's FunctionPlayEnd, and it runs only the
		// most recently stored callback.
		if (onCompleteElevatorCallback != null) {
			onCompleteElevatorCallback();
		}
		return true;
	}
	
	/// <summary>
	/// エレベーター入場アニメーションのリセット
	/// </summary>
	public void ResetWarpElevatorAnimation() {
		
		// プレイヤーの親を戻す
		ssDoorObject.transform.parent = prevDoorParent;
		// Needs the door stored by PlayWarpElevatorAnimation. The door goes back to its saved
		// parent and the parts go back under the player offset.
		ssPartsRoot.transform.parent = ssPlayerOffset.transform;
	}
	

	/// <summary>
	/// エレベーター退場のアニメーション.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void PlayArriveElevatorAnimation(System.Action callback) {
		
		// コールバック保存
		onCompleteElevatorCallback = callback;
		
		// ドアを生成して、プレイヤーの親を設定
		string ssPrefPath = "SpriteStudioFiles/Prefab/Objects00";
		// The door is loaded under the key "PlayerView_" plus the path.
		// ResetArriveElevatorAnimation lowers the reference counter under the same key, so each
		// arrive call pairs with one reset.
		GameObject ssObject = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(ssPrefPath, "PlayerView_" + ssPrefPath);
		GameObject ssObjectInstance = NGUITools.AddChild(ssPlayerOffset, ssObject );
		ssDoorObject = ssObjectInstance.GetComponent<Script_SpriteStudio_PartsRoot>();
		
		// プレイヤーの親を一次的に作る
		arrivePlayerParentObject = new GameObject ("ArrivePlayerParent");
		// The parts move under the temporary parent before its local z is set to 100, so they
		// shift with it. Moving it under "PlayerParent" afterwards keeps its world position,
		// because assigning Transform.parent preserves world coordinates.
		arrivePlayerParentObject.transform.parent = ssPlayerOffset.transform;
		ssPartsRoot.transform.parent = arrivePlayerParentObject.transform;
		arrivePlayerParentObject.transform.localPosition = new Vector3 (0f, 0f, 100f);
		
		Transform[] childrenTransform = ssDoorObject.gameObject.GetComponentsInChildren<Transform>();
		foreach( Transform childTransform in childrenTransform ){
			if( childTransform.gameObject.name == "PlayerParent" ){
				arrivePlayerParentObject.transform.parent = childTransform;
				break;
			}
		}

		// Idle starts with no callback and no return to the default while the door plays
		// "Owl_FlyIn".
		PlayAnimation(eAnim.Idle, null, false);
		
		int ssAnimeNo = ssDoorObject.AnimationGetIndexNo("Owl_FlyIn");
		ssDoorObject.AnimationPlay( ssAnimeNo, 1, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue );
		ssDoorObject.FunctionPlayEnd = ElevatorAnimationCallbackPlayEnd;

		// The player goes back to the offset on a fixed 1.3 second timer, whenever the door
		// animation ends.
		StartCoroutine (DelayResetPlayerParent());
	}

	private IEnumerator DelayResetPlayerParent() {

		float delay = 1.3f;

		yield return new WaitForSeconds( delay );

		// プレイヤーの親を戻す
		ssPartsRoot.transform.parent = ssPlayerOffset.transform;
		// The parts are moved out before the temporary parent is destroyed, so they are not
		// destroyed with it.
		Destroy (arrivePlayerParentObject);
		arrivePlayerParentObject = null;
	}

	/// <summary>
	/// エレベータ退場のアニメーションリセット
	/// </summary>
	public void ResetArriveElevatorAnimation() {
		
		// ドアオブジェクトの削除
		Destroy( ssDoorObject.gameObject );
		ssDoorObject = null;

		string ssPrefPath = "SpriteStudioFiles/Prefab/Objects00";

		// Releases the reference taken in PlayArriveElevatorAnimation, using the same path and
		// key.
		DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(ssPrefPath, "PlayerView_" + ssPrefPath);
	}
}
