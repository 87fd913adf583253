/*
 * Keeps a keyed set of effects under this transform, each a holder object whose child is a
 * SpriteStudio prefab instance carrying an EffectView, and drives their playback and removal.
 * AddEffect builds a holder, or only moves it when the key exists, and AttachEffect adds more
 * prefabs under an existing view. Each SpriteStudio path loaded or re-referenced for a view is
 * recorded under that view's instance ID. RemoveEffect and OnDestroy later subtract one reference
 * count per recorded path. PlayEffect starts a coroutine that waits out an optional delay, then
 * hands the render queue and tween settings to the view.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// エフェクト親.
/// ドロップやマスエフェクトの表示
/// </summary>
public class EffectParentView : MonoBehaviour 
{
    /// <summary>
    /// Prefix joined to prefab names to form the SpriteStudio asset path; with the class name and
    /// an underscore in front, the same path is also the second argument of every load, add and
    /// subtract call.
    /// </summary>
    private const string SS_PREF_ADDRESS = "SpriteStudioFiles/Prefab/";
	/// <summary>
	/// Render queue for eMode.Top; eMode.Bottom uses the lower BOTTOM_EFFECT_RENDER_QUEUE, and
	/// DelayPlayEffect adds addRenderQueue to either one.
	/// </summary>
	public const int DEFAULT_EFFECT_RENDER_QUEUE = 3200;
	public const int BOTTOM_EFFECT_RENDER_QUEUE = 3030;

	public enum eMode {
		Top,
		Bottom,
	}

	/// <summary>
	/// Maps a key to the EffectView on the prefab child; the holder is that view's
	/// transform.parent, which is what gets moved and destroyed.
	/// </summary>
	private Dictionary<String,EffectView> effectViewDictionary;
	/// <summary>
	/// Caches the prefab per name, so a second AddEffect with the same name skips loading and only
	/// adds a reference count for the path.
	/// </summary>
	private Dictionary<string, GameObject> ssPrefDictionary;
	/// <summary>
	/// Maps a view's instance ID, as a string, to each SpriteStudio path counted for that view,
	/// with one entry per load or added reference. Unlike the other two maps, it is created at
	/// declaration rather than in Awake.
	/// </summary>
	private Dictionary<string, List<string>> referenceSSObjectPathDictionary = new Dictionary<string, List<string>>();
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		effectViewDictionary = new  Dictionary<String,EffectView>();
		ssPrefDictionary = new  Dictionary<string,GameObject>();
	}

    /// <summary>
    /// エフェクト追加
    /// </summary>
    /// <param name="key"></param>
    /// <param name="prefName"></param>
    /// <param name="position"></param>
    public void AddEffect(string key, string prefName, Vector3 position)
    {
        // A new key builds a holder; an existing key only repositions its holder, leaving the
        // prefab and reference counts as they are.
        if (!effectViewDictionary.ContainsKey(key))
        {
            // SpriteStudioのアニメーション再生に必要なPrefabの取り出し
            GameObject ssAnimPref;
            string ssPrefPath = SS_PREF_ADDRESS + prefName;
            if (!ssPrefDictionary.ContainsKey(prefName))
            {
                //アセットバンドル取得
                ssAnimPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(ssPrefPath, nameof(EffectParentView) + "_" + ssPrefPath);
                ssPrefDictionary.Add(prefName, ssAnimPref);
            }
            else
            {
                ssAnimPref = ssPrefDictionary[prefName];

                // A cached null entry is not reused: the prefab is loaded again, the cache entry
                // is replaced and a warning is logged.
                if (ssAnimPref != null)
                {
                    DRAssetBundleManager.GetInstance().AddingSpriteStudioReferenceCounter(ssPrefPath, nameof(EffectParentView) + "_" + ssPrefPath);
                }
                else
                {
                    ssAnimPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(ssPrefPath, nameof(EffectParentView) + "_" + ssPrefPath);
                    ssPrefDictionary[prefName] = ssAnimPref;
                    Debug.LogWarning(nameof(EffectParentView) + " AddEffect reload sprite studio object. prefName:" + prefName);
                }
            }

            // EffectObject作成
            var effectObject = new GameObject(prefName);
            // The holder sits under this object at the given local position, with unit scale and
            // this object's layer. The prefab instance goes at the holder's origin, so moving the
            // holder moves the whole effect.
            effectObject.transform.parent = this.transform;
            effectObject.transform.localPosition = position;
            effectObject.transform.localScale = new Vector3(1, 1, 1);
			effectObject.layer = this.gameObject.layer;

            // SpriteStudioAnimation追加
            var effectChild = NGUITools.AddChild(effectObject, ssAnimPref);
            effectChild.transform.localPosition = Vector3.zero;

            // EffectView追加
            var effectView = effectChild.AddComponent<EffectView>();
            // Must run before PlayEffect. It adds the draw manager to the holder and hides this
            // child until the view plays an animation.
            effectView.InitEffectView();

            // EffectViewを管理用Dictionaryに登録
            effectViewDictionary.Add(key, effectView);

            // The path list is keyed by the view's instance ID and created on first use. AddEffect
            // appends the base prefab path here, and AttachEffect may append more paths under the
            // same ID.
            if (!referenceSSObjectPathDictionary.ContainsKey(effectView.GetInstanceID().ToString()))
            {
                referenceSSObjectPathDictionary.Add(effectView.GetInstanceID().ToString(), new List<string>());
            }

            referenceSSObjectPathDictionary[effectView.GetInstanceID().ToString()].Add(SS_PREF_ADDRESS + prefName);
        }
        else
        {
            // 別のエフェクトが登録されていれば移動
            effectViewDictionary[key].transform.parent.localPosition = position;
        }
    }

    /// <summary>
    /// Adds another prefab instance at the origin of the view registered for key; an unknown key
    /// does nothing.
    /// </summary>
    public void AttachEffect(string key, string effectName)
	{
		if (effectViewDictionary.ContainsKey(key))
		{
			EffectView effectView = effectViewDictionary[key];

            string ssAnimAddress = null;
            GameObject ssAnimPref = null;

            // Names containing "Particles/" load through FileUtility.LoadResource and are not
            // counted. Any other name is a SpriteStudio prefab under SS_PREF_ADDRESS, loaded and
            // recorded so that RemoveEffect can release it.
            if (!effectName.Contains("Particles/"))
            {
                ssAnimAddress = SS_PREF_ADDRESS + effectName;

                // SpriteStudioアセットバンドル取得
                ssAnimPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(ssAnimAddress, nameof(EffectParentView) + "_" + ssAnimAddress);

                //管理
                if (!referenceSSObjectPathDictionary.ContainsKey(effectView.GetInstanceID().ToString()))
                {
                    referenceSSObjectPathDictionary.Add(effectView.GetInstanceID().ToString(), new List<string>());
                }

                referenceSSObjectPathDictionary[effectView.GetInstanceID().ToString()].Add(ssAnimAddress);
            }
            else
            {
                ssAnimAddress = effectName;
                ssAnimPref = FileUtility.LoadResource(ssAnimAddress) as GameObject;
            }

			// SpriteStudioAnimation追加
			GameObject effectChild = NGUITools.AddChild(effectView.gameObject, ssAnimPref);
			effectChild.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// エフェクトを除去
	/// </summary>
	/// <param name="key">Key.</param>
	public void RemoveEffect(String key)
    {
        // Unregisters the key first, then moves particle systems out of the holder, destroys the
        // holder and releases every path recorded for the view.
        if (effectViewDictionary.ContainsKey(key))
        {
            // EffectViewを削除
            var effectView = effectViewDictionary[key];

            // 管理用Dictionaryから除去
            effectViewDictionary.Remove(key);

            // パーティクルで寿命があるものは親を外して、削除はパーティクルに任せる
            var particles = effectView.GetComponentsInChildren<ParticleSystem>();
            // Each particle system is moved under this object so it survives the holder's
            // destruction, then stopped and given to QUABERENActionDelay with its duration. The
            // callback destroys it only if it still exists.
            if (particles != null && particles.Length > 0)
            {
                foreach (var p in particles)
                {
                    var particle = p;
                    particle.transform.parent = this.transform;
                    particle.Stop();
                    QUABERENActionDelay.Action(particle.duration).Play(() =>
                    {
                        if (particle != null && particle.gameObject != null)
                        {
                            GameObject.Destroy(particle.gameObject);
                        }
                    });
                }
            }

            var instanceID = effectView.GetInstanceID().ToString();

            // Destroying the holder takes the view and its remaining children with it, but not the
            // particles moved away above.
            GameObject.Destroy(effectView.transform.parent.gameObject);


            if (referenceSSObjectPathDictionary.ContainsKey(instanceID))
            {
                foreach (var path in referenceSSObjectPathDictionary[instanceID])
                {
                    DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(path, nameof(EffectParentView) + "_" + path);
                }

                referenceSSObjectPathDictionary.Remove(instanceID);
            }
        }
    }

	/// <summary>
	/// ターゲットに関連するエフェクトを除去
	/// </summary>
	/// <param name="target">ターゲット</param>
	public void RemoveTargetEffects(String target)
	{
		// Keys are copied first because RemoveEffect changes the dictionary during the loop.
		// Matching is a substring test, so target "A" also removes keys such as "BA" or "A_hit".
		if (effectViewDictionary.Keys.Count > 0)
		{
			string[] effectViewKeyCopyArray = new string[effectViewDictionary.Keys.Count];
			effectViewDictionary.Keys.CopyTo(effectViewKeyCopyArray, 0);

			foreach (String key in effectViewKeyCopyArray) {
				if (key.Contains(target)) {
					RemoveEffect(key);
				}
			}
		}
	}

    /// <summary>
    /// パーティクルエフェクトを除去
    /// </summary>
    /// <param name="particle">パーティクルエフェクト</param>
    public void RemoveParticleEffect(ParticleSystem particle)
    {
        // Uses the same move, stop and delayed-destroy steps as RemoveEffect's particle handling,
        // for a single system passed in by the caller.
        particle.transform.parent = this.transform;
        particle.Stop();
        QUABERENActionDelay.Action(particle.duration).Play(() =>
        {
            if (particle != null)
            {
                GameObject.Destroy(particle.gameObject);
            }
        });
    }

    /// <summary>
    /// 全てのエフェクトを除去
    /// </summary>
    public void RemoveAllEffect()
    {
        // Iterates a copy of the keys because the loop writes to the dictionary. Every holder is
        // destroyed, and both the view map and the prefab cache end up empty.
        foreach (var key in new List<string>(effectViewDictionary.Keys))
        {
            var view = effectViewDictionary[key];
            GameObject.Destroy(view.transform.parent.gameObject);
            effectViewDictionary[key] = null;
        }
        effectViewDictionary.Clear();
        ssPrefDictionary.Clear();
    }

	/// <summary>
	/// エフェクトViewを取得
	/// </summary>
	/// <param name="key">Key.</param>
	public EffectView GetEffectView(String key)
	{
		// Returns null for an unknown key instead of throwing.
		if(effectViewDictionary.ContainsKey(key))
		{
			return effectViewDictionary[key];
		}
		
		return null;
	}
	
	/// <summary>
	/// エフェクトViewの検索
	/// </summary>
	/// <param name="key">検索するKey</param>
	public bool IsContainsKey(String key, bool fuzzySearch = false, string ignoreString = null)
	{
		// Fuzzy mode is true when any key contains key and, if ignoreString is non-empty, does not
		// contain ignoreString. For example, "Enemy" with "Boss" matches "Enemy1" but not
		// "EnemyBoss". Without fuzzy mode it is an exact lookup.
		if (fuzzySearch)
		{
			bool found = false;
			foreach (string dicKey in effectViewDictionary.Keys)
			{
				if (dicKey.Contains(key))
				{
					if (string.IsNullOrEmpty(ignoreString) ||
						!dicKey.Contains(ignoreString))
					{
						found = true;
					}
				}
			}
			return found;
		}
		return effectViewDictionary.ContainsKey(key);
	}

	/// <summary>
	/// エフェクト再生を開始
	/// </summary>
	public void PlayEffect(string key, string animName, bool playEndHide, int playTimes, Action callback, 
                                       string direction = null, string defaultName = null, eMode mode = eMode.Top,
                                       Vector2 from = default(Vector2), Vector2 to = default(Vector2), float time = 0f,
                                       float delay = 0f, bool jump = false, bool rotate = false, float darknessCircleRange = 0f, float removeDelayCircleTime = 0f,
                                       string easeType = "easeInCubic", float hitDelayTime = 0f, Action hitDelayCallback = null, int addRenderQueue = 0)
    {

		// Runs as a coroutine on this object, so a pending delay ends if this object is disabled
		// or destroyed.
		StartCoroutine (DelayPlayEffect (key, animName, playEndHide, playTimes, callback,
                                        direction, defaultName, mode,
                                        from, to, time,
                                        delay,jump,rotate, darknessCircleRange, removeDelayCircleTime,
                                        easeType, hitDelayTime, hitDelayCallback, addRenderQueue));
    }

    public IEnumerator DelayPlayEffect(string key, string animName, bool playEndHide, int playTimes, Action callback,
                                       string direction = null, string defaultName = null, eMode mode = eMode.Top,
                                       Vector2 from = default(Vector2), Vector2 to = default(Vector2), float time = 0f,
                                       float delay = 0f, bool jump = false, bool rotate = false, float darknessCircleRange = 0f, float removeDelayCircleTime = 0f,
                                       string easeType = "easeInCubic", float hitDelayTime = 0f, Action hitDelayCallback = null, int addRenderQueue = 0)
    {

        // The key is looked up only after the delay, so an effect removed during the wait is
        // skipped without error.
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

		if(effectViewDictionary.ContainsKey(key))
		{
			// The queue passed on is the mode's base plus addRenderQueue; for example, Bottom with
			// 5 gives 3035.
			int renderQueue = DEFAULT_EFFECT_RENDER_QUEUE;
			if (mode == eMode.Bottom) {
				renderQueue = BOTTOM_EFFECT_RENDER_QUEUE;
			}

			// エフェクト再生
			EffectView view = effectViewDictionary[key];
			view.PlayAnimation (animName, playEndHide, playTimes, callback, 
				direction, defaultName, renderQueue + addRenderQueue,
				from, to, time, jump, rotate, darknessCircleRange, removeDelayCircleTime,
				easeType, hitDelayTime, hitDelayCallback);
		}
	}

    /// <summary>
    /// Empties the prefab cache, then subtracts one reference count per recorded path for every
    /// view that was never passed to RemoveEffect.
    /// </summary>
    private void OnDestroy()
    {
        if (ssPrefDictionary != null && ssPrefDictionary.Count > 0)
        {
            List<string> keyList = new List<string>(ssPrefDictionary.Keys);

            foreach (var key in keyList)
            {
                ssPrefDictionary[key] = null;
            }
            ssPrefDictionary.Clear();
            ssPrefDictionary = null;
        }

        effectViewDictionary = null;

        if(referenceSSObjectPathDictionary!=null && referenceSSObjectPathDictionary.Count > 0)
        {
            foreach(var key in referenceSSObjectPathDictionary.Keys)
            {
                foreach(var path in referenceSSObjectPathDictionary[key])
                {
                    DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(path, nameof(EffectParentView) + "_" + path);
                }
            }
        }

        referenceSSObjectPathDictionary = null;
    }
}
