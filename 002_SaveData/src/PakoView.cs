/*
 * Sets up and drives the Pako SpriteStudio character. InitPakoView adds a draw manager to
 * ssPakoOffset, loads the ss_Pako prefab through the asset bundle manager and hides it; OnDestroy
 * releases that reference under the same key. PlayAnimation builds a clip name from the dog-or-box
 * flag and the enum, looks it up for the current language, and sends the clip's end to the stored
 * callback. SetActivePako switches visibility and the touch collider together, and clicks only
 * reach the callback while Pako is visible. InitPakoView must run first, since the other methods
 * use ssPartsRoot and ssPakoOffset.
 */
using UnityEngine;
using System;

public class PakoView : MonoBehaviour
{
	#region アニメーションタイプ.
	public enum eAnim
	{
		None,
		Idle1,
		Idle2,
		Idle3,
		Dog,
		Box,
		Walk,
		Bow,
		BowWow,
		Bow_NoWan,
		DogIdle,
		In,
		Out,
		Out_f,
		Sleep,
	}
	#endregion

	#region 定数宣言.
	/// <summary>
	/// ss_Pakoのrenderqueue.
	/// </summary>
	public const int SS_PAKO_RENDER_QUEUE = 3313;

	// ss_Pakoのアセットバンドルパス.
	private const string SS_PAKO_PREF_NAME = "SpriteStudioFiles/Prefab/ss_Pako";
	#endregion

	#region 変数宣言.
	/// <summary>
	/// ssを乗せるオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject ssPakoOffset = null;
	
	/// <summary>
	/// [SS5]ss_Pakoシーン管理.
	/// </summary>
	private Script_SpriteStudio_DrawManagerView ssView = null;

	/// <summary>
	/// [SS5]ss_Pakoパーツ管理.
	/// </summary>
	private Script_SpriteStudio_PartsRoot ssPartsRoot = null;

	/// <summary>
	/// 再生終了時のコールバック.
	/// </summary>
	private Action playEndCallback = null;

	/// <summary>
	/// Pakoアイコンのクリックした時に呼び出すコールバック.
	/// </summary>
	private Action onClickPakoIconCallBack = null;

	/// <summary>
	/// Chooses the clip prefix: true uses "Box2_" and false uses "Box1_".
	/// </summary>
	private bool isPetDog = false;

	/// <summary>
	/// Updated only when a clip is found and played.
	/// </summary>
	private eAnim currentAnimation = eAnim.None;
	#endregion

	#region パブリックメソッド.
	/// <summary>
	/// Pako初期化.
	/// </summary>
	/// <param name="isPet">Whether pako is a dog.</param>
	public void InitPakoView( bool isPet )
	{
		ssView = ssPakoOffset.AddComponent<Script_SpriteStudio_DrawManagerView>();

		// MeshFilter and MeshRenderer are added together only when no MeshRenderer exists yet.
		if( ssPakoOffset.GetComponent<MeshRenderer>() == null )
		{
			ssPakoOffset.AddComponent<MeshFilter>();
			ssPakoOffset.AddComponent<MeshRenderer>();
		}

		int ssPakoQueue = Library_SpriteStudio.DrawManager.ValueKindDrawQueue
							[(int)Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT];

		ssView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;
		// The offset makes the base transparent queue plus the offset equal SS_PAKO_RENDER_QUEUE;
		// for example, a base of 3000 gives an offset of 313.
		ssView.OffsetDrawQueue = SS_PAKO_RENDER_QUEUE - ssPakoQueue;

		// The reference key "PakoView_" plus the path must match the one released in OnDestroy.
		GameObject ssObject = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject( SS_PAKO_PREF_NAME, "PakoView_" + SS_PAKO_PREF_NAME );
		GameObject ss_partsroot = NGUITools.AddChild( ssPakoOffset, ssObject);
		ssPartsRoot = ss_partsroot.GetComponent<Script_SpriteStudio_PartsRoot> ();
		
		isPetDog = isPet;
		// Pako starts hidden with touch disabled.
		SetActivePako( false );
		currentAnimation = eAnim.None;
	}

	/// <summary>
	/// Pakoが表示されているか.
	/// </summary>
	/// <returns>true : Pakoが表示されている.</returns>
	public bool IsActivePako()
	{
		return ssPakoOffset.activeSelf;
	}

	/// <summary>
	/// Pakoの表示状態を切り替え.
	/// </summary>
	/// <param name="isActive">Whether to active pako.</param>
	public void SetActivePako( bool isActive )
	{
		ssPakoOffset.SetActive( isActive );
		
		// タッチ判定のOn/Off.
		BoxCollider coll = gameObject.GetComponent<BoxCollider>();
		// The BoxCollider is optional; without one, only visibility changes.
		if( coll != null )
		{
			coll.enabled = isActive;
		}
	}
	
