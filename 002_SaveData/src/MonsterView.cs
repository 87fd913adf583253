/*
 * Plays SpriteStudio animations for a monster on top of BaseSSCharacterView and runs tween effects
 * for escape, appear, pipe appear, transform, drop and bug death. Animation requests go through
 * PlayAnimation, which hooks CallbackPlayEnd so the caller's callback runs and, if asked,
 * defaultAnim resumes when a clip ends. Each effect runs iTween.ValueTo from 0 to 1 and names its
 * update and complete handlers by string. Those handlers interpolate between stored start and
 * finish positions and then call UpdatePosition. The appear, pipe and transform effects share
 * onCompleteAppearCallback, and OnDestroy also runs it. InitMonsterView caches the touch
 * components and size offsets, so it should run before touch or animation calls.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// モンスターView.
/// </summary>
public class MonsterView : BaseSSCharacterView
{
	#region 定数宣言.
	/// <summary>
	/// アニメーションの種類.
	/// </summary>
	public enum eAnim
	{
		None,
		Attack,
		Attack2,
		Attack3,
		Attack_1,
		Attack_2,
		Attack_3,
		Attack_4,
		Change,
		Damage,
		Defense,
		Die,
		DieBug,
		Fire,
		Hitofude,
		Idle,
		Idle_1,
		Idle_2,
		Idle2,
		Idle_Down,
		In,
		Jump,
		Out,
		Sleep,
		Metal,
		Vanish,
		Walk_Down,
		PoisonBreath,
		Return,
		WakeUp,
		Down,
		Dance,
		Grow,
		Grow1,
		Grow2,
		Grow3,
		Idle_Grow1,
		Idle_Grow2,
		Idle_Grow3,
		Idle_Grow4,
		Damage_Grow1,
		Damage_Grow2,
		Damage_Grow3,
		Damage_Grow4,
		Die_Grow1,
		Die_Grow2,
		Die_Grow3,
		Die_Grow4,
		Attack1,
		Attack_Up,
		Attack_Down,
		Attack_Left,
		Attack_Right,
		In1,
		In2,
		In3,
		In4,
		Out1,
		Out2,

		Damage_2,
		Damage_3,
		Die_2,
		Die_3,

		IdleTo_2,
		IdleTo_3,
		Idle_3,
		Appear,
		Disappear
	}
	#endregion 定数宣言.

	#region 変数宣言.
	/// <summary>
	/// Tween played by PlayTouchAction; its transform is moved back to defaultTweenPosition before
	/// each play.
	/// </summary>
	[SerializeField]
	private iTweenEvent tweenEvent = null;

	/// <summary>
	/// 現在のアニメーション.
	/// </summary>
	private eAnim currentAnim = eAnim.None;

	/// <summary>
	/// 再生終了後にデフォルトモーションを再生するか.
	/// </summary>
	private bool isPlayDefault = false;

	/// <summary>
	/// 再生終了時のコールバック.
	/// </summary>
	private Action playEndCallback = null;

	/// <summary>
	/// モンスターID.
	/// </summary>
	private string _floorMonsterID = null;
	
	/// <summary>
	/// escape再生終了時のコールバック.
	/// </summary>
	private Action onCompleteEscapeCallback = null;
	
	/// <summary>
	/// escapeスタート時の座標.
	/// </summary>
	private Vector3 startEscapePosition = Vector3.zero;
	
	/// <summary>
	/// escapeエンド時の座標.
	/// </summary>
	private float nextEscapePositionX = 0f;
	
	/// <summary>
	/// escape時に跳ねる高さ.
	/// </summary>
	private float jumpEscapePositionY = 0f;
	
	/// <summary>
	/// appear再生終了時のコールバック.
	/// </summary>
	private Action onCompleteAppearCallback = null;
	
	/// <summary>
	/// appearスタート時の座標.
	/// </summary>
	private Vector3 startAppearPosition = Vector3.zero;

	/// <summary>
	/// appearエンド時の座標.
	/// </summary>
	private Vector3 finishAppearPosition = Vector3.zero;

	/// <summary>
	/// appear時に跳ねる高さ.
	/// </summary>
	private float jumpAppearPositionY = 0f;


	/// <summary>
	/// Appear演出専用ss.
	/// </summary>
	private Script_SpriteStudio_PartsRoot ssPartsRootTransformation = null;

	/// <summary>
	/// Seconds DelayOnCompleteTransformAnimation waits after the transform tween before setting the
	/// final state; set on each PlayTransformAnimation call, and PlayDropAnimation passes 1.
	/// </summary>
	private float onCompleteFinishTransformationDelay = 0.0f;

	/// <summary>
	/// UIButtonMessageコンポーネント.
	/// </summary>
	private UIButtonMessage buttonMessage = null;

	/// <summary>
	/// BoxColliderコンポーネント.
	/// </summary>
	private BoxCollider buttonCollider = null;
	
	/// <summary>
	/// デフォルトのモーション.
	/// </summary>
	private eAnim defaultAnim = eAnim.Idle;
	
	/// <summary>
	/// アイドルのモーション.
	/// </summary>
	private eAnim idleAnim = eAnim.Idle;
	#endregion 変数宣言.
	
	#region プロパティ.
	/// <summary>
	/// モンスターIDの取得.
	/// </summary>
	/// <value>The floor monster I.</value>
	public string floorMonsterID
	{
		get { return _floorMonsterID; }
	}
	#endregion プロパティ.
	
	#region プロパティ.
	/// <summary>
	/// モンスターViewの初期化.
	/// </summary>
	/// <param name="name">モンスターの名前(ssファイル名).</param>
	/// <param name="id">モンスターID.</param>
	public void InitMonsterView(string name, string id, 
	                            MonsterMasterData.eMonsterSize size = MonsterMasterData.eMonsterSize.Small,
	                            string attachEffectPath = null,
	                            string attachEffectParts = null)
	{
		// Base initialisation runs before the size offsets and the first PlayAnimation call below.
		InitBaseSSCharacterView( name, attachEffectPath, attachEffectParts );

		monsterSize = size;
		buttonMessage = gameObject.GetComponent<UIButtonMessage>();
		buttonCollider = gameObject.GetComponent<BoxCollider>();

		// Small keeps the offset as it is; every other listed size shifts the phase-change offset
		// vertically from its current local position, for example Large adds 8 to y and Mini
		// subtracts 5.
		if( monsterSize != MonsterMasterData.eMonsterSize.Small )
		{
			Vector3 offsetPosition = hitDecreasePhaseChangeOffset.transform.localPosition;
			if( monsterSize == MonsterMasterData.eMonsterSize.Mini )
			{
				offsetPosition.y -= 5f;
			}
			else if( monsterSize == MonsterMasterData.eMonsterSize.Medium
			        || monsterSize == MonsterMasterData.eMonsterSize.DarkDBossParts
			        || monsterSize == MonsterMasterData.eMonsterSize.DarkDBossAlrelin )
			{
				offsetPosition.y += 7f;
			}
			else if( monsterSize == MonsterMasterData.eMonsterSize.Large )
			{
				offsetPosition.y += 8f;
			}
			else if( monsterSize == MonsterMasterData.eMonsterSize.XLarge
			        || monsterSize == MonsterMasterData.eMonsterSize.Namazu )
			{
				offsetPosition.y += 5f;
				// XLarge and Namazu also scale the offset on x and y by
				// XLARGE_HIT_DECREASE_MUL_SCALE.
				hitDecreasePhaseChangeOffset.transform.localScale = 
							new Vector3( XLARGE_HIT_DECREASE_MUL_SCALE, XLARGE_HIT_DECREASE_MUL_SCALE, 1f );
			}
			else if( monsterSize == MonsterMasterData.eMonsterSize.XXL
			        || monsterSize == MonsterMasterData.eMonsterSize.ScreenAll )
			{
				offsetPosition.y += 18f;
			}
			else if( monsterSize == MonsterMasterData.eMonsterSize.XXXL )
			{
				offsetPosition.y += 38f;
			}
			
			// localPosition returns a copy of the struct, so the edited vector has to be assigned
			// back to take effect.
			hitDecreasePhaseChangeOffset.transform.localPosition = offsetPosition;
		}

		isPlayDefault = false;
		// Resetting currentAnim to None stops PlayAnimation from treating defaultAnim as already
		// playing and returning early.
		currentAnim = eAnim.None;
		PlayAnimation( defaultAnim );
		playEndCallback = null;

		// Stored only after the animation has started; read back through floorMonsterID.
		_floorMonsterID = id;
	}
	
	/// <summary>
	/// アイドルのモーションを取得.
	/// </summary>
	/// <returns>The default animation.</returns>
	public eAnim GetIdleAnimation()
	{
		return idleAnim;
	}
	
	/// <summary>
	/// アイドルのモーションを設定.
	/// </summary>
	/// <param name="anim">Animation.</param>
	public void SetIdleAnimation( eAnim anim )
	{
		// The idle motion also decides which animations PlayAnimation(eAnim) chains back to the
		// default and which get a play count of 0.
		idleAnim = anim;
	}

	/// <summary>
	/// デフォルトのモーションを取得.
	/// </summary>
	/// <returns>The default animation.</returns>
	public eAnim GetDefaultAnimation()
	{
		return defaultAnim;
	}

	/// <summary>
	/// デフォルトのモーションを設定.
	/// </summary>
	/// <param name="anim">Animation.</param>
	public void SetDefaultAnimation( eAnim anim )
	{
		defaultAnim = anim;
	}
	
	/// <summary>
	/// デフォルトアニメーションのリセット.
	/// </summary>
	public void ResetDefaultAnimation()
	{
		// Makes the default motion equal to the current idle motion again.
		defaultAnim = idleAnim;
	}

	/// <summary>
	/// 撫でアクションの再生.
	/// </summary>
	public void PlayTouchAction( bool playAnimation = true )
	{
		// Touch reaction is skipped entirely while the SS player offset is hidden.
		if( ssPlayerOffset.activeSelf == false )
		{
			return;
		}
		if( playAnimation == true )
		{
			// playDefault is false, so CallbackPlayEnd does not switch back to the default motion
			// after Hitofude.
			PlayAnimation( eAnim.Hitofude, null, false );
		}
		// Resetting the position first makes every touch tween start from the same place.
		tweenEvent.transform.localPosition = defaultTweenPosition;
		tweenEvent.Play();
	}

	/// <summary>
	/// アニメーション再生.
	/// </summary>
	/// <param name="anim">Animation.</param>
	public void PlayAnimation( eAnim anim )
	{
		// Every animation except the idle one chains back to defaultAnim; for example, with
		// idleAnim Idle, PlayAnimation(Attack) returns to defaultAnim when Attack ends, while
		// PlayAnimation(Idle) does not chain.
		bool playDefault = false;
		if( anim != idleAnim )
		{
			playDefault = true;
		}
		PlayAnimation( anim, null, playDefault );
	}
	
	/// <summary>
	/// アニメーション再生.
	/// </summary>
	/// <param name="anim">Animation.</param>
	/// <param name="callBack">The method to call.</param>
	/// <param name="playDefault">Play default.</param>
	/// <param name="direction">Direction.</param>
	public void PlayAnimation( eAnim anim, Action callBack, bool playDefault, eDirection direction = eDirection.None,
		bool isLoop = false, bool isForce = false, bool isRandomDirection = false )
	{
		// While the SS root is inactive nothing plays, but the callback still runs at once so
		// callers waiting on it continue.
		if( ssPartsRoot.gameObject.activeSelf == false )
		{
			if( callBack != null )
			{
				callBack();
			}
			return;
		}
		
		// A request for the animation already marked current does nothing unless isForce is set,
		// and its callback runs immediately.
		if( currentAnim == anim && isForce == false )
		{
			if( callBack != null )
			{
				callBack();
			}
			return;
		}

		// DieBug is not played as a clip; it becomes the spin-and-shrink effect, whose end runs
		// callBack through onCompleteEscapeCallback.
		if( anim == eAnim.DieBug )
		{
			PlayBugAnimation( callBack );
			return;
		}
		
		// Only one end callback is held; a new request replaces a pending one without calling it.
		playEndCallback = callBack;
		
		// Idle, Sleep and isLoop requests get a play count of 0 and all others get 1; the count is
		// passed to the PlaySS helpers.
		int defaultPlayTimes = 0;
		if( ( anim != idleAnim &&
			  anim != eAnim.Sleep ) &&
			  isLoop == false )
		{
			defaultPlayTimes = 1;
		}
		isPlayDefault = playDefault;
		// The end handler is set again on every play, so CallbackPlayEnd always receives the
		// clip's end.
		ssPartsRoot.FunctionPlayEnd = CallbackPlayEnd;
		
		if( isRandomDirection )
		{
			// The integer overload of Random.Range excludes the upper bound, so randomIndex is 1
			// to 4 and is turned into the eDirection with that value.
			int randomIndex = UnityEngine.Random.Range( 1, 5 );
			direction = (eDirection)( System.Enum.ToObject(typeof( eDirection ), randomIndex ) );
		}
		
		// A directional clip name, such as "Attack_Up" for Attack with eDirection.Up, is used when
		// the SS data has it; otherwise the plain enum name is used.
		string animationName = anim.ToString();
		if( direction != eDirection.None )
		{
			string animNameDirection = animationName + "_" + direction;
			if( HasAnimation( animNameDirection ) == true )
			{
				animationName = animNameDirection;
			}
		}
		// currentAnim changes only when the clip exists; if it is missing, the callback runs at
		// once, and playEndCallback and isPlayDefault stay as set above.
		if( HasAnimation( animationName ) == true )
		{
			currentAnim = anim;
			
			// The idle motion uses quick playback when isQuickIdleAnimation is set; otherwise
			// isRevarseAnimation chooses reverse playback for any clip.
			if( isQuickIdleAnimation == true && anim == idleAnim )
			{
				PlaySSQuickAnimation( animationName, defaultPlayTimes );
			}
			else if( isRevarseAnimation == true )
			{
				PlaySSRevarseAnimation( animationName, defaultPlayTimes );
			}
			else
			{
				PlaySSAnimation( animationName, defaultPlayTimes );
			}
		}
		else
		{
			if( callBack != null )
			{
				callBack();
			}
		}
	}

	/// <summary>
	/// アニメーション再生終了時コールバック.
	/// </summary>
	/// <returns>true.</returns>
	/// <param name="ObjectControl">ObjectControl.</param>
	private bool CallbackPlayEnd( GameObject ObjectControl )
	{
		// The stored callback runs before isPlayDefault is read, so a callback that starts another
		// animation replaces the flag with that animation's own setting.
		if( playEndCallback != null )
		{
			playEndCallback();
		}
		
		// デフォルトモーションの再生.
		if( isPlayDefault == true )
		{
			// This goes through the one-argument overload, which passes a null callback and so
			// clears playEndCallback for the default clip.
			PlayAnimation( defaultAnim );
		}
		return true;
	}
	
	/// <summary>
	/// デフォルトアニメーション再生.
	/// </summary>
	public void PlayDefaultAnimation()
	{
		PlayAnimation( defaultAnim );
	}
	
	/// <summary>
	/// 現在のアニメーション取得.
	/// </summary>
	/// <returns>The current animation.</returns>
	public eAnim GetCurrentAnim()
	{
		return currentAnim;
	}
	
	/// <summary>
	/// モンスターエスケープ.
	/// </summary>
	/// <param name="time">Time.</param>
	/// <param name="nextPositionX">Next position x.</param>
	/// <param name="callback">Callback.</param>
	public void PlayEscapeAnimation( float time, float nextPositionX, float jumpPositionY, Action callback = null )
	{
		// Jump is played with playDefault false, so it does not chain back to the default motion
		// while the monster is moving.
		PlayAnimation( eAnim.Jump, null, false );
		
		onCompleteEscapeCallback = callback;
		// The start position is taken when the call is made; y is kept as the baseline of the arc.
		startEscapePosition = this.transform.localPosition;
		nextEscapePositionX = nextPositionX;
		jumpEscapePositionY = jumpPositionY;
		
		// iTween calls the named handlers on this GameObject by string, so renaming them cuts the
		// link; val goes from 0 to 1 over time seconds with cubic ease-out.
		iTween.ValueTo( this.gameObject,
					iTween.Hash( "from", 0.0f,
								"to", 1.0f,
								"time", time,
								"islocal", true,
								"onupdate", "OnUpdateEscapeAnimation",
								"oncomplete", "OnCompleteEscapeAnimation",
								"easetype", iTween.EaseType.EaseOutCubic ) );
	}
	
	/// <summary>
	/// Raises the update escape animation event.
	/// </summary>
	/// <param name="val">Value.</param>
	private void OnUpdateEscapeAnimation( float val )
	{
		// x moves linearly in val from the start x to nextEscapePositionX, and the easing comes
		// from the tween.
		float nextPositionX = Mathf.Lerp( startEscapePosition.x, nextEscapePositionX, val );
		
		float angle = Mathf.Lerp( 0.0f, 180f, val );
		// The height follows sin over 0 to 180 degrees and peaks at val 0.5; for example, with a
		// jump of 20, y is start y plus 20 at val 0.5 and back at start y at val 1.
		float jumpPositionY = startEscapePosition.y + ( jumpEscapePositionY * Mathf.Sin( angle * Mathf.Deg2Rad ) );
		
		// z is forced to 0 on every update.
		Vector3 nextPosition = new Vector3( nextPositionX, jumpPositionY, 0.0f );
		this.transform.localPosition = nextPosition;
		UpdatePosition();
	}
	
	/// <summary>
	/// Raises the complete escape animation event.
	/// </summary>
	private void OnCompleteEscapeAnimation()
	{
		// The final position is written explicitly: the target x at the starting y.
		Vector3 nextPosition = new Vector3( nextEscapePositionX, startEscapePosition.y, 0.0f );
		this.transform.localPosition = nextPosition;
		
		if( onCompleteEscapeCallback != null )
		{
			// This field is also used by PlayBugAnimation, and it is not cleared after the call.
			onCompleteEscapeCallback();
		}

		UpdatePosition();
	}
	
	/// <summary>
	/// モンスターアピア.
	/// </summary>
	/// <param name="time">Time.</param>
	/// <param name="startPositionX">Start position X.</param>
	/// <param name="callback">Callback.</param>
	public void PlayAppearAnimation( float time, float startPositionX, float jumpPositionY, Action callback = null )
	{
		PlayAnimation( eAnim.Jump, null, false );
		
		// A callback still pending from an earlier appear or transform effect runs before it is
		// replaced, so its caller is still notified.
		if( onCompleteAppearCallback != null )
		{
			onCompleteAppearCallback();
		}
		
		onCompleteAppearCallback = callback;
		// The monster's current position is the destination. Only the x of startAppearPosition is
		// read by the update handler.
		finishAppearPosition = this.transform.localPosition;
		startAppearPosition = Vector3.zero;
		startAppearPosition.x = startPositionX;
		jumpAppearPositionY = jumpPositionY;
		
		iTween.ValueTo( this.gameObject,
		               iTween.Hash( "from", 0.0f,
		            			   "to", 1.0f,
		            			   "time", time,
		            			   "islocal", true,
		            			   "onupdate", "OnUpdateAppearAnimation",
		            			   "oncomplete", "OnCompleteAppearAnimation",
		            			   "easetype", iTween.EaseType.EaseOutCubic ) );
	}
	
	/// <summary>
	/// Raises the update appear animation event.
	/// </summary>
	/// <param name="val">Value.</param>
	private void OnUpdateAppearAnimation( float val )
	{
		// Same arc as the escape effect, but the baseline y is the finish position's y, for
		// example finish y 0 with a jump of 30 gives y 30 at val 0.5.
		float nextPositionX = Mathf.Lerp( startAppearPosition.x, finishAppearPosition.x, val );
		
		float angle = Mathf.Lerp( 0.0f, 180f, val );
		float jumpPositionY = finishAppearPosition.y + ( jumpAppearPositionY * Mathf.Sin( angle * Mathf.Deg2Rad ) );
		
		Vector3 nextPosition = new Vector3( nextPositionX, jumpPositionY, 0.0f );
		this.transform.localPosition = nextPosition;
		UpdatePosition();
	}
	
	/// <summary>
	/// Raises the complete appear animation event.
	/// </summary>
	private void OnCompleteAppearAnimation()
	{
		this.transform.localPosition = finishAppearPosition;
		
		// The default motion starts before the callback, so the callback can still replace it.
		PlayDefaultAnimation();
		
		if( onCompleteAppearCallback != null )
		{
			onCompleteAppearCallback();
		}
		// Cleared after running so a later effect or OnDestroy does not call it a second time.
		onCompleteAppearCallback = null;
		UpdatePosition();
	}


	// V1.00 パイプアピア用.
	public void PlayAppearFromPipeAnimation( float time, float width, eDirection direction, Action callback = null, bool isRotate = false)
	{
		// A pending appear callback runs before being replaced, as in PlayAppearAnimation.
		if( onCompleteAppearCallback != null )
		{
			onCompleteAppearCallback();
		}
		
		onCompleteAppearCallback = callback;
		finishAppearPosition = this.transform.localPosition;
		startAppearPosition = this.transform.localPosition;

		// The start is offset by width from the current position in the given direction; any other
		// direction leaves start equal to finish.
		if( direction == eDirection.Up )
		{
			startAppearPosition.y += width;
		}
		else if( direction == eDirection.Down )
		{
			startAppearPosition.y -= width;
		}
		else if( direction == eDirection.Left )
		{
			startAppearPosition.x -= width;	
		}
		else if( direction == eDirection.Right )
		{
			startAppearPosition.x += width;		
		}

		// The monster jumps to the start point at half scale before the tween begins.
		this.transform.localPosition = startAppearPosition;


		float startScale = 0.5f;
		this.transform.localScale = new Vector3( startScale, startScale, 1f );
				
		// 管を破った瞬間にモンスターの向きを変える
		if( isRotate )
		{
			// The angle points from the start to the finish, plus 90 degrees; for example, a Down
			// start sits width below the finish, so Atan2 gives 90 and the rotation is 180.
			float angle = Mathf.Atan2( ( finishAppearPosition.y - this.transform.localPosition.y ), 
		                          ( finishAppearPosition.x - this.transform.localPosition.x ) ) * Mathf.Rad2Deg + 90f;
			
			this.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, angle);
		}
		
		iTween.ValueTo( this.gameObject,
		               iTween.Hash(	"from", 0.0f,
		            				"to", 1.0f,
		            				"time", time,
		            				"islocal", true,
		            				"onupdate", "OnUpdateAppearFromPipeAnimation",
		            				"oncomplete", "OnCompleteAppearFromPipeAnimation",
		            				"easetype", iTween.EaseType.EaseOutCubic ) );
	}
	
	
	/// <summary>
	/// Raises the update appear animation event.
	/// </summary>
	/// <param name="val">Value.</param>
	private void OnUpdateAppearFromPipeAnimation( float val )
	{
		// Position and scale are interpolated together; at val 0.5 the scale is 0.75.
		this.transform.localPosition = Vector3.Lerp( startAppearPosition, finishAppearPosition, val );
		
		float startScale = 0.5f;
		float scale = Mathf.Lerp( startScale, 1f, val );
		this.transform.localScale = new Vector3(scale, scale, 1f);
		
		UpdatePosition();
	}
	
	/// <summary>
	/// Raises the complete appear animation event.
	/// </summary>
	private void OnCompleteAppearFromPipeAnimation()
	{
		this.transform.localPosition = finishAppearPosition;
		this.transform.localScale = new Vector3( 1f, 1f, 1f );
		
		PlayDefaultAnimation();
		
		if( onCompleteAppearCallback != null )
		{
			onCompleteAppearCallback();
		}
		onCompleteAppearCallback = null;

		// The rotation set for isRotate is undone only here, after the callback has run.
		this.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f);

		UpdatePosition();
	}

	/// <summary>
	/// Transform演出再生
	/// </summary>
	public void PlayTransformAnimation( Action callback, bool isPlayBugEffect = true, float delay = 0.0f )
	{
		// A pending appear callback runs before being replaced, as in the other appear effects.
		if( onCompleteAppearCallback != null )
		{
			onCompleteAppearCallback();
		}
		
		onCompleteAppearCallback = callback;

		// Transform演出の待機delay.
		onCompleteFinishTransformationDelay = delay;
		
		if( isPlayBugEffect == true )
		{
			// The BugSlime1 SS object loaded here is released in
			// DelayOnCompleteTransformAnimation, which lowers the same reference key.
			GameObject bugObject 
				= DRAssetBundleManager.GetInstance().LoadSpriteStudioObject( SS_PREF_ADDRESS + "BugSlime1", "MonsterView_BugSlime1" );
			GameObject bug1 = NGUITools.AddChild( ssPlayerOffset, bugObject );
			ssPartsRootTransformation = bug1.GetComponent<Script_SpriteStudio_PartsRoot>();
			
			Vector3 ssPosition = ssPartsRootTransformation.transform.localPosition;
			ssPosition.z = -1f;
			ssPartsRootTransformation.transform.localPosition = ssPosition;
			
			// The Change_1 clip of the effect is played with a play count of 1.
			int indexNo = ssPartsRootTransformation.AnimationGetIndexNo( "Change_1" );
			ssPartsRootTransformation.AnimationPlay( indexNo, 1 );
		}
		
		// The monster starts half a tile lower and almost flat, then rises while growing; for
		// example, a tile height of 64 starts it 32 below its resting point.
		float adjustTileSize = MapView.GetTileSize().y;

		startAppearPosition = this.transform.localPosition;
		startAppearPosition.y -= adjustTileSize / 2f;
		finishAppearPosition = this.transform.localPosition;

		this.transform.localPosition = startAppearPosition;
		this.transform.localScale = new Vector3(1f, 0.01f, 1f);

		// A fixed 0.66 seconds with linear easing.
		float time = 0.66f;
		
		iTween.ValueTo( this.gameObject,
		               iTween.Hash(	"from", 0.0f,
		            				"to", 1.0f,
		            				"time", time,
		            				"islocal", true,
		            				"onupdate", "OnUpdateTransformAnimation",
		            				"oncomplete", "OnCompleteTransformAnimation",
		            				"easetype", iTween.EaseType.Linear ) );
	}
	
	/// <summary>
	/// Transform演出更新イベント.
	/// </summary>
	/// <param name="val">Value.</param>
	private void OnUpdateTransformAnimation( float val )
	{
		float startScale = 0.01f;
		float scale = Mathf.Lerp( startScale, 1f, val );
		
		this.transform.localPosition = Vector3.Lerp( startAppearPosition, finishAppearPosition, val );
		this.transform.localScale = new Vector3(1f, scale, 1f);
		
		UpdatePosition();
	}
	
	/// <summary>
	/// Transform演出終了イベント.
	/// </summary>
	private void OnCompleteTransformAnimation()
	{
		// iTween's complete handler cannot wait, so a coroutine adds the delay.
		StartCoroutine( DelayOnCompleteTransformAnimation() );
	}
	
	private IEnumerator DelayOnCompleteTransformAnimation()
	{
		// With a delay of 0 or less, the final state is set without waiting.
		if( onCompleteFinishTransformationDelay > 0.0f )
		{
			yield return new WaitForSeconds(onCompleteFinishTransformationDelay);
		}
		
		this.transform.localPosition = finishAppearPosition;
		this.transform.localScale = new Vector3(1f, 1f, 1f);
		
		// Only present when isPlayBugEffect was true; destroying it and lowering the reference
		// count match the load in PlayTransformAnimation.
		if( ssPartsRootTransformation != null )
		{
			Destroy( ssPartsRootTransformation.gameObject );
			ssPartsRootTransformation = null;
			DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter
				( SS_PREF_ADDRESS + "BugSlime1", "MonsterView_BugSlime1" );
		}
		
		// Unlike the appear effects, this callback runs before the default motion is started.
		if( onCompleteAppearCallback != null )
		{
			onCompleteAppearCallback();
		}
		onCompleteAppearCallback = null;
		
		PlayDefaultAnimation();
		UpdatePosition();
	}

	/// <summary>
	/// Drop演出再生.
	/// モンスターの足場が消えた時に、空から降ってくる演出.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void PlayDropAnimation( Action callback)
	{
		// A one-shot smoke particle prefab is loaded from resources and placed at the monster's
		// local origin.
		GameObject showTrap = FileUtility.LoadResource( "Particles/SmokeParticle00_NoLoop" ) as GameObject;
		GameObject showTrapEffect = NGUITools.AddChild( this.gameObject, showTrap);
		showTrapEffect.transform.localPosition = Vector3.zero;
		
		ParticleSystem[] anyChild = showTrapEffect.GetComponentsInChildren< ParticleSystem >();
		
		if( anyChild != null )
		{
			foreach( ParticleSystem child in anyChild )
			{
				// Each particle renderer gets its own material with a render queue one above the
				// character's draw offset plus BASE_CHARACTER_RENDER_QUEUE, so the smoke draws
				// after the character. The offset is taken from ArrayListMeshDraw when that
				// exists.
				Material anyMat = new Material( child.GetComponent<Renderer>().material );
				if( ssView.ArrayListMeshDraw != null )
				{
					anyMat.renderQueue = ssView.ArrayListMeshDraw.OffsetDrawQueue + BASE_CHARACTER_RENDER_QUEUE + 1;
				}
				else
				{
					anyMat.renderQueue = ssView.OffsetDrawQueue + BASE_CHARACTER_RENDER_QUEUE + 1;
				}							
				child.GetComponent<Renderer>().material = anyMat;
				
				child.Play();
			}
		}
		
		// Reuses the transform effect without the bug object and with a 1 second delay; the smoke
		// is destroyed after the caller's callback.
		PlayTransformAnimation(() => 
		                       {
								if( callback != null )
								{
									callback();
								}
								Destroy( showTrapEffect );
								showTrapEffect = null;
								return;
							}, false, 1f);
	}
	
	#region バグ演出用.
	/// <summary>
	/// Bug演出再生.
	/// </summary>
	/// <param name="callback">Callback.</param>
	private void PlayBugAnimation( Action callback )
	{
		// Hitofude is not the idle motion, so this overload chains it back to the default motion.
		PlayAnimation( eAnim.Hitofude );
		// This shares the escape callback field, so starting an escape at the same time would
		// overwrite it.
		onCompleteEscapeCallback = callback;

		AddParticle( "BugDieEffect00", true, "Top" );

		float time = 0.3f;
		iTween.ValueTo( this.gameObject,
		               iTween.Hash(	"from", 0.0f,
		            				"to", 1.0f,
		            				"time", time,
		            				"islocal", true,
		            				"onupdate", "OnUpdateBugAnimation",
		            				"oncomplete", "OnCompleteBugAnimation",
		            				"easetype", iTween.EaseType.EaseInCubic ) );
	}

	/// <summary>
	/// Bug演出更新イベント.
	/// </summary>
	/// <param name="val">Value.</param>
	private void OnUpdateBugAnimation( float val )
	{
		// Five full turns (1800 degrees) while shrinking to 0.01, with ease-in so the motion
		// speeds up toward the end.
		float angle = Mathf.Lerp( 0.0f, 1800f, val );
		float scale = Mathf.Lerp( 1f, 0.01f, val );
		
		ssPartsRoot.transform.localScale = new Vector3(scale, scale, 1f);
		ssPartsRoot.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, angle);
	}
	
	/// <summary>
	/// Bug演出終了イベント.
	/// </summary>
	private void OnCompleteBugAnimation()
	{
		// Hiding the SS root makes later PlayAnimation calls return at once, running only their
		// callbacks.
		ssPartsRoot.gameObject.SetActive( false );
		StartCoroutine( RemoveBugAnimation() );
	}
	
	private IEnumerator RemoveBugAnimation()
	{
		// Waits 0.25 seconds after hiding before the particles are removed and the callback runs.
		float delay = 0.25f;
		yield return new WaitForSeconds(delay);
		
		RemoveParticle( 0.0f, 0.0f );

		if( onCompleteEscapeCallback != null )
		{
			onCompleteEscapeCallback();
		}
	}
	#endregion バグ演出用.

	/// <summary>
	/// タッチイベントのコールバックを設定.
	/// </summary>
	/// <param name="target">ターゲットニコンポーネント.</param>
	/// <param name="functionName">ファンクション名.</param>
	public void SetTouchCallback( GameObject target, string functionName )
	{
		// buttonMessage is cached in InitMonsterView, so it is null before that call or when the
		// component is missing.
		if( buttonMessage == null )
		{
			Debug.LogError( "MonsterView SetTouchCallback buttonMessage is null" );
			return;
		}

		// NGUI's UIButtonMessage sends functionName to target when the monster is clicked.
		buttonMessage.target = target;
		buttonMessage.functionName = functionName;
	}

	/// <summary>
	/// タッチイベントのオン/オフ.
	/// </summary>
	/// <param name="isActive">オン/オフ</param>
	public void SetActiveTouchEvent( bool isActive )
	{
		if( buttonCollider == null )
		{
			Debug.LogError( "MonsterView SetActiveTouchEvent buttonCollider is null" );
			return;
		}

		// Turning the collider off stops the monster from receiving touches.
		buttonCollider.enabled = isActive;
	}

	/// <summary>
	/// オブジェクトが破棄される時にコールバックを実行する.
	/// バトルモード終了直後なようにModalWindowが閉じられる場合があるので、
	/// この段階でコールバックを実行しておく.
	/// </summary>
	private void OnDestroy()
	{
		// The base cleanup runs first, then any pending appear or transform callback.
		base.OnDestroy();

		if( onCompleteAppearCallback != null )
		{
			onCompleteAppearCallback();
		}
		onCompleteAppearCallback = null;
	}
	#endregion
}
