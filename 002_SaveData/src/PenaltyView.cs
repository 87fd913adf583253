using System;
using UnityEngine;

/// <summary>
/// ペナルティ (ランダム召喚された対戦相手). 召喚獣化した後、プレイヤーへ飛んで攻撃する.
/// </summary>
public class PenaltyView : MonoBehaviour
{
	// SpriteStudio のアニメーション名
	public enum eAnim
	{
		BecomeWisp,     // 召喚獣化
		Attack,         // 攻撃
	}

	private const string ssPrefPath = "SpriteStudioFiles/Prefab/";

	public GameObject ssParent;     // SpriteStudio オブジェクトの親

	private Script_SpriteStudio_PartsRoot _ssPartsRoot;
	private Action<string> _onMoveCallback;

	/// <summary>
	/// ペナルティの見た目 (SpriteStudio のプレハブ penaltyPrefName) を作る.
	/// </summary>
	public void InitPenaltyView(string penaltyPrefName)
	{
		GameObject prefab = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(ssPrefPath + penaltyPrefName, "PenaltyView_" + ssPrefPath + penaltyPrefName);
		GameObject ssObject = NGUITools.AddChild(ssParent, prefab);
		_ssPartsRoot = ssObject.GetComponent<Script_SpriteStudio_PartsRoot>();
	}

	/// <summary>
	/// アニメーションを1回再生する.
	/// </summary>
	public void PlayAnimation(eAnim anim)
	{
		if (_ssPartsRoot == null)
		{
			return;
		}
		int index = _ssPartsRoot.AnimationGetIndexNo(anim.ToString());
		_ssPartsRoot.AnimationPlay(index, 1);
	}

	/// <summary>
	/// p へ time 秒で移動し、終わったら callback にこのオブジェクトの名前を渡す. time 0 はすぐに移動する.
	/// </summary>
	public void MoveTo(Vector2 p, Action<string> callback, iTween.EaseType type, float time)
	{
		_onMoveCallback = callback;

		if (time == 0.0f)
		{
			transform.localPosition = p;
			OnCompleteMoveTo();
			return;
		}

		iTween.MoveTo(gameObject, iTween.Hash(
			"x", p.x, "y", p.y, "time", time, "islocal", true,
			"oncomplete", "OnCompleteMoveTo", "easetype", type
		));
	}

	/// <summary>
	/// MoveTo完了
	/// </summary>
	private void OnCompleteMoveTo()
	{
		Action<string> callback = _onMoveCallback;
		_onMoveCallback = null;
		if (callback != null)
		{
			callback(gameObject.name);
		}
	}
}
