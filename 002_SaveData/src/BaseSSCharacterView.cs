/*
 * Runs one character's on-map presentation, built from a SpriteStudio prefab that
 * InitBaseSSCharacterView loads as a child of ssPlayerOffset. The character's draw order follows
 * its map row, and it moves by iTween tweens or coroutines while status, buff and particle effects
 * are layered on top. Most position changes funnel through UpdatePosition, which moves the
 * attached HP bar and other views, recomputes the render queue and restacks the effect children.
 * Movement methods store a completion delegate that the iTween callbacks OnUpdate and OnComplete
 * read, so a new move replaces the pending callback of the previous one. Each SpriteStudio load
 * through the asset bundle manager records its path so OnDestroy can release one reference per
 * load, and InitBaseSSCharacterView must run first because most members dereference ssView,
 * ssPartsRoot or ssPlayerOffset.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BaseSSCharacterView : MonoBehaviour
{
	/// <summary>
	/// Direction of an attack lunge and suffix for directional move animations; None adds no offset
	/// and no suffix.
	/// </summary>
	public enum eDirection
	{
		None = 0,
		Up,
		Down,
		Left,
		Right
	}

	/// <summary>
	/// Default move duration in seconds; MoveTo and Parabola fall back to it when a caller passes a
	/// time of 0.
	/// </summary>
	[SerializeField]
	protected float speed = 0.06f;
	[SerializeField]
	private float attackTweenAmount = 5.0f;
	/// <summary>
	/// Lunge distance for a confused attack; PlayAttackTween uses it instead of attackTweenAmount
	/// when isConfuse is set, so the lunge reaches 32 units instead of 5.
	/// </summary>
	[SerializeField]
	private float confuseAttackTweenAmount = 32.0f;
	[SerializeField]
	private float attackTweenSpeed = 0.08f;
	/// <summary>
	/// Pause before the lunge starts; half of it is also subtracted from the duration of each lunge
	/// leg in ExeAttackTween and ExeFinishTween.
	/// </summary>
	[SerializeField]
	private float attackTweenDelay = 0.08f;
	[SerializeField]
	private float confuseAttackTweenSpeed = 0.2f;
	/// <summary>
	/// Extra hold at full lunge extension before returning, applied only when PlayAttackTween is
	/// called with isAvoid.
	/// </summary>
	[SerializeField]
	private float avoidTweenDelay = 0.2f;

	// スプライトスタジオのアセットデータ
	protected string SS_PREF_ADDRESS = "SpriteStudioFiles/Prefab/";
	// ステータス変化耐性エフェクトのアセットデータ
	protected string SS_PHASE_CHANGE_PREF_NAME = "SpriteStudioFiles/Prefab/StatusChangeDisplays";
	// パーティクルのアセットデータ
	protected string PARTICLE_ADDRESS = "Particles/";

	protected float DEFAULT_ANIMATION_SPEED = 1.0f;
	/// <summary>
	/// Render queue values here are absolute; offsets handed to the SpriteStudio draw manager are
	/// these values minus baseRanderQueue.
	/// </summary>
	public const int BASE_CHARACTER_RENDER_QUEUE = 3060;
	public const int ADD_CHARACTER_RENDER_QUEUE = 30;
	public const int ADD_FLYING_RENDER_QUEUE = 11;
	public const int ADD_DARKNESS_OVERLAY_RENDER_QUEUE = 171;
	public const int PARTICLE_RENDER_QUEUE = 3191;
	private const int MAX_BARRIER_EFFECT_COUNT = 3;
	protected const float MINI_HIT_DECREASE_SUB_OFFSET = -5.0f;
	protected const float MIDIUM_HIT_DECREASE_ADD_OFFSET = 7.0f;
	protected const float LARGE_HIT_DECREASE_ADD_OFFSET = 8.0f;
	protected const float XLARGE_HIT_DECREASE_ADD_OFFSET = 5.0f;
	/// <summary>
	/// Besides its name, this factor is what MoveTo multiplies the move time by for the
	/// metamorphosis escape move, making it 1.5 times as long.
	/// </summary>
	protected const float XLARGE_HIT_DECREASE_MUL_SCALE = 1.5f;
	protected const float XXL_HIT_DECREASE_ADD_OFFSET = 18.0f;
	protected const float XXXL_HIT_DECREASE_ADD_OFFSET = 38.0f;

	/// <summary>
	/// Parent of the character sprite and most effect children; the attack lunge moves its local
	/// position, and SetScale and GetScale work on its scale.
	/// </summary>
	[SerializeField]
	protected GameObject ssPlayerOffset = null;
	[SerializeField]
	protected GameObject hitDecreasePhaseChangeOffset = null;
	[SerializeField]
	protected GameObject slipDamagePhaseChangeOffset = null;
	[SerializeField]
	protected GameObject stopActionPhaseChangeOffset = null;

	/// <summary>
	/// Completion callback of the current MoveTo, Parabola or Bounce; each new move overwrites it,
	/// and OnComplete calls it with the move's name.
	/// </summary>
	protected System.Action<string> didFinishActionDelegate = null;

	protected System.Action onCompleteAttackTweenAnimation = null;
	protected System.Action onCompleteFallAnimation = null;

	/// <summary>
	/// Lunge distance and speed chosen when PlayAttackTween starts, read by both tween legs so the
	/// outward and return moves match.
	/// </summary>
	protected float currentAttackTweenAmount;
	protected float currentAttackTweenSpeed;

	protected GameObject ssPref = null;
	protected Script_SpriteStudio_DrawManagerView ssView = null;
	protected Script_SpriteStudio_PartsRoot ssPartsRoot = null;
	protected Script_SpriteStudio_PartsRoot ssPartsRootPhysicsDefense = null;			// 物理耐性
	protected Script_SpriteStudio_PartsRoot ssPartsRootMetamorphosis = null;			// 特殊状態敵化（プリズム）
	protected Script_SpriteStudio_PartsRoot ssPartsRootGhost = null;					// 特殊状態敵化（レイス）
	protected Script_SpriteStudio_PartsRoot ssPartsRootSmall = null;					// 特殊状態敵化（スモール）
	protected Script_SpriteStudio_PartsRoot ssPartsRootIce = null;						// 状態異常氷
	protected Script_SpriteStudio_PartsRoot ssPartsRootPrison = null;					// 状態異常牢獄（逆さ）
	protected GameObject falconEffectObject = null;										// バフ効果ファルコン
	protected GameObject falconEffect2Object = null;									// バフ効果ファルコン2
	protected CriticalNoticeEffectView bruteForceEffectView = null;						// パーティクル拡張 攻撃力アップ
	protected CriticalNoticeEffectView bruteForce2EffectView = null;					// パーティクル拡張 攻撃力アップ2
	protected GameObject removeIceEffectObject;
	protected GameObject removePrisonEffectObject;
	protected Script_SpriteStudio_PartsRoot ssPartsRootUnique = null;					// 固有ギミック
	protected Script_SpriteStudio_PartsRoot ssDarknessOverlayPartsRoot = null;			//暗闇オーバーレイシャドウ
	protected string ssDarknessOverlayPartsName = null;									//暗闇オーバーレイシャドウ
	protected Script_SpriteStudio_PartsRoot ssPartsRootFallAnimation = null;			// 落下演出
	protected Script_SpriteStudio_PartsRoot ssPartsRootCharaEffect = null;				// キャラエフェクト
	protected GameObject rotateEffectRootObject = null;

	/// <summary>
	/// Captured in InitBaseSSCharacterView; defaultTweenPosition is the rest point of the lunge and
	/// is moved by SetScale, while scale and rotation are restored after the fall, homerun and
	/// vacuum effects and are refreshed when those effects start.
	/// </summary>
	protected Vector3 defaultOffsetPosition;
	protected Vector3 defaultTweenPosition;
	protected Vector3 defaultLocalScale;
	protected Quaternion defaultLocalRotation;
	protected eDirection attackTweenDirection;
	protected GameObject hitDecreasePhaseChangeObject = null;
	protected GameObject slipDamagePhaseChangeObject = null;
	protected GameObject stopActionPhaseChangeObject = null;
	protected GameObject particleObject = null;
	/// <summary>
	/// State shared between the roll, shake and metamorphosis escape animations and their iTween
	/// update and completion handlers, written when each animation starts.
	/// </summary>
	protected Vector2 rollAnimationPivot;
	protected float rollAnimationRadius;
	protected System.Action onCompleteRollAnimation = null;
	protected System.Action onCompleteShakeAnimation = null;
	protected Vector2 startAnimationPosition;
	protected Vector2 nextAnimationPosition;
	protected System.Action onCompleteAnimation = null;

	protected HPBarView hpBarView = null;
	protected DoorTextView timeCountView = null;
	private PlayerTempItemView tempItemView = null;
	private PlayerTempStarView tempStarView = null;
	protected DarknessFloorView darknessFloorView = null;
	/// <summary>
	/// Slot in darknessFloorView reserved once, on the first SetDarknessFloorView call with a
	/// non-null view.
	/// </summary>
	protected int darknessCircleIndex = 0;
	protected float darknessCircleRange;
	/// <summary>
	/// Queue value of SpriteStudio's draw queue kind at index 5, read again before it is used;
	/// offsets sent to ssView are absolute queues minus this value, and queues read back add it
	/// again.
	/// </summary>
	protected int baseRanderQueue = 0;

	/// <summary>
	/// Holds an animation's original FrameEnd only while an override from SetAnimationFrameEnd is
	/// active.
	/// </summary>
	protected Dictionary<string, int> defaultFrameEndDictionary = new Dictionary<string, int>();	// アニメーションFrameEnd保存用

	// 使用中のオブジェクトの参照カウンタを外すために保持
	protected List<string> referenceSSObjectPathList = new List<string>();

	private GameObject effectObject = null;
	private CriticalNoticeEffectView criticalNoticeEffectView = null;
	private CriticalNoticeEffectView powerUpSkillEffectView = null;
	protected string particleEffectSize = null;
	protected GameObject attachEffectObject = null;
	/// <summary>
	/// When MoveTo or Parabola sets this flag, each tween update computes the draw order from the
	/// destination nextMoveToPosition instead of the current position.
	/// </summary>
	private bool isForceSetRenderQueue = false;
	private Vector2 nextMoveToPosition;
	/// <summary>
	/// Set when a caller pins an explicit render queue for a move; OnUpdate then skips
	/// UpdatePosition so the pinned queue is not recomputed, and OnComplete clears the flag.
	/// </summary>
	private bool isForceSkipUpdatePosition = false;
	protected bool isFlightType = false;
	protected float animationSpeed;
	protected bool isQuickIdleAnimation;
	protected bool isRevarseAnimation;
	/// <summary>
	/// Extra amount added to ADD_CHARACTER_RENDER_QUEUE for each map row, changing how far apart
	/// rows are in draw order.
	/// </summary>
	protected int addRenderQueue = 0;
	protected MonsterMasterData.eMonsterSize monsterSize;
	/// <summary>
	/// Final scale of the vacuum animation, lerped from defaultLocalScale.x by
	/// UpdatePlayVacuumAnimation.
	/// </summary>
	private float vacuumAnimationToScale;

	/// <summary>
	/// Sets up the draw manager, loads the prefab and captures the rest transforms; it must run
	/// before any method that touches ssView, ssPartsRoot or ssPlayerOffset.
	/// </summary>
	protected void InitBaseSSCharacterView(string prefName, string attachEffectPath = null, string attachEffectParts = null)
	{
		// The draw manager is added to this object, so the sprite and its queue offset live here
		// rather than on the prefab instance.
		ssView = gameObject.AddComponent<Script_SpriteStudio_DrawManagerView>();
	
		// A MeshFilter and MeshRenderer are added only when no MeshRenderer exists yet, so a
		// prepared object is not given a second pair.
		if( gameObject.GetComponent<MeshRenderer>() == null )
		{
			gameObject.AddComponent<MeshFilter>( );
			gameObject.AddComponent<MeshRenderer>( );
		}

		referenceSSObjectPathList.Clear();

		// 基準値チェック
		baseRanderQueue = Library_SpriteStudio.DrawManager.ValueKindDrawQueue[5];

		// The initial offset places the character at BASE_CHARACTER_RENDER_QUEUE;
		// UpdateRenderQueue later adds the per-row step to it.
		ssView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;
		ssView.OffsetDrawQueue = BASE_CHARACTER_RENDER_QUEUE - baseRanderQueue;

		// スプライトスタジオのプレファブを準備
		string ssPrefPass = SS_PREF_ADDRESS + prefName;
		// The second argument tags the reference; OnDestroy and the move coroutine rebuild the
		// same tag from the path when they release it.
		ssPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(ssPrefPass, "BaseSSCharacterView_" + ssPrefPass);
		// The path is recorded even if the load returned null, so OnDestroy releases it as well as
		// the fallback prefab's path.
		referenceSSObjectPathList.Add(ssPrefPass);

		// When the requested prefab does not load, BugSlime1 is loaded instead, so the rest of
		// setup still has a prefab to instantiate.
		if( ssPref == null )
		{
			Debug.LogError("BaseSSCharacterView InitBaseSSCharacterView ssPref is null. prefPass:"+ssPrefPass );
			ssPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(SS_PREF_ADDRESS + "BugSlime1", "BaseSSCharacterView_" + SS_PREF_ADDRESS + "BugSlime1");
			referenceSSObjectPathList.Add(SS_PREF_ADDRESS + "BugSlime1");
		}

		// The prefab is instantiated under ssPlayerOffset, and ssPartsRoot is taken from that
		// instance for all later animation calls.
		GameObject playerObj = NGUITools.AddChild(ssPlayerOffset, ssPref);
		ssPartsRoot = playerObj.GetComponent<Script_SpriteStudio_PartsRoot>();
		if(!string.IsNullOrEmpty(attachEffectPath))
		{
			AddAttachEffect(attachEffectPath, attachEffectParts);
		}

		// Rest transforms are read after the instance is attached, and the per-character flags are
		// reset so a second init starts from defaults.
		defaultOffsetPosition = ssPlayerOffset.transform.localPosition;
		defaultTweenPosition = defaultOffsetPosition;
		defaultLocalScale = transform.localScale;
		defaultLocalRotation = transform.localRotation;
		isFlightType = false;
		animationSpeed = DEFAULT_ANIMATION_SPEED;
		monsterSize = MonsterMasterData.eMonsterSize.Small;
		isQuickIdleAnimation = false;
		isRevarseAnimation = false;
		addRenderQueue = 0;
	}

	/// <summary>
	/// Resyncs everything tied to the character's position; it runs after SetPosition, during tween
	/// updates, and when an effect is added so the new part gets its depth and queue at once.
	/// </summary>
	public void UpdatePosition()
	{
		// Each attached view is placed at the character's local x and y; views that are not set
		// are skipped.
		if( hpBarView != null ) hpBarView.SetPosition( transform.localPosition.x, transform.localPosition.y ); 
		if( timeCountView != null ) timeCountView.SetPosition( transform.localPosition.x, transform.localPosition.y );
		if( tempItemView != null ) tempItemView.SetPosition( transform.localPosition.x, transform.localPosition.y );
		if( tempStarView != null ) tempStarView.SetPosition( transform.localPosition.x, transform.localPosition.y );
		if( darknessFloorView != null ) darknessFloorView.UpdateDarknessCircleWithIndex(darknessCircleIndex, transform.localPosition, darknessCircleRange);
		
		// The row-based queue is recomputed first; the flight bump and the overlay queues below
		// build on that value.
		UpdateRenderQueue();

		// スプライトの高さオフセットを調整して飛行フラグあれば見た目に見て手前に表示する
		if( isFlightType == true )
		{
			// Flying characters draw 11 above their row value; with a mesh draw list the queue is
			// reapplied through RenderQueueSet, otherwise the stored offset is raised directly.
			if( ssView.ArrayListMeshDraw != null )
			{
				ssView.RenderQueueSet( Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT, ssView.ArrayListMeshDraw.OffsetDrawQueue + ADD_FLYING_RENDER_QUEUE );
			}
			else
			{
				ssView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;
				ssView.OffsetDrawQueue += ADD_FLYING_RENDER_QUEUE;
			}
		}

		// Overlay parts are given fixed z depths under ssPlayerOffset on each update: the barrier
		// at -20, ice, prison and oil at -1, and the special forms and chara effect at 0.
		if( ssPartsRootPhysicsDefense != null )
		{
			Vector3 localPos = ssPartsRootPhysicsDefense.transform.localPosition;
			localPos.z = -20.0f;
			ssPartsRootPhysicsDefense.transform.localPosition = localPos;
		}

		if( ssPartsRootMetamorphosis != null )
		{
			Vector3 localPos = ssPartsRootMetamorphosis.transform.localPosition;
			localPos.z = 0.0f;
			ssPartsRootMetamorphosis.transform.localPosition = localPos;
		}

		if( ssPartsRootGhost != null )
		{
			Vector3 localPos = ssPartsRootGhost.transform.localPosition;
			localPos.z = 0.0f;
			ssPartsRootGhost.transform.localPosition = localPos;
		}

		if( ssPartsRootSmall != null )
		{
			Vector3 localPos = ssPartsRootSmall.transform.localPosition;
			localPos.z = 0.0f;
			ssPartsRootSmall.transform.localPosition = localPos;
		}

		if( ssPartsRootIce != null )
		{
			Vector3 localPos = ssPartsRootIce.transform.localPosition;
			localPos.z = -1.0f;
			ssPartsRootIce.transform.localPosition = localPos;
		}

		if( ssPartsRootPrison != null )
		{
			Vector3 localPos = ssPartsRootPrison.transform.localPosition;
			localPos.z = -1.0f;
			ssPartsRootPrison.transform.localPosition = localPos;
		}

		if( falconEffectObject != null )
		{
			// The falcon particles take a queue one above the character's current absolute queue
			// and are played again on each update, so they follow the character as its row
			// changes.
			ParticleSystem falconEffect = falconEffectObject.GetComponentInChildren<ParticleSystem>();
			if( falconEffect != null )
			{
				Material mat = falconEffect.GetComponent<Renderer>().material;
				if(ssView.ArrayListMeshDraw != null)
				{
					mat.renderQueue = ssView.ArrayListMeshDraw.OffsetDrawQueue + baseRanderQueue + 1;
				}
				else
				{
					mat.renderQueue = ssView.OffsetDrawQueue + baseRanderQueue + 1;
				}
				falconEffect.GetComponent<Renderer>().material = mat;
				falconEffect.Play();
			}
		}

		if( falconEffect2Object != null )
		{
			// The second falcon effect gets the same queue as the first, one above the character.
			ParticleSystem falconEffect2 = falconEffect2Object.GetComponentInChildren<ParticleSystem>();
			if( falconEffect2 != null )
			{
				Material mat = falconEffect2.GetComponent<Renderer>().material;
				if(ssView.ArrayListMeshDraw != null)
				{
					mat.renderQueue = ssView.ArrayListMeshDraw.OffsetDrawQueue + baseRanderQueue + 1;
				}
				else
				{
					mat.renderQueue = ssView.OffsetDrawQueue + baseRanderQueue + 1;
				}
				falconEffect2.GetComponent<Renderer>().material = mat;
				falconEffect2.Play();
			}
		}

		if( ssPartsRootUnique != null )
		{
			Vector3 localPos = ssPartsRootUnique.transform.localPosition;
			localPos.z = -1.0f;
			ssPartsRootUnique.transform.localPosition = localPos;
		}

		if( ssPartsRootCharaEffect != null )
		{
			Vector3 localPos = ssPartsRootCharaEffect.transform.localPosition;
			localPos.z = 0.0f;
			ssPartsRootCharaEffect.transform.localPosition = localPos;
		}

		// The darkness overlay has its own draw manager on its parent object, set 171 above the
		// character's offset; with a character offset of 100 the overlay's offset becomes 271.
		if( ssDarknessOverlayPartsRoot != null )
		{
			Script_SpriteStudio_DrawManagerView ssManagerView = ssDarknessOverlayPartsRoot.transform.parent.gameObject.GetComponent<Script_SpriteStudio_DrawManagerView>();
			if( ssManagerView != null )
			{
				int offsetRenderQueue = ssView.ArrayListMeshDraw == null ? ssView.OffsetDrawQueue : ssView.ArrayListMeshDraw.OffsetDrawQueue;
				if(ssManagerView.ArrayListMeshDraw != null)
				{
					ssManagerView.RenderQueueSet( Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT, offsetRenderQueue + ADD_DARKNESS_OVERLAY_RENDER_QUEUE );
				}
				else
				{
					ssManagerView.OffsetDrawQueue = offsetRenderQueue + ADD_DARKNESS_OVERLAY_RENDER_QUEUE;
				}
			}
		}
	}

	// 更新してるポジションから表示順を調整する
	private void UpdateRenderQueue(Vector2 targetPosition = default(Vector2))
	{
		// A target of exactly (0,0) equals the default, so it is replaced by the current position
		// and the origin itself cannot be passed as a destination.
		if( targetPosition == default(Vector2) )
		{
			targetPosition = new Vector2( transform.localPosition.x, transform.localPosition.y );
		}

		// モンスター表示優先度はプレイヤーは見れるように手前に表示するのでプラス
		float mapH = MapView.GetTileSize().y * Mathf.Floor( 2.5f );	// 画面下基準座標
		// Rows are counted down from two tile heights above zero; with 64-unit tiles, mapH is 128
		// and y of -64 gives tilePos 192 and tileNum 3.
		float tilePos = mapH - targetPosition.y;
		int tileNum = (int)Mathf.Floor( tilePos / MapView.GetTileSize().y );

		// With tileNum 3 and addRenderQueue 0 the offset is 3060 - base + 90, which is an absolute
		// queue of 3150, so lower rows draw later.
		if( ssView.ArrayListMeshDraw != null )
		{
			ssView.RenderQueueSet( Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT, BASE_CHARACTER_RENDER_QUEUE  - baseRanderQueue + ( ADD_CHARACTER_RENDER_QUEUE + addRenderQueue ) * tileNum );
		}
		else
		{
			ssView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;
			ssView.OffsetDrawQueue = BASE_CHARACTER_RENDER_QUEUE  - baseRanderQueue + ( ADD_CHARACTER_RENDER_QUEUE + addRenderQueue ) * tileNum;
		}
	}

	/// <summary>
	/// Returns the absolute queue, the draw manager's offset plus the freshly read base value;
	/// SetRenderQueue performs the opposite conversion.
	/// </summary>
	public int GetRenderQueue()
	{
		// 基準値チェック
		baseRanderQueue = Library_SpriteStudio.DrawManager.ValueKindDrawQueue[5];
		if( ssView.ArrayListMeshDraw != null )
		{
			return ssView.ArrayListMeshDraw.OffsetDrawQueue + baseRanderQueue;
		}
		else
		{
			return ssView.OffsetDrawQueue + baseRanderQueue;
		}
	}

	/// <summary>
	/// Takes an absolute queue; passing 3200 stores an offset of 3200 minus the base value, so a
	/// later GetRenderQueue returns 3200 again.
	/// </summary>
	public void SetRenderQueue(int renderQueue)
	{
		// 基準値チェック
		baseRanderQueue = Library_SpriteStudio.DrawManager.ValueKindDrawQueue[5];
		if( ssView.ArrayListMeshDraw != null )
		{
			ssView.RenderQueueSet( Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT, renderQueue - baseRanderQueue );
		}
		else
		{
			ssView.OffsetDrawQueue = renderQueue - baseRanderQueue;
		}
	}

	/// <summary>
	/// Returns the raw offset without the base value, the same number UpdatePosition uses when
	/// setting the overlay and falcon queues.
	/// </summary>
	public int GetOffsetDrawQueue()
	{
		if( ssView.ArrayListMeshDraw != null )
		{
			return ssView.ArrayListMeshDraw.OffsetDrawQueue;
		}
		else
		{
			return ssView.OffsetDrawQueue;
		}
	}

	public Script_SpriteStudio_DrawManagerView GetSSView()
	{
		return ssView;
	}

	public Script_SpriteStudio_PartsRoot GetSSPartsRoot()
	{
		return ssPartsRoot;
	}

	/// <summary>
	/// Only stored here; it takes effect at the next UpdatePosition or UpdateRenderQueue.
	/// </summary>
	public void SetAddRenderQueue(int add)
	{
		addRenderQueue = add;
	}

	/// <summary>
	/// Only stored here; the flight bump is applied by the next UpdatePosition.
	/// </summary>
	public void SetFlightType(bool flying)
	{
		isFlightType = flying;
	}

	/// <summary>
	/// The view must not be null, since its flags are set and it is positioned right away.
	/// </summary>
	public void SetHPBarView( HPBarView view, bool isShowHPLabel = false, bool isCenterHPLabel = true )
	{
		hpBarView = view;
		hpBarView.isShowHPLabel = isShowHPLabel;
		hpBarView.isCenterHPLabel = isCenterHPLabel;
		hpBarView.SetPosition( transform.localPosition.x, transform.localPosition.y );
	}

	public void SetTimeCountView( DoorTextView view )
	{
		timeCountView = view;
		timeCountView.SetPosition( transform.localPosition.x, transform.localPosition.y );
	}

	/// <summary>
	/// Only the first non-null view is kept and a circle slot is reserved once; later calls change
	/// only the range, and the range is stored even when no view is attached.
	/// </summary>
	public virtual void SetDarknessFloorView( DarknessFloorView view, float range )
	{
		if( darknessFloorView == null)
		{
			darknessFloorView = view;
			if(view != null)
			{
				darknessCircleIndex = view.GetEmptyCircleIndex();
			}
		}

		darknessCircleRange = range;
		UpdateDarknessCircleRange( range );
	}

	/// <summary>
	/// Without a floor view this does nothing, so the circle is redrawn only once a view has been
	/// attached.
	/// </summary>
	public void UpdateDarknessCircleRange( float range )
	{
		if( darknessFloorView != null )
		{
			darknessCircleRange = range;
			darknessFloorView.UpdateDarknessCircleWithIndex(darknessCircleIndex, transform.localPosition, darknessCircleRange);
		}
	}

	public float GetDarknessCircleRange()
	{
		return darknessCircleRange;
	}

	public bool HasDarknessFloorView()
	{
		return ( darknessFloorView != null );
	}

	//暗闇オーバーレイシャドウパーツ
	public void CreateDarknessOverlayObject( string prefName, bool isPlayStartAnim = false, Vector3 animPosition = default(Vector3), Vector3 animScale = default(Vector3), float animTime = 0 )
	{
		// An existing overlay is destroyed at once, without its exit animation, before the new one
		// is built.
		if( ssDarknessOverlayPartsRoot != null )
		{
			RemoveDarknessOverlayObject();
			Debug.LogWarning( "CreateDarknessOverlayObject ssDarknessOverlayPartsRoot is already exist." );
		}

		ssDarknessOverlayPartsName = prefName;

		//親オブジェクト作成
		GameObject parentObject = new GameObject(prefName);
		// The overlay gets its own parent with a draw manager and mesh, so UpdatePosition can give
		// it a queue separate from the character's.
		parentObject.layer = LayerMask.NameToLayer( "GameMain" );
		parentObject.transform.parent = ssPlayerOffset.transform;
		parentObject.transform.localPosition = Vector3.zero;
		parentObject.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		
		Script_SpriteStudio_DrawManagerView ssManagerView = parentObject.AddComponent<Script_SpriteStudio_DrawManagerView>();
		parentObject.AddComponent<MeshFilter>( );
		parentObject.AddComponent<MeshRenderer>( );
		ssManagerView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;

		//SSObject
		string ssPrefPass = SS_PREF_ADDRESS + prefName;
		GameObject inssPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(ssPrefPass, "BaseSSCharacterView_" + ssPrefPass);
		referenceSSObjectPathList.Add(ssPrefPass);

		GameObject obj = NGUITools.AddChild(parentObject, inssPref);
		ssDarknessOverlayPartsRoot = obj.GetComponent<Script_SpriteStudio_PartsRoot>();
		// UpdatePosition runs right away so the new overlay takes its queue before its first draw.
		UpdatePosition();

		//出現演出
		if( isPlayStartAnim == true )
		{
			// For the entrance the parent jumps to animPosition and animScale and eases back to
			// its origin and unit scale over animTime.
			Vector3 target = parentObject.transform.localPosition;
			Vector3 targetScale = parentObject.transform.localScale;
			parentObject.transform.localPosition = animPosition;
			parentObject.transform.localScale = animScale;
			iTween.MoveTo( parentObject, iTween.Hash( "x", target.x, "y", target.y, "time", animTime, "islocal", true, "easetype", iTween.EaseType.easeOutCubic ) );
			iTween.ScaleTo( parentObject, iTween.Hash( "x", targetScale.x, "y", targetScale.y, "time", animTime, "islocal", true, "easetype", iTween.EaseType.easeOutCubic ) );
		}
	}

	//暗闇オーバーレイシャドウパーツ
	public void RemoveDarknessOverlayObject( bool isPlayStartAnim = false, Vector3 animPosition = default(Vector3), Vector3 animScale = default(Vector3), float animTime = 0 )
	{
		// Any running entrance or exit tween on the overlay is stopped first, so the removal is
		// not overridden by an earlier tween.
		if( ssDarknessOverlayPartsRoot != null )
		{
			//演出キャンセル
			iTween.Stop( ssDarknessOverlayPartsRoot.transform.parent.gameObject );

			// Without animation the parent is destroyed at once and the name is cleared, so
			// GetSSDarknessOverlayPartsName returns null.
			if( isPlayStartAnim == false )
			{
				//削除
				GameObject.Destroy( ssDarknessOverlayPartsRoot.transform.parent.gameObject );
				ssDarknessOverlayPartsRoot = null;
				ssDarknessOverlayPartsName = null;
			}
			else
			{
				//消滅演出
				iTween.MoveTo( ssDarknessOverlayPartsRoot.transform.parent.gameObject, iTween.Hash( "x", animPosition.x, "y", animPosition.y, "time", animTime, "islocal", true, "easetype", iTween.EaseType.easeOutCubic ) );
				iTween.ScaleTo( ssDarknessOverlayPartsRoot.transform.parent.gameObject, iTween.Hash( "x", animScale.x, "y", animScale.y, "time", animTime, "islocal", true, "easetype", iTween.EaseType.easeOutCubic ) );
			
				// The delayed cleanup runs animTime plus one frame later, and only if the same
				// overlay is still set, so an overlay created during the exit is left in place.
				Script_SpriteStudio_PartsRoot overlayRoot = ssDarknessOverlayPartsRoot;
				QUABERENActionDelay.Action(animTime + Time.deltaTime).Play(() =>
					                                                      {
						if( ssDarknessOverlayPartsRoot != null && ssDarknessOverlayPartsRoot == overlayRoot )
						{
							iTween.Stop(ssDarknessOverlayPartsRoot.transform.parent.gameObject);
							GameObject.Destroy( ssDarknessOverlayPartsRoot.transform.parent.gameObject );							
							ssDarknessOverlayPartsRoot = null;
							ssDarknessOverlayPartsName = null;
						}
					}
				);
			}
		}
	}

	public string GetSSDarknessOverlayPartsName()
	{
		return ssDarknessOverlayPartsName;
	}

	public PlayerTempItemView GetTempItemView()
	{
		return tempItemView;
	}

	public void SetTempItemView( PlayerTempItemView view )
	{
		tempItemView = view;
		tempItemView.SetPosition( transform.localPosition.x, transform.localPosition.y );
	}

	public PlayerTempStarView GetTempStarView()
	{
		return tempStarView;
	}

	public void SetTempStarView( PlayerTempStarView view )
	{
		tempStarView = view;
		tempStarView.SetPosition( transform.localPosition.x, transform.localPosition.y );
	}
	
	/// <summary>
	/// The current world z is kept so the collider used for bomb range stays at its depth while x
	/// and y follow the map.
	/// </summary>
	public void SetPosition( Vector2 p )
	{
		// 一応CupsuleColliderは爆弾レンジ用に所持しているため2Dでも位置移動させておく
		gameObject.transform.localPosition = new Vector3( p.x, p.y, gameObject.transform.position.z );
		UpdatePosition();
	}

	/// <summary>
	/// Unlike SetPosition this does not call UpdatePosition, so views and draw order catch up only
	/// at the next update.
	/// </summary>
	public void SetGlobalPosition( Vector2 p )
	{
		// 一応CupsuleColliderは爆弾レンジ用に所持しているため2Dでも位置移動させておく
		gameObject.transform.position = new Vector3( p.x, p.y, gameObject.transform.position.z );
	}
	
	/// <summary>
	/// Moves linearly at the default speed without facing rotation; isMetamorphosis switches to the
	/// curved escape move.
	/// </summary>
	public void MoveTo( Vector2 p, Action<string> callback, bool isMetamorphosis = false, string animationInfo = null, string afterActionName = null, Action<string> afterActionCallback = null )
	{
		MoveTo(p, callback, iTween.EaseType.linear, this.speed, false, isMetamorphosis, animationInfo: animationInfo, afterActionName: afterActionName, afterActionCallback: afterActionCallback);
	}

	/// <summary>
	/// Eased move at the default speed with no rotation, metamorphosis curve or animation info.
	/// </summary>
	public void MoveTo( Vector2 p, Action<string> callback, iTween.EaseType type )
	{
		MoveTo(p, callback, type, this.speed);
	}

	/// <summary>
	/// Starts a move and reports completion through callback with "MoveTo", either after an iTween
	/// move or after the animated coroutine; the metamorphosis path calls it with null.
	/// </summary>
	public void MoveTo( Vector2 p, Action<string> callback, iTween.EaseType type, float time, bool isRotate = false, bool isMetamorphosis = false, bool isSetRenderQueue = false, string animationInfo = null, string afterActionName = null, Action<string> afterActionCallback = null )
	{
		// A metamorphosis move uses the curved escape animation, 1.5 times as long, and skips
		// every setting below, including the animation info and after-action.
		if( isMetamorphosis == true )
		{
			// 特殊モーションによる移動
			PlayMetamorphosisEscapeAnimation(p, () =>
			{
				// 完了で目標地点に到着処理に置き換えてコールバック
				if( callback != null ) callback( null );
			}, type, time * XLARGE_HIT_DECREASE_MUL_SCALE, isRotate );
		}
		else
		{
			// 定数化すると表示速度とアニメーションがあわなくなるため時間指定を外から強制的に行えるようにしておく
			if( 0 == time )
			{
				time = this.speed;
			}

			if( isRotate == true )
			{
				// The sprite faces the direction of travel; moving straight right gives atan2 of
				// 0, so the z rotation is 90 degrees.
				float currentRotateZ = Mathf.Atan2( p.y - transform.localPosition.y, p.x - transform.localPosition.x) * Mathf.Rad2Deg + 90.0f;
				transform.localRotation = Quaternion.Euler( 0, 0, currentRotateZ );
			}

			// With a forced queue the draw order is set from the destination now and again on
			// every tween update.
			isForceSetRenderQueue = isSetRenderQueue;
			nextMoveToPosition = p;
			if( isForceSetRenderQueue == true ) UpdateRenderQueue( nextMoveToPosition );
			didFinishActionDelegate = callback;

			string ssName = null;
			string animName = null;
			bool isCheckDirection = false;
			// Animation info defaults: the move takes the given time and both delays are 0.3
			// seconds.
			float isTime = time;
			float isStartDelay = 0.3f;
			float isFinishDelay = 0.3f;
			float isAfterActionTime = isTime;

			if( string.IsNullOrEmpty( animationInfo ) == false )
			{
				// animationInfo has the form "key=value|key=value"; each pair needs a non-empty
				// value after '=' because the value is read by index, and unknown keys are
				// ignored.
				string[] keyAndValues = animationInfo.Split( new char[]{'|'},System.StringSplitOptions.RemoveEmptyEntries);
				foreach(string data in keyAndValues )
				{
					string[] array = data.Split( new char[]{'='},System.StringSplitOptions.RemoveEmptyEntries);
					string key   = array[0];
					string value = array[1];
					if( key == "ssObjName" )
					{
						ssName = value;
					}else if( key == "animName" )
					{
						animName = value;
					}else if( key == "checkDirection" )
					{
						isCheckDirection = bool.Parse(value);
					}else if( key == "time" )
					{
						isTime = float.Parse(value);
					}else if( key == "startDelay" )
					{
						isStartDelay = float.Parse(value);
					}else if( key == "finishDelay" )
					{
						isFinishDelay = float.Parse(value);
					}else if( key == "afterActionTime" )
					{
						isAfterActionTime = float.Parse(value);
					}
				}

				// The after-action is capped at the move time; "time=0.5|afterActionTime=0.8"
				// fires it at 0.5 seconds.
				if( isAfterActionTime > isTime ) isAfterActionTime = isTime;
			}

			// 後処理実行
			if( string.IsNullOrEmpty( afterActionName ) == false && afterActionCallback != null )
			{
				// The after-action runs on its own timer and needs both a name and a callback; it
				// runs whether or not the move is still in progress.
				QUABERENActionDelay.Action(isAfterActionTime).Play(() =>{
					afterActionCallback( afterActionName );
				});
			}

            
			// With an ssObjName the character is hidden while a separate SpriteStudio animation
			// plays and is then placed at p; otherwise the object is tweened.
			if( string.IsNullOrEmpty( ssName ) == false )
			{
				// アニメーション付きのオブジェクトに結び付ける
				StartCoroutine( ExecutePlayMoveAnimationWithSSObject( p, ssName, animName, isCheckDirection, isTime, isStartDelay, isFinishDelay ) );
			}else{
				// 移動アニメーション実行
				iTween.MoveTo( this.gameObject, iTween.Hash( "x", p.x, "y", p.y, "time", time, "islocal", true, "onupdate", "OnUpdate", "oncomplete", "OnComplete", "oncompleteparams", "MoveTo", "easetype", type ) );
			}
		}
	}

	private IEnumerator ExecutePlayMoveAnimationWithSSObject( Vector2 p, string ssObjName, string animName, bool checkDirection, float time, float startDelay, float finishDelay )
	{
		yield return new WaitForSeconds( startDelay );

		// The character is hidden through SetActiveSSObject, which leaves it unchanged while a
		// special form is shown.
		SetActiveSSObject( false );

		// SSの生成
		string ssPrefPass = SS_PREF_ADDRESS + ssObjName;
		GameObject inssPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(ssPrefPass, "BaseSSCharacterView_" + ssPrefPass);
		referenceSSObjectPathList.Add(ssPrefPass);

		GameObject obj = NGUITools.AddChild(ssPlayerOffset, inssPref);
		Script_SpriteStudio_PartsRoot ssObj = obj.GetComponent<Script_SpriteStudio_PartsRoot>();

		if( checkDirection == true )
		{
			// 移動先を確認向いてアニメーションを設定する
			eDirection direction = eDirection.None;
			// Vertical travel takes priority; a move up and to the right plays animName with
			// "_Up", and no suffix is added when the target equals the current position.
			Vector3 currentPosition = transform.localPosition;
			if( currentPosition.y < p.y )
			{
				direction = eDirection.Up;
			}
			else if( currentPosition.y > p.y )
			{
				direction = eDirection.Down;
			}
			else if( currentPosition.x > p.x )
			{
				direction = eDirection.Left;
			}
			else if( currentPosition.x < p.x )
			{
				direction = eDirection.Right;
			}
			if( direction != eDirection.None ){
				animName += string.Format( "_{0}", direction.ToString() );
			}
		}
		// アニメーション再生
		int index = ssObj.AnimationGetIndexNo( animName );
		// The animation index is not checked, so animName, with its direction suffix, must exist
		// in the loaded object.
		ssObj.AnimationPlay( index, 1 );

		yield return new WaitForSeconds( time );

		// ssオブジェクトの削除
		obj.SetActive( false );

		// いちフレーム待つことでssの表示の前にsetActiveが走るのを防止
		yield return new WaitForSeconds( Time.deltaTime );

		SetActiveSSObject( true );

		// 目的地に移動
		transform.localPosition = p;

		Destroy( obj );
		obj = null;
		// This object was loaded and released inside this coroutine. Its path is taken out of
		// referenceSSObjectPathList, so OnDestroy does not release it again.
		DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter( ssPrefPass , "BaseSSCharacterView_" + ssPrefPass );
		referenceSSObjectPathList.Remove( ssPrefPass );

		//最後に終了までのフレームを開ける
		yield return new WaitForSeconds( finishDelay );

		// Completion goes through OnComplete, as with a tweened move, so the callback, rotation
		// reset and position update are the same in both paths.
		OnComplete( "MoveTo" );
	}
	
	/// <summary>
	/// Called by iTween on every frame of a move; with a forced queue the destination's row is
	/// applied after UpdatePosition, so it overrides the current-row value.
	/// </summary>
	private void OnUpdate()
	{
		if( isForceSkipUpdatePosition == false ) UpdatePosition();
		if( isForceSetRenderQueue == true ) UpdateRenderQueue( nextMoveToPosition );
	}
	
	/// <summary>
	/// Ends a move: the callback runs first, then the facing rotation and the queue pin are reset
	/// and everything is resynced to the final position.
	/// </summary>
	private void OnComplete( string msg )
	{
		if( didFinishActionDelegate != null )
		{
			didFinishActionDelegate( msg );
		}
		transform.localRotation = defaultLocalRotation;
		isForceSkipUpdatePosition = false;
		UpdatePosition();
	}

	/// <summary>
	/// Moves along a three-point arc; a renderQueue of 0 or more pins the draw order for the
	/// flight, but only when isSetRenderQueue is false.
	/// </summary>
	public void Parabola( Vector2 p, float h, Action<string> callback, iTween.EaseType type, float time, bool isSetRenderQueue = false, int renderQueue = -1 )
	{
		if( 0 == time )
		{
			time = this.speed;
		}
		
		isForceSetRenderQueue = isSetRenderQueue;
		nextMoveToPosition = p;
		if( isForceSetRenderQueue == true )
		{
			UpdateRenderQueue( nextMoveToPosition );
		}
		else if( renderQueue >= 0 )
		{
			isForceSkipUpdatePosition = true;
			SetRenderQueue( renderQueue );
		}

		didFinishActionDelegate = callback;
		
		// The apex is h above the higher endpoint at the horizontal midpoint; from (0,0) to
		// (100,50) with h 30 the path is (0,0), (50,80), (100,50).
		List<Vector3> AL = new List<Vector3>();
		Vector3 v = new Vector3( p.x - transform.localPosition.x, p.y - transform.localPosition.y, 0 );
		float maxY = ( p.y > transform.localPosition.y ? p.y : transform.localPosition.y );
		maxY = maxY + h;
		AL.Add( transform.localPosition );
		AL.Add( new Vector3( transform.localPosition.x + v.x / 2, maxY, 0 ) );
		AL.Add( p );
		
		// movetopath is false, so the object is not turned to face along the path while it moves.
		iTween.MoveTo( this.gameObject, iTween.Hash( "path", AL.ToArray(), "time", time, "islocal", true, "movetopath", false, "onupdate", "OnUpdate", "oncomplete", "OnComplete", "oncompleteparams", "Parabola", "easetype", type ) );
	}
	
	/// <summary>
	/// Lifts the character by h at once and drops it back with bounce easing, ending through
	/// OnComplete with "Bounce".
	/// </summary>
	public void Bounce( float h, Action<string> callback, float time )
	{
		Vector3 p = transform.localPosition;
		Vector3 dp = transform.localPosition;
		dp.y += h;
		transform.localPosition = dp;
		didFinishActionDelegate = callback;
		
		Debug.Log("BaseSSCharacterView Bounce h:"+h);
		iTween.MoveTo( this.gameObject, iTween.Hash( "y", p.y, "time", time, "islocal", true, "oncomplete", "OnComplete", "oncompleteparams", "Bounce", "easetype", iTween.EaseType.easeOutBounce ) );
	}
	
	public float GetMoveToSpeed()
	{
		return this.speed;
	}
	
	/// <summary>
	/// Plays an animation on the character and, when the darkness overlay has the same name, on the
	/// overlay too; unknown names are ignored.
	/// </summary>
	protected void PlaySSAnimation( string name, int playTimes, int startFrameNo = -1 )
	{
		int index = ssPartsRoot.AnimationGetIndexNo( name );
		if( index >= 0)
		{
			// The speed is 1.0 only when animationSpeed is at its default; otherwise the stored
			// speed applies to both the character and the overlay.
			if( animationSpeed == DEFAULT_ANIMATION_SPEED )
			{
				ssPartsRoot.AnimationPlay( index, playTimes, startFrameNo, 1.0f );
				if( ssDarknessOverlayPartsRoot != null )
				{
					index = ssDarknessOverlayPartsRoot.AnimationGetIndexNo( name );
					if( index >= 0)
					{
						ssDarknessOverlayPartsRoot.AnimationPlay( index, playTimes, startFrameNo, 1.0f );
					}
				}
			}
			else
			{
				ssPartsRoot.AnimationPlay( index, playTimes, startFrameNo, animationSpeed );
				if( ssDarknessOverlayPartsRoot != null )
				{
					index = ssDarknessOverlayPartsRoot.AnimationGetIndexNo( name );
					if( index >= 0)
					{
						ssDarknessOverlayPartsRoot.AnimationPlay( index, playTimes, startFrameNo, animationSpeed );
					}
				}
			}
		}
	}

	/// <summary>
	/// Always plays at double speed, ignoring animationSpeed, and mirrors it on the overlay.
	/// </summary>
	protected void PlaySSQuickAnimation( string name, int playTimes, int startFrameNo = -1 )
	{
		int index = ssPartsRoot.AnimationGetIndexNo( name );
		if( index >= 0)
		{
			ssPartsRoot.AnimationPlay( index, playTimes, startFrameNo, 2.0f );
			if( ssDarknessOverlayPartsRoot != null )
			{
				index = ssDarknessOverlayPartsRoot.AnimationGetIndexNo( name );
				if( index >= 0)
				{
					ssDarknessOverlayPartsRoot.AnimationPlay( index, playTimes, startFrameNo, 2.0f );
				}
			}
		}
	}

	/// <summary>
	/// Plays at speed -1, used for reversed playback, with the same overlay mirroring.
	/// </summary>
	protected void PlaySSRevarseAnimation( string name, int playTimes, int startFrameNo = -1 )
	{
		int index = ssPartsRoot.AnimationGetIndexNo( name );
		if( index >= 0)
		{
			ssPartsRoot.AnimationPlay( index, playTimes, startFrameNo, -1.0f );
			if( ssDarknessOverlayPartsRoot != null )
			{
				index = ssDarknessOverlayPartsRoot.AnimationGetIndexNo( name );
				if( index >= 0)
				{
					ssDarknessOverlayPartsRoot.AnimationPlay( index, playTimes, startFrameNo, -1.0f );
				}
			}
		}
	}

	public bool HasAnimation( string name )
	{
		int index = ssPartsRoot.AnimationGetIndexNo( name );
		return ( index >= 0 );
	}

	/// <summary>
	/// Passes false to the SpriteStudio pause call; ResumeAnimation passes true.
	/// </summary>
	public void PauseAnimation()
	{
		ssPartsRoot.AnimationPause(false);
	}
	
	public void ResumeAnimation()
	{
		ssPartsRoot.AnimationPause(true);
	}

	/// <summary>
	/// Read by PlaySSAnimation only; the quick and reversed variants use fixed speeds.
	/// </summary>
	public void SetAnimationSpeed( float speed )
	{
		animationSpeed = speed;
	}

	public void ResetAnimationSpeed()
	{
		animationSpeed = DEFAULT_ANIMATION_SPEED;
	}

	/// <summary>
	/// Saves the original FrameEnd only on the first override; while an override is active, more
	/// calls for the same name are ignored until it is reset.
	/// </summary>
	public void SetAnimationFrameEnd(string name , int frame)
	{
		int index = ssPartsRoot.AnimationGetIndexNo(name);
		if( index >= 0 && false == defaultFrameEndDictionary.ContainsKey(name) )
		{
			defaultFrameEndDictionary.Add(name, ssPartsRoot.ListInformationPlay[index].FrameEnd );
			ssPartsRoot.ListInformationPlay[index].FrameEnd = frame;
		}
	}

	/// <summary>
	/// Restores the saved FrameEnd and forgets it; names that were never overridden are left alone.
	/// </summary>
	public void ResetAnimationFrameEnd(string name )
	{
		int index = ssPartsRoot.AnimationGetIndexNo(name);
		if( 0 <= index && defaultFrameEndDictionary.ContainsKey(name) )
		{
			ssPartsRoot.ListInformationPlay[index].FrameEnd = defaultFrameEndDictionary[name];
			defaultFrameEndDictionary.Remove(name);
		}
	}

	/// <summary>
	/// Keys are copied first because ResetAnimationFrameEnd removes entries, which is not allowed
	/// while enumerating the dictionary.
	/// </summary>
	public void ResetAllAnimationFrameEnd()
	{
		if( 0 < defaultFrameEndDictionary.Count )
		{
			string[] keyArray = new string[defaultFrameEndDictionary.Keys.Count];
			defaultFrameEndDictionary.Keys.CopyTo(keyArray, 0);
			
			foreach(string key in keyArray)
			{
				ResetAnimationFrameEnd( key);
			}
		}
	}

	public bool IsQuickIdleAnimation()
	{
		return isQuickIdleAnimation;
	}

	public void SetQuickIdleAnimation( bool isQuick )
	{
		isQuickIdleAnimation = isQuick;
	}

	public bool IsRevarseAnimation()
	{
		return isRevarseAnimation;
	}

	public void SetRevarseAnimation( bool isQuick)
	{
		isRevarseAnimation = isQuick;
	}

	public HPBarView GetHPBarView()
	{
		return hpBarView;
	}

	// キャラクターのステータス情報
	public void SetActiveHPInfo( bool isActive )
	{
		if( hpBarView == null ) return;

		hpBarView.SetActiveHPInfo( isActive );
	}

	/// <summary>
	/// The bar receives the character's monsterSize along with the values.
	/// </summary>
	public void SetHPInfo( int current, int max, bool boss = false )
	{
		if( hpBarView == null ) return;

		hpBarView.SetHPInfo( current, max, monsterSize, boss );
	}

	public void UpdateHPInfo( int current, int next, bool useShake )
	{
		if( hpBarView == null ) return;

		hpBarView.UpdateHPInfo( current, next, useShake );
	}
	
	public void UpdateHPInfo( int current, int next, bool useShake, bool barAnimation )
	{
		if( hpBarView == null ) return;

		hpBarView.UpdateHPInfo( current, next, useShake, barAnimation );
	}

	/// <summary>
	/// Without a bar the callback still runs at once, so callers waiting for the HP animation go
	/// on.
	/// </summary>
	public void UpdateHPInfo( int current, int next, bool useShake, bool barAnimation, float time, Action callback = null )
	{
		if( hpBarView == null )
		{
			if( callback != null ) callback();
			return;
		};

		hpBarView.UpdateHPInfo( current, next, useShake, barAnimation, time, callback );
	}
	
	public Vector3 GetHPBarPosition()
	{
		if( hpBarView == null ) return Vector3.zero;

		return hpBarView.GetPositionIncludingRoot();
	}
	
	/// <summary>
	/// The parameter hides the monsterSize field, so the bar height follows the argument, which
	/// defaults to Small.
	/// </summary>
	public float GetAddBarHeight( MonsterMasterData.eMonsterSize monsterSize = MonsterMasterData.eMonsterSize.Small )
	{
		if( hpBarView == null ) return 0;
		
		return hpBarView.GetAddBarHeight( monsterSize );
	}

	public bool GetActiveSprite()
	{
		return ssPlayerOffset.activeSelf;
	}
	
	/// <summary>
	/// Toggles the whole offset object, which hides the sprite and every effect parented under
	/// ssPlayerOffset.
	/// </summary>
	public void SetActiveSprite( bool isActive )
	{
		ssPlayerOffset.SetActive( isActive );
	}
	
	public Vector2 GetPosition()
	{
		Vector2 pos;
		Vector3 p = transform.localPosition;
		pos = new Vector2( p.x, transform.localPosition.y );
		return pos;
	}
	
	/// <summary>
	/// Adds the local offsets of the sprite's parent and grandparent to the character's position to
	/// get where the sprite is drawn.
	/// </summary>
	public Vector2 GetSpritePosition()
	{
		Vector2 pos = GetPosition();
		pos.x += ssPartsRoot.transform.parent.localPosition.x + ssPartsRoot.transform.parent.parent.localPosition.x;
		pos.y += ssPartsRoot.transform.parent.localPosition.y + ssPartsRoot.transform.parent.parent.localPosition.y;
		return pos;
	}

	public Vector3 GetWorldPosition()
	{
		Vector3 pos = transform.position;
		return pos;
	}

	/// <summary>
	/// Starts an attack lunge from the rest point; any offset left by an interrupted lunge is
	/// cleared first.
	/// </summary>
	public void PlayAttackTween( eDirection direction, bool isAvoid = false, Action callback = null, bool isConfuse = false )
	{
		onCompleteAttackTweenAnimation = callback;
		ssPlayerOffset.transform.localPosition = defaultTweenPosition;

		currentAttackTweenAmount = isConfuse ? confuseAttackTweenAmount : attackTweenAmount;
		currentAttackTweenSpeed = isConfuse ? confuseAttackTweenSpeed : attackTweenSpeed;

		StartCoroutine( ExeAttackTween(direction, isAvoid) );
	}

	/// <summary>
	/// After attackTweenDelay each leg takes the speed minus half the delay, at least 0.01;
	/// normally 0.08 - 0.04 = 0.04 seconds, confused 0.2 - 0.04 = 0.16 seconds.
	/// </summary>
	private IEnumerator ExeAttackTween( eDirection direction, bool isAvoid )
	{
		yield return new WaitForSeconds( attackTweenDelay );

		attackTweenDirection = direction;
		float spd = Mathf.Max(0.01f, this.currentAttackTweenSpeed - attackTweenDelay / 2.0f);
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", currentAttackTweenAmount, "time", spd, "onupdate", "UpdatePlayAttackTween", "oncomplete", "OnFinishAttackTween", "oncompleteparams", isAvoid, "easetype", iTween.EaseType.easeInCubic));
	}

	/// <summary>
	/// Sets the offset from defaultTweenPosition on each call instead of adding to it, so a
	/// direction of None keeps the sprite at rest.
	/// </summary>
	public void UpdatePlayAttackTween( float val )
	{
		Vector3 offset = defaultTweenPosition;
		if( attackTweenDirection == eDirection.Up )
		{
			offset.y += val;
		}
		else if( attackTweenDirection == eDirection.Down )
		{
			offset.y -= val;
		}
		else if( attackTweenDirection == eDirection.Left ) 
		{
			offset.x -= val;
		}
		else if( attackTweenDirection == eDirection.Right )
		{
			offset.x += val;
		}
		ssPlayerOffset.transform.localPosition = offset;
	}

	/// <summary>
	/// The outward leg's completion starts the return leg, passing isAvoid on.
	/// </summary>
	private void OnFinishAttackTween( bool isAvoid )
	{
		StartCoroutine( ExeFinishTween(isAvoid) );
	}

	/// <summary>
	/// The return leg eases out from full extension to rest, then OnCompleteAttackTween runs the
	/// stored callback.
	/// </summary>
	private IEnumerator ExeFinishTween( bool isAvoid )
	{
		// 回避失敗時の攻撃コリジョン用の待機フレームをとる
		if( isAvoid == true )
		{
			yield return new WaitForSeconds( avoidTweenDelay );
		}

		float spd = Mathf.Max(0.01f, this.currentAttackTweenSpeed - attackTweenDelay / 2.0f);
		iTween.ValueTo(gameObject, iTween.Hash("from", currentAttackTweenAmount, "to", 0.0f, "time", spd, "onupdate", "UpdatePlayAttackTween", "oncomplete", "OnCompleteAttackTween", "easetype", iTween.EaseType.easeOutCubic));
	}

	private void OnCompleteAttackTween()
	{
		if( onCompleteAttackTweenAnimation != null ) onCompleteAttackTweenAnimation();
	}

	/// <summary>
	/// Spins and shrinks the sprite for a pit fall; the callback runs after the trap effect
	/// finishes, not when the tween ends.
	/// </summary>
	public void PlayFallAnimation( float time, Action callback )
	{
		onCompleteFallAnimation = callback;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", time, "islocal", true, "onupdate", "OnUpdateFallAnimation", "oncomplete", "OnCompleteFallAnimation", "easetype", iTween.EaseType.easeOutCubic));
	}

	/// <summary>
	/// Across the tween the sprite turns 1200 degrees and shrinks from 1 to 0.01, applied to the
	/// parent of the parts root.
	/// </summary>
	private void OnUpdateFallAnimation( float val )
	{
		float curRotation = Mathf.Lerp(0.0f, 1200.0f, val);
		float curScale = Mathf.Lerp(1.0f, 0.01f, val);
		ssPartsRoot.transform.parent.localScale = new Vector3( curScale, curScale, 1.0f );
		ssPartsRoot.transform.parent.localRotation = Quaternion.Euler( 0, 0, curRotation );
	}

	/// <summary>
	/// The sprite is hidden and the pit effect is played at z -1; the spin and shrink stay until
	/// the delayed reset.
	/// </summary>
	private void OnCompleteFallAnimation()
	{
		transform.localScale = defaultLocalScale;
		SetActiveSprite( false );

		// 落とし穴トラップのエフェクト
		GameObject prefab = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(SS_PREF_ADDRESS + "Effect_22", "BaseSSCharacterView_" + SS_PREF_ADDRESS + "Effect_22");
		referenceSSObjectPathList.Add(SS_PREF_ADDRESS + "Effect_22");
		GameObject obj = NGUITools.AddChild(gameObject, prefab);
		ssPartsRootFallAnimation = obj.GetComponent<Script_SpriteStudio_PartsRoot>();
		Vector3 localPos = obj.transform.localPosition;
		localPos.z = -1.0f;
		obj.transform.localPosition = localPos;

		int animFallingStart = ssPartsRootFallAnimation.AnimationGetIndexNo("Start");
		ssPartsRootFallAnimation.AnimationPlay(animFallingStart, 1);

		StartCoroutine( DelayOnCompleteFallAnimation() );
	}

	/// <summary>
	/// After 0.5 seconds the sprite's parent is reset to full size with no rotation and the effect
	/// is destroyed; the sprite stays hidden until PlayFallAfterAnimation.
	/// </summary>
	private IEnumerator DelayOnCompleteFallAnimation()
	{
		float delay = 0.5f;
		yield return new WaitForSeconds( delay );

		ssPartsRoot.transform.parent.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		ssPartsRoot.transform.parent.localRotation = Quaternion.Euler( 0, 0, 0);
		if(ssPartsRootFallAnimation != null){
			GameObject.Destroy( ssPartsRootFallAnimation.gameObject );
			ssPartsRootFallAnimation = null;
		}

		if( onCompleteFallAnimation != null ) onCompleteFallAnimation();
	}

	/// <summary>
	/// Shows the sprite 200 units above its spot and drops it back over time; the callback runs one
	/// second after landing.
	/// </summary>
	public void PlayFallAfterAnimation( float time, Action callback )
	{
		onCompleteFallAnimation = callback;

		SetActiveSprite( true );

		float height = 200.0f;
		Vector3 nextLocalPos = transform.localPosition;
		transform.localPosition = new Vector3( nextLocalPos.x, nextLocalPos.y + height, nextLocalPos.z );
		iTween.ValueTo(gameObject, iTween.Hash("from", transform.localPosition.y, "to", nextLocalPos.y, "time", time, "islocal", true, "onupdate", "OnUpdateFallAfterAnimation", "oncomplete", "OnCompleteFallAfterAnimation", "easetype", iTween.EaseType.easeInCubic));
	}

	private void OnUpdateFallAfterAnimation( float val )
	{
		Vector3 localPos = transform.localPosition;
		Vector3 nextLocalPos = new Vector3( localPos.x, val, localPos.z );
		transform.localPosition = nextLocalPos;
	}

	/// <summary>
	/// On landing a smoke effect is spawned with its own material copies and queued relative to the
	/// landing row.
	/// </summary>
	private void OnCompleteFallAfterAnimation()
	{
		UpdatePosition();
		string path = "Particles/SmokeParticle00_NoLoop";
		GameObject objectPrefab = FileUtility.LoadResource(path) as GameObject;
		GameObject showTrapEffect = NGUITools.AddChild( gameObject, objectPrefab );
		showTrapEffect.transform.localPosition = Vector3.zero;
		ParticleSystem[]  particleArray = showTrapEffect.GetComponentsInChildren<ParticleSystem>();
		if( particleArray != null ){
			Vector2 mapSize = MapView.GetTileSize();
			float mapH = mapSize.y * Mathf.Floor( 2.5f );	// 画面下基準座標
			float tilePos = mapH - transform.localPosition.y;
			int tileNum = (int)Mathf.Floor( tilePos / MapView.GetTileSize().y );
			foreach( ParticleSystem particle in particleArray )
			{
				Material mat = new Material(particle.GetComponent<Renderer>().material);
				// The value is absolute, not an offset: on row 3 with addRenderQueue 0 the smoke
				// gets 3060 + 90 + 10 = 3160.
				mat.renderQueue = BASE_CHARACTER_RENDER_QUEUE + ( ADD_CHARACTER_RENDER_QUEUE + addRenderQueue ) * tileNum + 10;
				particle.GetComponent<Renderer>().material = mat;
				particle.Play();
			}
		}

		StartCoroutine( DelayOnCompleteFallAfterAnimation(showTrapEffect) );
	}

	/// <summary>
	/// After one second the smoke is destroyed and the fall callback runs.
	/// </summary>
	private IEnumerator DelayOnCompleteFallAfterAnimation( GameObject showTrapEffect )
	{
		float delay = 1.0f;
		yield return new WaitForSeconds( delay );

		if( showTrapEffect != null )
		{
			GameObject.Destroy( showTrapEffect );
			showTrapEffect = null;
		}

		if( onCompleteFallAnimation != null ) onCompleteFallAnimation();
	}

	/// <summary>
	/// Spins and pulses the character while MoveTo carries it; the move's callback reports
	/// completion, and the spin restores the saved transforms when it ends.
	/// </summary>
	public void PlayHomerunAnimation( Vector2 currentPosition, Action<string> callback, iTween.EaseType easeType, float time, int renderQueue )
	{
		defaultLocalScale = transform.localScale;
		defaultLocalRotation = transform.localRotation;

		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", time, "onupdate", "UpdatePlayHomerunAnimation", "oncomplete", "OnCompletePlayHomerunAnimation", "easetype", iTween.EaseType.linear));

		if( renderQueue >= 0 )
		{
			isForceSkipUpdatePosition = true;
			SetRenderQueue( renderQueue );
		}
		MoveTo( currentPosition, callback, easeType, time );
	}

	public void UpdatePlayHomerunAnimation( float val )
	{
		float curRotation = Mathf.Lerp(0.0f, 1800.0f, val);
		// PingPong makes the scale rise from 0.8 at the start to 2.5 halfway and back to 0.8,
		// while the rotation covers five full turns.
		float curScale = Mathf.Lerp(0.8f, 2.5f, Mathf.PingPong(val, 0.5f ) * 2.0f);
		transform.localScale = new Vector3( curScale, curScale, 1.0f );
		transform.localRotation = Quaternion.Euler( 0, 0, curRotation );
	}

	private void OnCompletePlayHomerunAnimation()
	{
		transform.localScale = defaultLocalScale;
		transform.localRotation = defaultLocalRotation;
	}

	/// <summary>
	/// Sends the character off to the left, keeps it hidden, then brings it in from the right back
	/// to its spot; only the final move reports to callback.
	/// </summary>
	public void PlayAroundWorldAnimation( Action<string> callback, iTween.EaseType easeType, float animationTime, float intervalTime, int renderQueue )
	{
		defaultLocalScale = transform.localScale;
		defaultLocalRotation = transform.localRotation;
		Vector2 currentPosition = GetPosition();
		StartCoroutine( AroundWorldAnimationMove( currentPosition, callback, easeType, animationTime, intervalTime, renderQueue ) );
	}

	/// <summary>
	/// The spin runs from 1 to 0, so the rotation unwinds from 1800 degrees; the render queue is
	/// pinned again for each leg.
	/// </summary>
	private IEnumerator AroundWorldAnimationMove( Vector2 currentPosition, Action<string> callback, iTween.EaseType easeType, float animationTime, float intervalTime, int renderQueue )
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", animationTime, "onupdate", "UpdatePlayHomerunAnimation", "oncomplete", "OnCompletePlayHomerunAnimation", "easetype", iTween.EaseType.linear));

		if( renderQueue >= 0 )
		{
			isForceSkipUpdatePosition = true;
			SetRenderQueue( renderQueue );
		}

		// アニメーションの為に左へ移動し徐々に縮む
		Vector2 targetPosition = currentPosition + ( Vector2.left * 100.0f ) + ( Vector2.up * 65.0f );

		MoveTo( targetPosition, null, easeType, animationTime );

		yield return new WaitForSeconds( animationTime );
		
		SetActiveSprite( false );

		// Hidden time is the interval minus the animation time; with 0.5 and 2.0 the character is
		// hidden for 1.5 seconds.
		yield return new WaitForSeconds( intervalTime - animationTime );
		
		transform.localPosition = currentPosition + ( Vector2.right * 100.0f ) + ( Vector2.up * 65.0f );
		
		SetActiveSprite( true );

		iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", animationTime, "onupdate", "UpdatePlayHomerunAnimation", "oncomplete", "OnCompletePlayHomerunAnimation", "easetype", iTween.EaseType.linear));
		if( renderQueue >= 0 )
		{
			isForceSkipUpdatePosition = true;
			SetRenderQueue( renderQueue );
		}
		
		// 待機位置へ徐々に拡大して左にキャラクターが移動していく
		MoveTo( currentPosition, callback, easeType, animationTime );
	}
	
	/// <summary>
	/// Shrinks the character to zero while it moves to currentPosition; the scale is left at zero
	/// afterwards.
	/// </summary>
	public void PlayEatAnimation( Vector2 currentPosition, Action<string> callback, iTween.EaseType easeType, float time, int renderQueue )
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", time, "onupdate", "UpdatePlayEatAnimation", "oncomplete", "OnCompletePlayEatAnimation", "easetype", iTween.EaseType.linear));

		if( renderQueue >= 0 )
		{
			isForceSkipUpdatePosition = true;
			SetRenderQueue( renderQueue );
		}
		MoveTo( currentPosition, callback, easeType, time );
	}

	public void UpdatePlayEatAnimation( float val )
	{
		float curScale = Mathf.Lerp(0f, 1.0f, 1.0f - val );
		transform.localScale = new Vector3( curScale, curScale, 1.0f );
	}

	private void OnCompletePlayEatAnimation()
	{
		transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Spins five turns and scales from the current x scale to toScaleRate while moving to the
	/// target, then restores scale and rotation.
	/// </summary>
	public void PlayVacuumAnimation( Action<string> callback, iTween.EaseType easeType, Vector2 targetPositon, float toScaleRate, float animationTime, int renderQueue )
	{
		defaultLocalScale = transform.localScale;
		defaultLocalRotation = transform.localRotation;

		vacuumAnimationToScale = toScaleRate;

		Vector2 currentPosition = GetPosition();
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", animationTime, "onupdate", "UpdatePlayVacuumAnimation", "oncomplete", "OnCompletePlayVacuumAnimation", "easetype", iTween.EaseType.linear));
		
		if( renderQueue >= 0 )
		{
			isForceSkipUpdatePosition = true;
			SetRenderQueue( renderQueue );
		}
		MoveTo( targetPositon, callback, easeType, animationTime );
	}

	public void UpdatePlayVacuumAnimation( float val )
	{
		float curRotation = Mathf.Lerp(0.0f, 1800.0f, val);
		float curScale = Mathf.Lerp(defaultLocalScale.x, vacuumAnimationToScale, val);
		transform.localRotation = Quaternion.Euler( 0, 0, curRotation );
		transform.localScale = new Vector3( curScale, curScale, 1.0f );
	}
	
	private void OnCompletePlayVacuumAnimation()
	{
		transform.localScale = defaultLocalScale;
		transform.localRotation = defaultLocalRotation;
	}

	/// <summary>
	/// Shows the effect for a status phase; the type picks the branch and name picks the animation
	/// or variant, and isSkipResetEffect keeps effects already shown.
	/// </summary>
	public void AddPhaseChangeAnimation( PhaseChangeMasterData.eType type, string name, int turn, string metamorphosisAnimationName = "Idle", bool isBigMonster = false, bool isSkipResetEffect = false )
	{
		// The existing effect of the same type is removed without its exit animation before the
		// new one is added.
		if( isSkipResetEffect == false)
		{
			RemovePhaseChangeAnimation( type, false, true, name );
		}

		// Generic status effects come from the shared StatusChangeDisplays prefab; the listed
		// types and the Ice, Prison and Reversal names are handled by their own branches below.
		if( type != PhaseChangeMasterData.eType.Buff && type != PhaseChangeMasterData.eType.PhysicsDefense && type != PhaseChangeMasterData.eType.Metamorphosis && type != PhaseChangeMasterData.eType.Ghost && type != PhaseChangeMasterData.eType.Small && type != PhaseChangeMasterData.eType.Floor && type != PhaseChangeMasterData.eType.Unique && type != PhaseChangeMasterData.eType.Invincible && type != PhaseChangeMasterData.eType.Empty && string.IsNullOrEmpty( name ) == false && name != "Ice" && name != "Prison" && name != "Reversal" )
		{
			// ステータス変化耐性のオブジェクトを追加
			GameObject prefab = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(SS_PHASE_CHANGE_PREF_NAME, "BaseSSCharacterView_" + SS_PHASE_CHANGE_PREF_NAME);
			referenceSSObjectPathList.Add(SS_PHASE_CHANGE_PREF_NAME);
			GameObject obj = null;
			if(type == PhaseChangeMasterData.eType.SlipDamage)
			{
				slipDamagePhaseChangeObject = NGUITools.AddChild(slipDamagePhaseChangeOffset, prefab);
				obj = slipDamagePhaseChangeObject;
			}
			else if(type == PhaseChangeMasterData.eType.StopAction)
			{
				stopActionPhaseChangeObject = NGUITools.AddChild(stopActionPhaseChangeOffset, prefab);
				obj = stopActionPhaseChangeObject;
			}
			else if(type == PhaseChangeMasterData.eType.HitDecrease)
			{
				hitDecreasePhaseChangeObject = NGUITools.AddChild(hitDecreasePhaseChangeOffset, prefab);
				obj = hitDecreasePhaseChangeObject;
			}

			if(obj != null)
			{
				Vector3 localPos = Vector3.zero;
				// The object is pushed back in z by the particle queue offset; if the base value
				// were 3000, z would be -191.
				localPos.z = -(float)(PARTICLE_RENDER_QUEUE - baseRanderQueue);
				obj.transform.localPosition = localPos;

				// This local hides the ssPartsRoot field, so the animation plays on the new status
				// object rather than on the character.
				Script_SpriteStudio_PartsRoot ssPartsRoot = obj.GetComponent<Script_SpriteStudio_PartsRoot>();
				int animIndex = ssPartsRoot.AnimationGetIndexNo(name);
				if( animIndex >= 0)
				{
					ssPartsRoot.AnimationPlay(animIndex, 0);
				}
			}
		}
		else if( type == PhaseChangeMasterData.eType.StopAction && name == "Ice" )
		{
			// アイスはエフェクト無し
			string inssPrefPass = SS_PREF_ADDRESS + "Effect_Ice";
			GameObject inssPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(inssPrefPass, "BaseSSCharacterView_" + inssPrefPass);
			referenceSSObjectPathList.Add(inssPrefPass);
			GameObject inPlayerObj = NGUITools.AddChild(ssPlayerOffset, inssPref);
			ssPartsRootIce = inPlayerObj.GetComponent<Script_SpriteStudio_PartsRoot>();

			// The size suffix is the monster size's integer value capped at 3 with two digits; a
			// size value of 5 gives Ice03.
			int iceMaxSize = 3;
			int animSize = Mathf.Min((int)monsterSize,iceMaxSize);
			name = name + animSize.ToString("D2");

			int index = ssPartsRootIce.AnimationGetIndexNo( name );
			if( index >= 0)
			{
				ssPartsRootIce.AnimationPlay( index, 0 );
			}

			UpdatePosition();
		}
		else if( type == PhaseChangeMasterData.eType.StopAction && name == "Prison" )
		{
			// 牢獄の場合は表示用のオブジェクトが別にある
			string inssPrefPass = SS_PREF_ADDRESS + "Effect_Prison";
			GameObject inssPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(inssPrefPass, "BaseSSCharacterView_" + inssPrefPass);
			referenceSSObjectPathList.Add(inssPrefPass);

			GameObject inPlayerObj = NGUITools.AddChild(ssPlayerOffset, inssPref);
			ssPartsRootPrison = inPlayerObj.GetComponent<Script_SpriteStudio_PartsRoot>();

			// Prison uses the same size suffix but plays once, while ice loops.
			int prisonMaxSize = 3;
			int animSize = Mathf.Min((int)monsterSize,prisonMaxSize);
			name = name + animSize.ToString("D2");

			int index = ssPartsRootPrison.AnimationGetIndexNo( name );
			if( index >= 0)
			{
				ssPartsRootPrison.AnimationPlay( index, 1 );
			}

			UpdatePosition();
		}
		else if( type == PhaseChangeMasterData.eType.StopAction && name == "Reversal" )
		{
			// トラップ逆さ状態のアニメーション
			SetRotation( 180.0f, 1.0f, true );
		}
		else if( type == PhaseChangeMasterData.eType.Buff && name == "Falcon" )
		{
			// ファルコン
			// 前回のがあれば削除
			if( falconEffectObject != null )
			{
				// Old falcon effects are destroyed first, so there is at most one of each.
				GameObject.Destroy(falconEffectObject);
				falconEffectObject = null;
			}

			if( falconEffect2Object != null )
			{
				GameObject.Destroy(falconEffect2Object);
				falconEffect2Object = null;
			}

			
			string path = PARTICLE_ADDRESS + "SpeedUpEffect_Loop";
			if( isBigMonster == true )
			{
				path += "_2";
			}
			GameObject objectPrefab = FileUtility.LoadResource( path ) as GameObject;
			falconEffectObject = NGUITools.AddChild( ssPlayerOffset, objectPrefab );
			SetFalconEffectRenderQueue( falconEffectObject );

			// エフェクトの追加を行う
			PhaseChangeMasterData  masterData = PhaseChangeMasterManager.GetInstance().GetMasterData( PhaseChangeMasterData.ePhaseChange.Falcon );
			// The second falcon effect appears only when the turn count is above the master data's
			// threshold; UpdatePhaseChangeAnimation removes it once the count falls to that
			// threshold.
			if( turn > masterData.turn )
			{
				// 一定以上の場合は第二エフェクト
				string falconEffect2Path = PARTICLE_ADDRESS + "SpeedUpEffect2_Loop";
				if( isBigMonster == true )
				{
					falconEffect2Path += "_2";
				}
				GameObject falconEffect2Prefab = FileUtility.LoadResource( falconEffect2Path ) as GameObject;
				falconEffect2Object = NGUITools.AddChild( ssPlayerOffset, falconEffect2Prefab );
				SetFalconEffectRenderQueue( falconEffect2Object );
			}
		}
		else if( type == PhaseChangeMasterData.eType.Buff && name == "BruteForce" )
		{
			// A previous boost effect is stopped and fades out for 2 seconds on its own instead of
			// being removed at once.
			if( bruteForceEffectView != null )
			{
				float fadeoutTime = 2.0f;
				bruteForceEffectView.Stop();
				bruteForceEffectView.DelayDestroy( transform.parent, fadeoutTime );
				bruteForceEffectView = null;
			}

			string effectSize = string.IsNullOrEmpty( particleEffectSize ) == false ? particleEffectSize : monsterSize.ToString();
			string path = PARTICLE_ADDRESS + "AttackBoostBgEffect_" + effectSize;
			GameObject prefab = FileUtility.LoadResource( path ) as GameObject;
			GameObject effect = NGUITools.AddChild( ssPlayerOffset, prefab );
			bruteForceEffectView = effect.GetComponent<CriticalNoticeEffectView>();
			bruteForceEffectView.Play();
		}
		else if( type == PhaseChangeMasterData.eType.Buff && name == "BruteForce2" )
		{
			if( bruteForce2EffectView != null )
			{
				float fadeoutTime = 2.0f;
				bruteForce2EffectView.Stop();
				bruteForce2EffectView.DelayDestroy( transform.parent, fadeoutTime );
				bruteForce2EffectView = null;
			}

			// With a particle size set the second boost loads that size plus "2"; otherwise it
			// uses the monster size's name like the first boost.
			string effectSize = string.IsNullOrEmpty( particleEffectSize ) == false ? particleEffectSize+"2" : monsterSize.ToString();
			string path = PARTICLE_ADDRESS + "AttackBoostBgEffect_" + effectSize;
			GameObject prefab = FileUtility.LoadResource( path ) as GameObject;
			GameObject effect = NGUITools.AddChild( ssPlayerOffset, prefab );
			bruteForce2EffectView = effect.GetComponent<CriticalNoticeEffectView>();
			bruteForce2EffectView.Play();
		}
		else if( type == PhaseChangeMasterData.eType.PhysicsDefense )
		{
			// 物理耐性のバリアを残りに合わせて表示
			string ssPrefPass = SS_PREF_ADDRESS + name;
			GameObject inssPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(ssPrefPass, "BaseSSCharacterView_" + ssPrefPass);
			referenceSSObjectPathList.Add(ssPrefPass);

			GameObject inPlayerObj = NGUITools.AddChild(ssPlayerOffset, inssPref);
			ssPartsRootPhysicsDefense = inPlayerObj.GetComponent<Script_SpriteStudio_PartsRoot>();

			// The barrier always starts at its Barrier00_3 animation; UpdatePhaseChangeAnimation
			// switches it as the count changes.
			int index = ssPartsRootPhysicsDefense.AnimationGetIndexNo( "Barrier00_3" );
			ssPartsRootPhysicsDefense.AnimationPlay( index, 1 );
			UpdatePosition();
		}
		else if( type == PhaseChangeMasterData.eType.Metamorphosis )
		{
			// プリズム
			SetActiveSSObject( false );
			// The character is hidden before the special form's root is set, because
			// SetActiveSSObject leaves the hidden state unchanged once a special form exists.
			string inssPrefPass = SS_PREF_ADDRESS + name;
			GameObject inssPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(inssPrefPass, "BaseSSCharacterView_" + inssPrefPass);
			referenceSSObjectPathList.Add(inssPrefPass);

			GameObject inPlayerObj = NGUITools.AddChild(ssPlayerOffset, inssPref);
			ssPartsRootMetamorphosis = inPlayerObj.GetComponent<Script_SpriteStudio_PartsRoot>();

			int index = ssPartsRootMetamorphosis.AnimationGetIndexNo( metamorphosisAnimationName );
			if( index >= 0)
			{
				ssPartsRootMetamorphosis.AnimationPlay( index, 0 );
			}
			UpdatePosition();
		}
		else if( type == PhaseChangeMasterData.eType.Ghost )
		{
			// レイス
			SetActiveSSObject( false );
			string inssPrefPass = SS_PREF_ADDRESS + "PyramidGhostSkill";
			GameObject inssPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(inssPrefPass, "BaseSSCharacterView_" + inssPrefPass);
			referenceSSObjectPathList.Add(inssPrefPass);

			GameObject inPlayerObj = NGUITools.AddChild(ssPlayerOffset, inssPref);
			ssPartsRootGhost = inPlayerObj.GetComponent<Script_SpriteStudio_PartsRoot>();

			int index = ssPartsRootGhost.AnimationGetIndexNo( "Attack" );
			if( index >= 0)
			{
				ssPartsRootGhost.AnimationPlay( index, 0 );
			}
			UpdatePosition();
		}
		else if( type == PhaseChangeMasterData.eType.Small )
		{
			// スモール
			SetActiveSSObject( false );
			string inssPrefPass = SS_PREF_ADDRESS + "PlayerDot";
			GameObject inssPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(inssPrefPass, "BaseSSCharacterView_" + inssPrefPass);
			referenceSSObjectPathList.Add(inssPrefPass);

			GameObject inPlayerObj = NGUITools.AddChild(ssPlayerOffset, inssPref);
			ssPartsRootSmall = inPlayerObj.GetComponent<Script_SpriteStudio_PartsRoot>();

			int index = ssPartsRootSmall.AnimationGetIndexNo( "Idle_1" );
			if( index >= 0)
			{
				ssPartsRootSmall.AnimationPlay( index, 0 );
			}
			UpdatePosition();
		}
		else if( type == PhaseChangeMasterData.eType.Invincible )
		{
			// 無敵状態はオブジェクト操作無し
		}
		else if( type == PhaseChangeMasterData.eType.Floor )
		{
			// 床固有の場合はオブジェクトを非表示にする
			if( string.IsNullOrEmpty( name ) == false && name == "Hide" )
			{
				// The floor type hides the sprite only for the name "Hide" and shows it for any
				// other name.
				SetActiveSSObject( false );
			}
			else
			{
				SetActiveSSObject( true );
			}
		}
		else if( type == PhaseChangeMasterData.eType.Unique )
		{
			// The unique gimmick always loads Effect_Oil and uses name as the animation to loop.
			string ssPrefPass = SS_PREF_ADDRESS + "Effect_Oil";
			GameObject inssPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(ssPrefPass, "BaseSSCharacterView_" + ssPrefPass);
			referenceSSObjectPathList.Add(ssPrefPass);

			GameObject inPlayerObj = NGUITools.AddChild(ssPlayerOffset, inssPref);
			ssPartsRootUnique = inPlayerObj.GetComponent<Script_SpriteStudio_PartsRoot>();

			int index = ssPartsRootUnique.AnimationGetIndexNo( name );
			if( index >= 0)
			{
				ssPartsRootUnique.AnimationPlay( index, 0 );
			}
			UpdatePosition();
		}
		else if( type == PhaseChangeMasterData.eType.Empty )
		{
			// なし
		}
	}

	/// <summary>
	/// Copies the particle material and gives it the character's absolute queue; the next
	/// UpdatePosition raises it by one.
	/// </summary>
	private void SetFalconEffectRenderQueue (GameObject falconEffectObject)
	{
		ParticleSystem effect = falconEffectObject.GetComponentInChildren<ParticleSystem>();
		if( effect != null )
		{
			Material mat = new Material(effect.GetComponent<Renderer>().material);
			if(ssView.ArrayListMeshDraw != null)
			{
				mat.renderQueue = ssView.ArrayListMeshDraw.OffsetDrawQueue + baseRanderQueue;
			}
			else
			{
				mat.renderQueue = ssView.OffsetDrawQueue + baseRanderQueue;
			}
			effect.GetComponent<Renderer>().material = mat;
			effect.Play();
		}
	}
	
	/// <summary>
	/// Refreshes effects whose look depends on a remaining count; the type and phase change decide
	/// what is touched.
	/// </summary>
	public void UpdatePhaseChangeAnimation( PhaseChangeMasterData.eType type, int turn, PhaseChangeMasterData.ePhaseChange phaseChange )
	{
		if( type == PhaseChangeMasterData.eType.PhysicsDefense )
		{
			if( ssPartsRootPhysicsDefense != null )
			{
				// Counts of 3 and above play Barrier00_4, lower counts use their own number; 2
				// plays Barrier00_2 and 0 plays Barrier00_0.
				if(turn >= 3){ 
					turn = 4;
				}
				int index = ssPartsRootPhysicsDefense.AnimationGetIndexNo( "Barrier00_" + turn.ToString() );
				ssPartsRootPhysicsDefense.AnimationPlay( index, 1 );
			}
		}

		if( type == PhaseChangeMasterData.eType.Buff && phaseChange == PhaseChangeMasterData.ePhaseChange.Falcon )
		{
			// ファルコンの第二エフェクトを解除
			PhaseChangeMasterData  masterData = PhaseChangeMasterManager.GetInstance().GetMasterData( PhaseChangeMasterData.ePhaseChange.Falcon );
			// The second falcon effect is removed once the count is at or below the master
			// threshold; it is not created again here.
			if( turn <= masterData.turn )
			{
				if( falconEffect2Object != null )
				{
					// エフェクトを停止する
					GameObject.Destroy( falconEffect2Object );
					falconEffect2Object = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Removes the effect of one phase type; isSkipRemoveAnim destroys at once, and for Buff a name
	/// limits removal to that buff.
	/// </summary>
	public void RemovePhaseChangeAnimation( PhaseChangeMasterData.eType type, bool isDead = false, bool isSkipRemoveAnim = false, string name = null )
	{
		if( type == PhaseChangeMasterData.eType.SlipDamage )
		{
			if( slipDamagePhaseChangeObject != null )
			{
				GameObject.Destroy( slipDamagePhaseChangeObject );
				slipDamagePhaseChangeObject = null;
			}
		}
		else if( type == PhaseChangeMasterData.eType.StopAction )
		{
			if( stopActionPhaseChangeObject != null )
			{
				GameObject.Destroy( stopActionPhaseChangeObject );
				stopActionPhaseChangeObject = null;
			}

			// Ice is checked before prison and only one of them is removed per call; the reversal
			// rotation is undone in either case.
			if( ssPartsRootIce != null )
			{
				if(isSkipRemoveAnim == true)
				{
					Destroy(ssPartsRootIce.gameObject);
					ssPartsRootIce = null;
				}
				else
				{
					RemoveIceAnimation( isDead );
				}
			}
			else if( ssPartsRootPrison != null )
			{
				if(isSkipRemoveAnim == true)
				{
					Destroy(ssPartsRootPrison.gameObject);
					ssPartsRootPrison = null;
				}
				else
				{
					RemovePrisonAnimation( isDead );
				}
			}
			
			// トラップ逆さ状態のアニメーションの解除
			SetRotation( 0, 0.7f, true );
		}
		else if( type == PhaseChangeMasterData.eType.HitDecrease )
		{
			if( hitDecreasePhaseChangeObject != null )
			{
				GameObject.Destroy( hitDecreasePhaseChangeObject );
				hitDecreasePhaseChangeObject = null;
			}
		}
		else if( type == PhaseChangeMasterData.eType.Buff )
		{
			if( falconEffectObject != null )
			{
				// A null or empty name removes every buff effect; a given name removes only the
				// matching one.
				if(string.IsNullOrEmpty(name) || name == "Falcon")
				{
					// エフェクトを停止する
					GameObject.Destroy( falconEffectObject );
					falconEffectObject = null;
				}
			}

			if( falconEffect2Object != null )
			{
				if(string.IsNullOrEmpty(name) || name == "Falcon")
				{
					// エフェクトを停止する
					GameObject.Destroy( falconEffect2Object );
					falconEffect2Object = null;
				}
			}

			if( bruteForceEffectView != null )
			{
				if(string.IsNullOrEmpty(name) || name == "BruteForce")
				{
					float fadeoutTime = 2.0f;
					// エフェクトを停止する
					bruteForceEffectView.Stop();
					bruteForceEffectView.DelayDestroy( transform.parent, fadeoutTime );
					bruteForceEffectView = null;
				}
			}

			if( bruteForce2EffectView != null )
			{
				if(string.IsNullOrEmpty(name) || name == "BruteForce2")
				{
					float fadeoutTime = 2.0f;
					// エフェクトを停止する
					bruteForce2EffectView.Stop();
					bruteForce2EffectView.DelayDestroy( transform.parent, fadeoutTime );
					bruteForce2EffectView = null;
				}
			}
		}
		else if( type == PhaseChangeMasterData.eType.PhysicsDefense )
		{
			if( ssPartsRootPhysicsDefense != null )
			{
				// The empty barrier is shown for one second before destruction; the field is
				// cleared only if no new barrier replaced it meanwhile.
				if( isSkipRemoveAnim == false )
				{
					// しっかりと減らせた所を表示させるため
					UpdatePhaseChangeAnimation( PhaseChangeMasterData.eType.PhysicsDefense, 0, PhaseChangeMasterData.ePhaseChange.PhysicsAbatement );
					Script_SpriteStudio_PartsRoot barrierRoot = ssPartsRootPhysicsDefense;
					QUABERENActionDelay.Action(1.0f).Play(() =>
					{
						if( barrierRoot != null )
						{
							GameObject.Destroy( barrierRoot.gameObject );
						}
						if( ssPartsRootPhysicsDefense == barrierRoot )
						{
							ssPartsRootPhysicsDefense = null;
						}
					}
					);
				}
				else
				{
					GameObject.Destroy( ssPartsRootPhysicsDefense.gameObject );
					ssPartsRootPhysicsDefense = null;
				}
			}
		}
		else if( type == PhaseChangeMasterData.eType.Metamorphosis )
		{
			if( ssPartsRootMetamorphosis != null )
			{
				GameObject.Destroy( ssPartsRootMetamorphosis.gameObject );
				ssPartsRootMetamorphosis = null;
			}
			// The special root is cleared before the sprite is shown again, since
			// SetActiveSSObject keeps a hidden sprite hidden while that root is set.
			SetActiveSSObject( true );
		}
		else if( type == PhaseChangeMasterData.eType.Floor )
		{
			// 床固有も非表示にしていた時は表示するようにしておく
			SetActiveSSObject( true );
		}
		else if( type == PhaseChangeMasterData.eType.Unique )
		{
			if( ssPartsRootUnique != null )
			{
				GameObject.Destroy( ssPartsRootUnique.gameObject );
				ssPartsRootUnique = null;
			}
		}
		else if( type == PhaseChangeMasterData.eType.Ghost )
		{
			if( ssPartsRootGhost != null )
			{
				GameObject.Destroy( ssPartsRootGhost.gameObject );
				ssPartsRootGhost = null;
			}
			SetActiveSSObject( true );
		}
		else if( type == PhaseChangeMasterData.eType.Small )
		{
			if( ssPartsRootSmall != null )
			{
				GameObject.Destroy( ssPartsRootSmall.gameObject );
				ssPartsRootSmall = null;
			}
			SetActiveSSObject( true );
		}
	}
	
	/// <summary>
	/// A dead character's ice shatters into a particle effect; a living one plays the fade-out, and
	/// both are cleaned up 0.5 seconds later.
	/// </summary>
	public void RemoveIceAnimation( bool isDead = false )
	{
		if( ssPartsRootIce == null )
		{
			return;
		}

		if( isDead == true )
		{
			GameObject.Destroy( ssPartsRootIce.gameObject );
			ssPartsRootIce = null;
			string path = PARTICLE_ADDRESS + "DamageEffect_Ice";
			GameObject objectPrefab = FileUtility.LoadResource(path) as GameObject;
			removeIceEffectObject = NGUITools.AddChild(ssPlayerOffset, objectPrefab);
			
			ParticleSystem effect = removeIceEffectObject.GetComponentInChildren<ParticleSystem>();
			if( effect != null )
			{
				Material mat = new Material(effect.GetComponent<Renderer>().material);
				if(ssView.ArrayListMeshDraw != null)
				{
					mat.renderQueue = ssView.ArrayListMeshDraw.OffsetDrawQueue + baseRanderQueue;
				}
				else
				{
					mat.renderQueue = ssView.OffsetDrawQueue + baseRanderQueue;
				}
				effect.GetComponent<Renderer>().material = mat;
				effect.Play();
			}
		}
		else
		{
			// The fade-out name adds the capped size and a suffix; a size value of 2 gives
			// Ice02_FadeOut.
			string name = "Ice";
			int iceMaxSize = 3;
			int animSize = Mathf.Min((int)monsterSize,iceMaxSize);
			name = name + animSize.ToString("D2") + "_FadeOut";
			int index = ssPartsRootIce.AnimationGetIndexNo( name );
			if( index >= 0)
			{
				ssPartsRootIce.AnimationPlay( index, 1 );
			}
		}

		StartCoroutine( DelayRemoveIceEffect( isDead ) );
	}

	/// <summary>
	/// The this check stops the cleanup from touching a component destroyed during the wait.
	/// </summary>
	private IEnumerator DelayRemoveIceEffect( bool isDead )
	{
		float delay = 0.5f;
		yield return new WaitForSeconds( delay );

		if( this != null )
		{
			if( isDead == true ){
				Destroy(removeIceEffectObject);
				removeIceEffectObject = null;
			}else if( ssPartsRootIce != null ){
				Destroy(ssPartsRootIce.gameObject);
				ssPartsRootIce = null;
			}
		}
	}

	/// <summary>
	/// Same flow as RemoveIceAnimation, with the prison objects and particle effect.
	/// </summary>
	public void RemovePrisonAnimation( bool isDead = false )
	{
		if( ssPartsRootPrison == null )
		{
			return;
		}

		if( isDead == true )
		{
			GameObject.Destroy( ssPartsRootPrison.gameObject );
			ssPartsRootPrison = null;
			string path = PARTICLE_ADDRESS + "DamageEffect_Prison";
			GameObject objectPrefab = FileUtility.LoadResource(path) as GameObject;
			removePrisonEffectObject = NGUITools.AddChild(ssPlayerOffset, objectPrefab);
			
			ParticleSystem effect = removePrisonEffectObject.GetComponentInChildren<ParticleSystem>();
			if( effect != null )
			{
				Material mat = new Material(effect.GetComponent<Renderer>().material);
				if(ssView.ArrayListMeshDraw != null)
				{
					mat.renderQueue = ssView.ArrayListMeshDraw.OffsetDrawQueue + baseRanderQueue;
				}
				else
				{
					mat.renderQueue = ssView.OffsetDrawQueue + baseRanderQueue;
				}
				effect.GetComponent<Renderer>().material = mat;
				effect.Play();
			}
		}
		else
		{
			string name = "Prison";
			int prisonMaxSize = 3;
			int animSize = Mathf.Min((int)monsterSize,prisonMaxSize);
			name = name + animSize.ToString("D2") + "_FadeOut";
			int index = ssPartsRootPrison.AnimationGetIndexNo( name );
			if( index >= 0)
			{
				ssPartsRootPrison.AnimationPlay( index, 1 );
			}
		}

		StartCoroutine( DelayRemovePrisonEffect( isDead ) );
	}

	private IEnumerator DelayRemovePrisonEffect( bool isDead )
	{
		float delay = 0.5f;
		yield return new WaitForSeconds( delay );

		if( this != null )
		{	
			if( isDead == true ){
				Destroy(removePrisonEffectObject);
				removePrisonEffectObject = null;
			}else if( ssPartsRootPrison != null ){
				Destroy(ssPartsRootPrison.gameObject);
				ssPartsRootPrison = null;
			}
		}
	}

	/// <summary>
	/// Plays the start animation once and switches to the finish animation when it ends; nothing
	/// happens without an oil effect or with an unknown start name.
	/// </summary>
	public void PlayUniquePhaseChangeAnimation( string startAnimationName, string finishAnimationName )
	{
		if( ssPartsRootUnique != null )
		{
			int index = ssPartsRootUnique.AnimationGetIndexNo( startAnimationName );
			if( index >= 0)
			{
				ssPartsRootUnique.FunctionPlayEnd = (GameObject ObjectControl) =>
				{
					int finishIndex = ssPartsRootUnique.AnimationGetIndexNo( finishAnimationName );
					ssPartsRootUnique.AnimationPlay( finishIndex, 0 );
					return true;
				};
				ssPartsRootUnique.AnimationPlay( index, 1 );
			}
		}
	}

	/// <summary>
	/// Calls RemovePhaseChangeAnimation for nine types in turn, passing isDead on, then removes the
	/// darkness overlay at once.
	/// </summary>
	public void RemoveAllPhaseChangeAnimation( bool isDead = false )
	{
		RemovePhaseChangeAnimation( PhaseChangeMasterData.eType.SlipDamage, isDead );
		RemovePhaseChangeAnimation( PhaseChangeMasterData.eType.StopAction, isDead );
		RemovePhaseChangeAnimation( PhaseChangeMasterData.eType.HitDecrease, isDead );
		RemovePhaseChangeAnimation( PhaseChangeMasterData.eType.Buff, isDead );
		RemovePhaseChangeAnimation( PhaseChangeMasterData.eType.Metamorphosis, isDead );
		RemovePhaseChangeAnimation( PhaseChangeMasterData.eType.Unique, isDead );
		RemovePhaseChangeAnimation( PhaseChangeMasterData.eType.Ghost, isDead );
		RemovePhaseChangeAnimation( PhaseChangeMasterData.eType.Small, isDead );
		RemovePhaseChangeAnimation( PhaseChangeMasterData.eType.Empty, isDead );
		RemoveDarknessOverlayObject();
	}

	public bool IsActiveSSObject()
	{
		return ssPartsRoot.gameObject.activeSelf;
	}

	/// <summary>
	/// While a special form is shown and the sprite is hidden, the call returns early, so the
	/// sprite cannot be shown until that form is removed.
	/// </summary>
	public void SetActiveSSObject( bool active )
	{
		if( ssPartsRoot.gameObject.activeSelf == false )
		{
			// 特殊状態では隠せない
			if( ( ssPartsRootMetamorphosis != null || ssPartsRootGhost != null || ssPartsRootSmall != null ) == true )
			{
				return;
			}
		}
		ssPartsRoot.gameObject.SetActive( active );
		SetActiveAttachEffect( active );
	}

	/// <summary>
	/// Toggles the status and buff effect objects that exist; null entries are skipped, and the
	/// special forms, overlay and chara effect are left alone.
	/// </summary>
	public void SetActiveEffectObject( bool isActive )
	{
		List<GameObject> effectObjList = new List<GameObject>();

		Action<GameObject> AddEffectObj = (GameObject x) => {
			if (x != null) {
				effectObjList.Add(x);
			}
		};
		Action<Script_SpriteStudio_PartsRoot> AddPartsRootObj = (Script_SpriteStudio_PartsRoot x) => {
			if (x != null) {
				effectObjList.Add(x.gameObject);
			}
		};
		Action<CriticalNoticeEffectView> AddEffectViewObj = (CriticalNoticeEffectView x) => {
			if (x != null) {
				effectObjList.Add(x.gameObject);
			}
		};

		AddPartsRootObj(ssPartsRootPhysicsDefense);
		AddPartsRootObj(ssPartsRootIce);
		AddPartsRootObj(ssPartsRootPrison);
		AddEffectObj(falconEffectObject);
		AddEffectObj(falconEffect2Object);
		AddEffectViewObj(bruteForceEffectView);
		AddEffectViewObj(bruteForce2EffectView);
		AddPartsRootObj(ssPartsRootUnique);

		foreach (GameObject obj in effectObjList) {
			obj.SetActive(isActive);
		}
	}
	
	/// <summary>
	/// Loads a particle effect under a named part, or under ssPlayerOffset when no part name is
	/// given, and queues its particles right above the character's base block.
	/// </summary>
	private void AddAttachEffect(string effectPath,string attachPartsName=null){
		GameObject prefab = FileUtility.LoadResource(effectPath) as GameObject;
		if (prefab != null)
		{
			GameObject parent = !string.IsNullOrEmpty(attachPartsName) ?  GameState.GetInstance().GetChildPartsTransformByName( ssPlayerOffset.transform.parent , attachPartsName).gameObject : ssPlayerOffset;
			attachEffectObject = NGUITools.AddChild( parent, prefab );
			ParticleSystem[] particleArray = attachEffectObject.GetComponentsInChildren<ParticleSystem>();
			if( particleArray != null && 0 < particleArray.Length )
			{
				foreach( ParticleSystem particle in particleArray )
				{
					Material mat = new Material(particle.GetComponent<Renderer>().material);
					mat.renderQueue = BASE_CHARACTER_RENDER_QUEUE + 1; // 第1ブロックのRenderQueueとする
					particle.GetComponent<Renderer>().material = mat;
					particle.Play();
				}
			}
		} else {
			Debug.LogError("AddAttachEffect name is not exist. effectPath:" + effectPath );
		}
	}
	
	/// <summary>
	/// Plays or stops the attached particles instead of deactivating the object, so stopped
	/// particles can finish on screen.
	/// </summary>
	public void SetActiveAttachEffect( bool active )
	{
		if( attachEffectObject == null )
		{
			return;
		}
		
		ParticleSystem[] particleArray = attachEffectObject.GetComponentsInChildren<ParticleSystem>();
		if( particleArray != null && 0 < particleArray.Length )
		{
			foreach( ParticleSystem particle in particleArray )
			{
				if( active == true )
				{
					particle.Play();
				}
				else
				{
					particle.Stop();
				}
			}
		}
	}
	
	/// <summary>
	/// Each particle is deregistered from the shared effect parent before the attached object is
	/// destroyed.
	/// </summary>
	public void RemoveAttachEffect()
	{
		if( attachEffectObject == null )
		{
			return;
		}

		EffectParentView effectParent = GameViewController.GetInstance().GetEffectParentView();
		ParticleSystem[] particleArray = attachEffectObject.GetComponentsInChildren<ParticleSystem>();
		if( particleArray != null && 0 < particleArray.Length )
		{
			foreach( ParticleSystem particle in particleArray )
			{
				effectParent.RemoveParticleEffect( particle );
			}
		}
		GameObject.Destroy( attachEffectObject );
	}
	
	/// <summary>
	/// Replaces the single held particle effect; "Top" queues it at 3191, "Bottom" just above the
	/// character base, and any other layer keeps the prefab's queue.
	/// </summary>
	public void AddParticle( string name, bool addParent = false, string layer = "Top" )
	{
		// すでにあったらけす
		RemoveParticle();
		string path = PARTICLE_ADDRESS + name;
		GameObject objectPrefab = FileUtility.LoadResource(path) as GameObject;
		if( objectPrefab != null )
		{
			if( addParent == false ){
				particleObject = NGUITools.AddChild( ssPartsRoot.gameObject, objectPrefab );
			} else {
				particleObject = NGUITools.AddChild( ssPlayerOffset, objectPrefab );
			}
			
			ParticleSystem particle = particleObject.GetComponentInChildren<ParticleSystem>();
			if( particle != null )
			{
				Material mat = new Material(particle.GetComponent<Renderer>().material);
				if( layer == "Top" )
				{
					mat.renderQueue = PARTICLE_RENDER_QUEUE;
				}
				else if( layer == "Bottom" )
				{
					mat.renderQueue = BASE_CHARACTER_RENDER_QUEUE + 1;
				}
				particle.GetComponent<Renderer>().material = mat;
				particle.Play();
			}
		} else {
			Debug.LogError("AddParticle name is not exist. name:" + name );
		}
	}
	
	/// <summary>
	/// The stop delay is capped at the removal delay; delay 1 with stopDelay 2 stops and removes
	/// after 1 second, and zero delays act at once.
	/// </summary>
	public void RemoveParticle( float delay = 0.0f, float stopDelay = 0.0f )
	{
		if( stopDelay > delay )
		{
			stopDelay = delay;
		}

		if( stopDelay == 0.0f )
		{
			if( particleObject != null )
			{
				ParticleSystem particle = particleObject.GetComponentInChildren<ParticleSystem>();
				if( particle != null )
				{
					particle.Stop();
				}
			}
		}
		else
		{
			StartCoroutine( DelayStopParticle( stopDelay ) );
		}

		if( delay == 0.0f )
		{
			if( particleObject != null )
			{
				GameObject.Destroy( particleObject );
				particleObject = null;
			}
		}
		else
		{
			StartCoroutine( DelayRemoveParticle( delay ) );
		}
	}

	/// <summary>
	/// Stops the particle after the wait if the component and the effect still exist.
	/// </summary>
	private IEnumerator DelayStopParticle( float delay )
	{
		yield return new WaitForSeconds( delay );
		if( this != null && particleObject != null )
		{
			ParticleSystem particle = particleObject.GetComponentInChildren<ParticleSystem>();
			if( particle != null )
			{
				particle.Stop();
			}
		}
	}

	/// <summary>
	/// Destroys whatever particle object is held when the wait ends, which may be a newer one added
	/// during the delay.
	/// </summary>
	private IEnumerator DelayRemoveParticle( float delay )
	{
		yield return new WaitForSeconds( delay );
		if( this != null && particleObject != null )
		{
			GameObject.Destroy( particleObject );
			particleObject = null;
		}
	}
	
	/// <summary>
	/// Replaces any existing chara effect, loops animName when the name exists, and resyncs so the
	/// new part gets its depth.
	/// </summary>
	public void AddCharaEffect( string prefName, string animName )
	{
		if( ssPartsRootCharaEffect != null )
		{
			RemoveCharaEffect();
		}
		
		// スプライトスタジオのプレファブを準備
		string inssPrefPass = SS_PREF_ADDRESS + prefName;
		GameObject inssPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(inssPrefPass, "BaseSSCharacterView_" + inssPrefPass);
		referenceSSObjectPathList.Add(inssPrefPass);

		GameObject obj = NGUITools.AddChild(ssPlayerOffset, inssPref);
		ssPartsRootCharaEffect = obj.GetComponent<Script_SpriteStudio_PartsRoot>();
		int index = ssPartsRootCharaEffect.AnimationGetIndexNo( animName );
		if( index >= 0)
		{
			ssPartsRootCharaEffect.AnimationPlay( index, 0 );
		}
		UpdatePosition();
	}

	/// <summary>
	/// Plays once; with isCompleteRemove the effect destroys itself when the playback ends.
	/// </summary>
	public void PlayCharaEffectAnimation( string animName, bool isCompleteRemove = false )
	{
		if( ssPartsRootCharaEffect != null )
		{
			int index = ssPartsRootCharaEffect.AnimationGetIndexNo( animName );
			if( index >= 0)
			{
				// 再生完了でエフェクトを消すかどうか
				if( isCompleteRemove == true )
				{
					ssPartsRootCharaEffect.FunctionPlayEnd = (GameObject ObjectControl) =>
					{
						RemoveCharaEffect();
						return true;
					};
				}
				ssPartsRootCharaEffect.AnimationPlay( index, 1 );
			}
		}
	}

	/// <summary>
	/// Plays once, then loops afterAnimName; the end callback replaces any callback set earlier.
	/// </summary>
	public void PlayCharaEffectAnimation( string animName, string afterAnimName )
	{
		if( ssPartsRootCharaEffect != null )
		{
			int index = ssPartsRootCharaEffect.AnimationGetIndexNo( animName );
			if( index >= 0)
			{
				// 再生完了でアニメーションを切り替える
				ssPartsRootCharaEffect.FunctionPlayEnd = (GameObject ObjectControl) =>
				{
					int afterIndex = ssPartsRootCharaEffect.AnimationGetIndexNo( afterAnimName );
					ssPartsRootCharaEffect.AnimationPlay( afterIndex, 0 );
					return true;
				};
				ssPartsRootCharaEffect.AnimationPlay( index, 1 );
			}
		}
	}

	public void RemoveCharaEffect()
	{
		if( ssPartsRootCharaEffect != null )
		{
			GameObject.Destroy( ssPartsRootCharaEffect.gameObject );
			ssPartsRootCharaEffect = null;
		}
	}

	/// <summary>
	/// Spreads num copies of a prefab evenly in a ring under a parent with its own explicit queue;
	/// each copy then orbits through RotateAroundObject.
	/// </summary>
	public void PlayRotateEffect( string prefabPath, int num, float rad, float speed, string subPartsName = null )
	{
		GameObject prefab = FileUtility.LoadResource(prefabPath) as GameObject;
		if( prefab == null )
		{
			Debug.LogError("BaseSSCharacterView PlayRotateEffect pref is null. path:"+ prefabPath );
			return;
		}

		RemoveRotateEffect();
		rotateEffectRootObject = new GameObject("StatusChangeOffset_RotateEffet");
		Transform parent = !string.IsNullOrEmpty( subPartsName ) ? GameState.GetInstance().GetChildPartsTransformByName( ssPlayerOffset.transform.parent , subPartsName)  : ssPlayerOffset.transform.parent;
		rotateEffectRootObject.transform.parent = parent;
		rotateEffectRootObject.transform.localScale = Vector3.one;
		rotateEffectRootObject.transform.localPosition = Vector3.zero;
		
		UIPanel panel = rotateEffectRootObject.AddComponent<UIPanel>();
		panel.renderQueue = UIPanel.RenderQueue.Explicit;
		panel.startingRenderQueue = 3500;
		
		// With num 4 the copies sit at 0, 90, 180 and 270 degrees with z rotations of -90, 0, 90
		// and 180; the radius is divided by the tile width first.
		float setAngle = 360.0f / num;
		float localRadius = rad / MapView.GetTileSize().x;
		
		for( int i = 0; i < num; i++)
		{
			GameObject childObject = NGUITools.AddChild(rotateEffectRootObject, prefab);
			Vector3 localPosition = childObject.transform.position;
			float angle = setAngle * i * Mathf.Deg2Rad;
			localPosition.x += localRadius * Mathf.Cos(angle);
			localPosition.y += localRadius * Mathf.Sin(angle);
			childObject.transform.position = localPosition;
			UbhTransformExtention.SetLocalEulerAnglesZ( childObject.transform , setAngle * i - 90.0f );

			RotateAroundObject rotateObject = childObject.AddComponent<RotateAroundObject>();
			rotateObject.Init( rotateEffectRootObject, speed );
		}

		NGUITools.SetLayer(rotateEffectRootObject, gameObject.layer);
	}

	/// <summary>
	/// Sends each ring copy toward the centre while fading, then removes the ring just after
	/// fadeTime.
	/// </summary>
	public void FireRotateEffect( float moveSpeed, float fadeTime )
	{
		if( rotateEffectRootObject == null )
		{
			return;
		}
		float localMoveSpeed = moveSpeed / MapView.GetTileSize().x;
		foreach( Transform childObject in rotateEffectRootObject.transform )
		{
			RotateAroundObject rotateEffect = childObject.GetComponent<RotateAroundObject>();
			if(rotateEffect != null)
			{
				rotateEffect.MoveToCenterPos(localMoveSpeed, fadeTime);
				rotateEffect.FadeOut( fadeTime );
			}
		}

		// 演出時間で消しておく
		QUABERENActionDelay.Action(fadeTime + 0.01f).Play(() =>
		{
			RemoveRotateEffect();
		}
		);
	}
	
	/// <summary>
	/// Scatters the ring copies within the given bounds while they fade, then removes the ring just
	/// after fadeTime.
	/// </summary>
	public void ReleaseRotateEffect( float fadeTime, float minX, float maxX, float minY, float maxY, float addY )
	{
		if( rotateEffectRootObject == null )
		{
			return;
		}

		foreach( Transform childObject in rotateEffectRootObject.transform )
		{
			RotateAroundObject rotateEffect = childObject.GetComponent<RotateAroundObject>();
			if( rotateEffect != null )
			{
				rotateEffect.PlayReleaseAnimation( minX, maxX, minY, maxY, addY );
				rotateEffect.FadeOut( fadeTime );
			}
		}
		// 演出時間で消しておく
		QUABERENActionDelay.Action(fadeTime + 0.01f).Play(() =>
		{
			RemoveRotateEffect();
		}
		);
	}
	
	public void RemoveRotateEffect()
	{
		if( rotateEffectRootObject != null )
		{
			Destroy( rotateEffectRootObject );
			rotateEffectRootObject = null;
		}
	}

	/// <summary>
	/// Circles the character around its current spot count times; the first frame moves it radius
	/// units to the right, and it ends back on the spot.
	/// </summary>
	public void PlayRollAnimation( int count, float time, float radius, Action callback )
	{
		rollAnimationPivot = this.transform.localPosition;
		rollAnimationRadius = radius;
		onCompleteRollAnimation = callback;

		float startDegree = 0.0f;
		float endDegree = 360.0f * count;
	
		float plusX = Mathf.Cos( startDegree * Mathf.Deg2Rad ) * rollAnimationRadius;
		float plusY = Mathf.Sin( startDegree * Mathf.Deg2Rad ) * rollAnimationRadius;
		Vector2 basePosition = rollAnimationPivot;
		basePosition.x += plusX;
		basePosition.y += plusY;
		transform.localPosition = basePosition;
		UpdatePosition();

		// The angle runs linearly from 0 to 360 times count; a count of 2 gives 720 degrees.
		iTween.ValueTo( gameObject, iTween.Hash( "from", startDegree, "to", endDegree, "time", time, "onupdate", "OnUpdatePlayRollAnimation", "oncomplete", "OnCompletePlayRollAnimation", "easetype", iTween.EaseType.linear) );
	}

	private void OnUpdatePlayRollAnimation( float val )
	{
		float plusX = Mathf.Cos( val * Mathf.Deg2Rad ) * rollAnimationRadius;
		float plusY = Mathf.Sin( val * Mathf.Deg2Rad ) * rollAnimationRadius;
		Vector2 nextPosition = rollAnimationPivot;
		nextPosition.x += plusX;
		nextPosition.y += plusY;
		transform.localPosition = nextPosition;
		UpdatePosition();
	}

	private void OnCompletePlayRollAnimation()
	{
		transform.localPosition = rollAnimationPivot;
		UpdatePosition();
		
		if( onCompleteRollAnimation != null )
		{
			onCompleteRollAnimation();
		}
	}

	/// <summary>
	/// The shake size is scaled by the UI scale and the parent scale; x 10 with a combined ratio of
	/// 0.5 shakes 5 units.
	/// </summary>
	public void PlayShakeSpriteAnimation( float x, float y, float time, Action callback = null )
	{
		// UIのスケールも加味する
		Vector3 screenRatio = GameViewController.GameUIScale();
		float ratio = screenRatio.x * transform.parent.localScale.x;

		onCompleteShakeAnimation = callback;
		iTween.ShakePosition( gameObject, iTween.Hash( "x", x * ratio, "y", y * ratio, "time", time, "oncomplete", "OnCompleteShakeSpriteAnimation" ) );
	}

	private void OnCompleteShakeSpriteAnimation()
	{
		if( onCompleteShakeAnimation != null )
		{
			onCompleteShakeAnimation();
		}
	}
	
	/// <summary>
	/// Moves in a straight line with a sideways curve; the callback runs before the rotation is
	/// reset.
	/// </summary>
	public void PlayMetamorphosisEscapeAnimation( Vector2 p, Action callback, iTween.EaseType type = iTween.EaseType.easeOutCubic, float time = 1.0f, bool isRotate = false )
	{
		startAnimationPosition = new Vector2( transform.localPosition.x, transform.localPosition.y );
		nextAnimationPosition = p;
		
		onCompleteAnimation = callback;
		
		if( isRotate == true )
		{
			float currentRotateZ = Mathf.Atan2( nextAnimationPosition.y - startAnimationPosition.y, nextAnimationPosition.x - startAnimationPosition.x) * Mathf.Rad2Deg + 90.0f;
			transform.localRotation = Quaternion.Euler( 0, 0, currentRotateZ );
		}

		iTween.ValueTo( gameObject, iTween.Hash( "from", 0.0f, "to", 1.0f, "time", time, "islocal", true, "onupdate", "OnUpdateMetamorphosisEscapeAnimation", "oncomplete", "OnCompleteMetamorphosisEscapeAnimation", "easetype", type ) );
	}

	/// <summary>
	/// The sideways offset follows a sine curve peaking at 12 units halfway; moving up it bends to
	/// the left, moving down to the right.
	/// </summary>
	private void OnUpdateMetamorphosisEscapeAnimation( float val )
	{
		// 開始の座標から終着への座標まで移動する
		Vector2 nextPosition = Vector2.Lerp( startAnimationPosition, nextAnimationPosition, val );
		// カーブアニメーション用
		float seed = Mathf.Lerp( 0.0f, 180.0f, val );
		float addSeed = 12.0f;

		Vector2 offset = Vector2.zero;
		if( startAnimationPosition.y < nextAnimationPosition.y )
		{
			offset.x = -addSeed * Mathf.Sin( seed * Mathf.Deg2Rad );
		}
		else if( startAnimationPosition.y > nextAnimationPosition.y )
		{
			offset.x = addSeed * Mathf.Sin( seed * Mathf.Deg2Rad );
		}
		else if( startAnimationPosition.x > nextAnimationPosition.x )
		{
			offset.y = -addSeed * Mathf.Sin( seed * Mathf.Deg2Rad );
		}
		else if( startAnimationPosition.x < nextAnimationPosition.x )
		{
			offset.y = addSeed * Mathf.Sin( seed * Mathf.Deg2Rad );
		}
		
		transform.localPosition = nextPosition + offset;
		UpdatePosition();
	}
	
	private void OnCompleteMetamorphosisEscapeAnimation()
	{
		if( onCompleteAnimation != null )
		{
			onCompleteAnimation();
		}
		transform.localRotation = defaultLocalRotation;
		UpdatePosition();
	}

	/// <summary>
	/// The particle materials are copied and queued at 3200 but not played here; the object is held
	/// for RemoveEffectObject.
	/// </summary>
	public void AddEffectObject( string effectPath )
	{
		GameObject prefab = FileUtility.LoadResource(effectPath) as GameObject;
		effectObject = NGUITools.AddChild(ssPlayerOffset, prefab);
		ParticleSystem[] particleArray = effectObject.GetComponentsInChildren<ParticleSystem>();
		if( particleArray != null ){
			foreach( ParticleSystem particle in particleArray )
			{
				Material mat = new Material(particle.GetComponent<Renderer>().material);
				mat.renderQueue = 3200;
				particle.GetComponent<Renderer>().material = mat;
			}
		}
	}

	/// <summary>
	/// Destroys the effect last created by AddEffectObject.
	/// </summary>
	public void RemoveEffectObject( string effectPath )
	{
		Destroy( effectObject );
		effectObject = null;
	}

	/// <summary>
	/// Creates the critical notice effect on first use and resizes it on every call from the turn
	/// value.
	/// </summary>
	public void UpdateCriticalNoticeEffect( int turn )
	{
		if( criticalNoticeEffectView == null )
		{
			string path = PARTICLE_ADDRESS + "EnemyCriticalBgEffect_" + monsterSize.ToString();
			GameObject prefab = FileUtility.LoadResource( path ) as GameObject;
			GameObject inObj = NGUITools.AddChild( ssPlayerOffset, prefab );
			criticalNoticeEffectView = inObj.GetComponent<CriticalNoticeEffectView>();
		}

		criticalNoticeEffectView.UpdateParticleSize( turn, 2 );
	}

	public void HideCriticalNoticeEffect()
	{
		if( criticalNoticeEffectView == null )
		{
			return;
		}

		criticalNoticeEffectView.Stop();

		StartCoroutine( DelayRemoveCriticalNoticeEffect() );
	}

	/// <summary>
	/// Destroys the stopped effect after 0.5 seconds so its particles can fade.
	/// </summary>
	private IEnumerator DelayRemoveCriticalNoticeEffect()
	{
		float delay = 0.5f;
		yield return new WaitForSeconds( delay );

		GameObject.Destroy( criticalNoticeEffectView.gameObject );
		criticalNoticeEffectView = null;
	}
	
	/// <summary>
	/// Created on first use, then resized from the turn and the maximum turn.
	/// </summary>
	public void UpdatePowerUpSkillEffectView(int turn, int maxTurn)
	{
		if( powerUpSkillEffectView == null )
		{
			string path = PARTICLE_ADDRESS + "SkillOverlap_BgEffect";
			GameObject prefab = FileUtility.LoadResource( path ) as GameObject;
			GameObject inObj = NGUITools.AddChild( ssPlayerOffset, prefab );
			powerUpSkillEffectView = inObj.GetComponent<CriticalNoticeEffectView>();
		}
		
		powerUpSkillEffectView.UpdateParticleSize( turn, maxTurn );
	}
	
	/// <summary>
	/// The field is cleared at once, so a later update starts a new effect while the old one is
	/// still fading.
	/// </summary>
	public void HidePowerUpSkillEffect( float delay )
	{
		if( powerUpSkillEffectView == null )
		{
			return;
		}

		powerUpSkillEffectView.DelayDestroy( null, delay);
		powerUpSkillEffectView = null;
	}
	
	public float GetScale()
	{
		return ssPlayerOffset.transform.localScale.x;
	}
	
	/// <summary>
	/// The rest offset's y grows with the scale, so a y of 20 at scale 2 becomes 40, and the lunge
	/// uses the new rest point.
	/// </summary>
	public void SetScale( float scale, float time )
	{
		Vector3 pos = defaultOffsetPosition;
		pos.y *= scale;
		ssPlayerOffset.transform.localPosition = pos;
		defaultTweenPosition = ssPlayerOffset.transform.localPosition;
		// The scale is set at once when time is 0 or less or already matches; otherwise it eases
		// over time.
		if( ( time <= 0 ) || scale == ssPlayerOffset.transform.localScale.x )
		{
			ssPlayerOffset.transform.localScale = new Vector3( scale, scale, 1.0f );
		}
		else
		{
			iTween.ValueTo( gameObject, iTween.Hash( "from", ssPlayerOffset.transform.localScale.x, "to", scale, "time", time, "islocal", true, "onupdate", "OnUpdateScaleAnimation", "easetype", iTween.EaseType.easeOutCubic ) );
		}
	}

	private void OnUpdateScaleAnimation( float val )
	{
		ssPlayerOffset.transform.localScale = new Vector3( val, val, 1.0f );
	}
	
	/// <summary>
	/// Rotates the sprite offset; with isWithBg and the GameState sub state active, the map
	/// background turns with it.
	/// </summary>
	public void SetRotation( float angle, float time, bool isWithBg = false )
	{
		iTween.RotateTo( ssPlayerOffset, new Vector3( 0, 0, angle ), time );
		if( isWithBg == true && App.GetInstance().GetCurrentSubState().name == "GameState" )
		{
			// ステート通知
			MapView mapView = GameViewController.GetInstance().GetMapView();
			if( mapView != null )
			{
				mapView.RotationBg( angle, time );
			}
		}
	}
	
	/// <summary>
	/// Clears the held references and releases one asset reference for each recorded path entry, so
	/// a path loaded twice is released twice.
	/// </summary>
	protected void OnDestroy()
	{
		// スプライトスタジオのアセットデータ
		ssView = null;
		ssPartsRoot = null;
		ssDarknessOverlayPartsRoot = null;
		ssPartsRootFallAnimation = null;
		slipDamagePhaseChangeObject = null;
		stopActionPhaseChangeObject = null;
		hitDecreasePhaseChangeObject = null;
		
		ssPartsRootIce = null;
		ssPartsRootPrison = null;
		
		falconEffectObject = null;
		falconEffect2Object = null;
		bruteForceEffectView = null;
		bruteForce2EffectView = null;
		ssPartsRootPhysicsDefense = null;
		ssPartsRootMetamorphosis = null;
		ssPartsRootGhost = null;
		ssPartsRootSmall = null;
		ssPartsRootUnique = null;
		ssPartsRootCharaEffect = null;
		rotateEffectRootObject = null;
		removeIceEffectObject = null;
		removePrisonEffectObject = null;
		particleObject = null;
		

		effectObject = null;
		criticalNoticeEffectView = null;
		powerUpSkillEffectView = null;
		attachEffectObject = null;
		ssPref = null;

		Debug.Log( "BaseSSCharacterView OnDestroy referenceSSObjectPathList.Count:"+ referenceSSObjectPathList.Count + " name:"+ gameObject.name );
		// Each entry is released with the same tag used when it was loaded, and the list is then
		// set to null.
		if(referenceSSObjectPathList.Count > 0)
		{
			foreach(string path in referenceSSObjectPathList)
			{
				DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(path, "BaseSSCharacterView_" + path);
			}
			referenceSSObjectPathList = null;
		}
	}
}