	/// <summary>
	/// 犬か箱かの設定.
	/// </summary>
	/// <param name="isPet">Whether pako is a dog.</param>
	public void SetPetDog( bool isPet )
	{
		isPetDog = isPet;
	}
	
	/// <summary>
	/// アニメーション再生.
	/// </summary>
	/// <param name="anim">アニメーション.</param>
	/// <param name="callback">再生終了時のコールバック.</param>
	public void PlayAnimation( eAnim anim, Action callback, int playTimes = 1, float rateTime = 1.0f )
	{
		// activeInHierarchy also counts hidden parents; in that case nothing plays and the
		// callback runs at once.
		if( ssPartsRoot.gameObject.activeInHierarchy == false )
		{
			if( callback != null )
			{
				callback();
			}
			return;
		}

		// The callback is stored before the lookup; if no clip matches, nothing plays and the
		// callback is not called here.
		playEndCallback = callback;
		// For example, isPetDog true with Walk gives "Box2_Walk".
		string animName = ( isPetDog ) ? "Box2_" : "Box1_";
		animName += anim.ToString();
		string lang = LangInfo.Lang;
		// The index is looked up for the language in LangInfo.Lang, and a negative result means
		// there is no such clip.
		int fileNo = ssPartsRoot.AnimationGetLocalizedIndexNo( animName, lang );
		
		if( fileNo >= 0 )
		{
			// 再生終了時に呼ばれる関数.
			ssPartsRoot.FunctionPlayEnd = CallbackPlayEnd;
			// アニメーションを再生する.
			ssPartsRoot.AnimationPlay( fileNo, playTimes, -1, rateTime );
			currentAnimation = anim;
		}
	}
	
	/// <summary>
	/// アニメーション再生終了時コールバック.
	/// </summary>
	/// <returns>true.</returns>
	/// <param name="ObjectControl">ObjectControl.</param>
	private bool CallbackPlayEnd( GameObject ObjectControl )
	{
		// The callback is not cleared, so it runs again on a later clip end unless PlayAnimation
		// replaces it.
		if( playEndCallback != null )
		{
			playEndCallback();
		}
		
		return true;
	}
	
	/// <summary>
	/// Pakoアイコンのクリックした時に呼び出すコールバック.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void SetOnClickPakoIconCallBack( Action callback )
	{
		onClickPakoIconCallBack = callback;
	}
	
	/// <summary>
	/// Pakoアイコンのクリック処理.
	/// </summary>
	private void OnClickPakoIcon()
	{
		// Clicks are ignored while the SS offset is hidden.
		if( onClickPakoIconCallBack != null && ssPakoOffset.activeSelf == true )
		{
			onClickPakoIconCallBack();
		}
	}

	/// <summary>
	/// アニメーション再取得.
	/// </summary>
	/// <returns>The current animation.</returns>
	public eAnim GetCurrentAnimation()
	{
		return currentAnimation;
	}
	#endregion

	#region パコ演出用.
	/// <summary>
	/// 指定した座標からPakoが引き返す演出再生.
	/// </summary>
	/// <param name="distance">移動する距離.</param>
	/// <param name="time">演出時間.</param>
	/// <param name="callback">終了時のコールバック.</param>
	public void PlayMoveAnimation( float distance, float time, Action callback = null )
	{
		// Walk is played with a play count of 0 and no callback.
		PlayAnimation( eAnim.Walk, null, 0 );

		// Moves left by distance from the current x; for example, x 100 and distance 40 end at 60.
		float nextPositionX = ssPakoOffset.transform.localPosition.x - distance;

		// Only ssPakoOffset is tweened, not this object.
		iTween.MoveTo( ssPakoOffset,
					iTween.Hash( "x", nextPositionX,
								"time", time,
								"islocal", true,
								"easetype", iTween.EaseType.Linear ) );

		// The callback is timed separately with the same duration instead of being tied to the
		// tween's completion.
		QUABERENActionDelay.Action( time )
					.Play(() => {
								if( callback != null )
								{
									callback();
								} 
								return;
							});
	}
	
	/// <summary>
	/// 座標をリセットする.
	/// </summary>
	public void ResetPosition()
	{
		Vector3 pakoPosition = ssPakoOffset.transform.localPosition;
		// Only x returns to 0, which undoes PlayMoveAnimation; y and z are kept.
		pakoPosition.x = 0f;
		ssPakoOffset.transform.localPosition = pakoPosition;
	}
	#endregion

	/// <summary>
	/// オブジェクト破壊時.
	/// </summary>
	private void OnDestroy()
	{
		ssView = null;
		ssPartsRoot = null;
		playEndCallback = null;
		onClickPakoIconCallBack = null;

		// Releases the reference taken in InitPakoView, using the same key.
		DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter( SS_PAKO_PREF_NAME, "PakoView_" + SS_PAKO_PREF_NAME );
	}
}
