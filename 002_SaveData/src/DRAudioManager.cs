/*
 * Plays and controls all game audio as a scene-wide singleton: one BGM source, a rotating pool of
 * one-shot SE sources, one looping SE source and a pool of looping sources shared out by
 * caller-chosen keys. Every sound is found by name in one of two SoundList objects and loaded on
 * demand, then handed to the private play and stop helpers that every path uses. Volume maxima,
 * the SE mute flag and base pitches are stored in fields so that later plays pick them up. SE
 * fades run as named iTween tweens, while BGM fades run as a coroutine. The sound lists can be
 * refreshed from a zip of CSV files, and Finish blocks all further playback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Awake publishes the component as the static instance, so any caller that runs before Awake gets
/// null from GetInstance.
/// </summary>
public class DRAudioManager : MonoBehaviour
{
    [SerializeField]
    private SoundList bgmSoundlist;
    [SerializeField]
    private SoundList seSoundlist;
    [SerializeField]
    private AudioSource bgmAudioSource;
    [SerializeField]
    private List<AudioSource> seAudioSourceList;
    [SerializeField]
    private AudioSource loopSEAudioSource;
    [SerializeField]
    private List<AudioSource> multipleLoopSEAudioSourceList;

    public static DRAudioManager instance;

    /// <summary>
    /// Index of the one-shot SE source the next PlaySE will use; it wraps around the pool.
    /// </summary>
    private int seAudioSourceIndex;
    /// <summary>
    /// Set only by PauseLoopSE and cleared only by the stop paths, so ResumeLoopSE unpauses only a
    /// loop that this class paused.
    /// </summary>
    private bool isPauseLoopSE;
    private bool isPauseBGM;
    private bool isMuteSe;
    /// <summary>
    /// Name of the BGM last started by PlayBGM, or null after StopBGM has stopped a playing track.
    /// </summary>
    private string currentPlayBgmName;
    /// <summary>
    /// Base pitch for one-shot SEs that are played with pitch 0; SetSEPitch changes it and
    /// reapplies it to the whole pool.
    /// </summary>
    private float sePitch;
    /// <summary>
    /// Holds, for each one-shot source, the extra pitch passed to its last PlaySE, so SetSEPitch
    /// can keep each offset while it changes the base pitch.
    /// </summary>
    private float[] addSEPitchArray;
    /// <summary>
    /// Base pitch for the single loop source and for the multiple-loop sources when they are set up
    /// with pitch 0.
    /// </summary>
    private float loopSEPitch;
    /// <summary>
    /// Base pitch used by PlayBGM when it is called with the default pitch of 1.0.
    /// </summary>
    private float bgmPitch;
    /// <summary>
    /// Maps a caller key to the index of the multiple-loop source it owns; two keys may map to the
    /// same index once every source is taken.
    /// </summary>
    private Dictionary<string, int> multipleLoopSEAudioIndexDictionary = new Dictionary<string, int>();
    /// <summary>
    /// Maps a key to the names of the requesters that want its loop; the loop plays while this list
    /// is not empty.
    /// </summary>
    private Dictionary<string, List<string>> multipleLoopSEPlayRequsetDictionary = new Dictionary<string, List<string>>();
    /// <summary>
    /// Ceiling volume for BGM and for jingle SEs; PlayBGM and FadeInBGM restore the BGM to this
    /// value.
    /// </summary>
    private float bgmVolumeMax = 1;
    /// <summary>
    /// Ceiling volume for every SE source; new plays and SE fade-ins go up to this value.
    /// </summary>
    private float seVolumeMax = 1;

    bool isFinished; // ゲーム終了フラグ

    System.Action<string> _onPlayBGMCallback;
    /// <summary>
    /// Called with the name whenever PlayBGM starts a track (unless fromJalnotor is set) and
    /// whenever PlaySE plays a name that starts with "jingle_".
    /// </summary>
    public System.Action<string> onPlayBGMCallback { get { return _onPlayBGMCallback; } set { _onPlayBGMCallback = value; } }
    System.Action<float> _onStopBGMCallback;
    /// <summary>
    /// Called with the BGM playback position in seconds just before StopBGM stops a playing track.
    /// </summary>
    public System.Action<float> onStopBGMCallback { get { return _onStopBGMCallback; } set { _onStopBGMCallback = value; } }

    /// <summary>
    /// While this list is empty every SE may play; once it holds names, PlaySE drops any name that
    /// is not in it.
    /// </summary>
    List<string> _allowSeList = new List<string>(); // nullは外部未定義

    /// <summary>
    /// The pitch offset array is sized from the inspector-assigned pool here, so the pool must be
    /// assigned before Awake and must not change size later.
    /// </summary>
    private void Awake()
    {
        instance = this;
        this.seAudioSourceIndex = 0;
        this.sePitch = 1.0f;
        // Parallel to seAudioSourceList; SetSEPitch and PlaySE index both with the same index.
        this.addSEPitchArray = new float[this.seAudioSourceList.Count];
        this.loopSEPitch = 1.0f;
        this.bgmPitch = 1.0f;

        isFinished = false;
    }

    /// <summary>
    /// Returns the component from the last Awake, or null after OnDestroy has run.
    /// </summary>
    public static DRAudioManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Sets the BGM ceiling and applies it to the source at once; a volume of 0 or less also mutes
    /// the source.
    /// </summary>
    public void SetupBgmVolumeMax(float volume)
    {
        bgmVolumeMax = volume;
        bgmAudioSource.volume = volume;
        bgmAudioSource.mute = (volume <= 0) ? true : false;
    }
    /// <summary>
    /// Sets the SE ceiling on every SE source. A volume of 0 or less mutes them all and sets
    /// isMuteSe, so later PlaySE calls stay muted until MuteSe(false) or a positive volume is set.
    /// </summary>
    public void SetupSeVolumeMax(float volume)
    {
        seVolumeMax = volume;
        loopSEAudioSource.volume = volume;
        bool mute = (volume <= 0) ? true : false;
        this.isMuteSe = mute;
        loopSEAudioSource.mute = mute;
        foreach(var seAudioSource in seAudioSourceList)
        {
            seAudioSource.volume = volume;
            seAudioSource.mute = mute;
        }
        foreach( var multipleLoopSEAudioSource in multipleLoopSEAudioSourceList )
        {
            multipleLoopSEAudioSource.volume = volume;
            multipleLoopSEAudioSource.mute = mute;
        }
    }


    //==========================================================================
    //  SE再生.

    /// <summary>
    /// SE再生処理.
    /// </summary>
    public void PlaySE(string name, System.Action OnComplete = null)
    {
        if(isFinished){ return; }
        // Pitch 0 makes the overload below use the stored sePitch.
        this.PlaySE(name, 0, OnComplete);
    }

    /// <summary>
    /// SE再生処理.
    /// </summary>
    public void PlaySE(string name, float pitch, System.Action OnComplete = null, float addPitch = 0)
    {
        if(isFinished){ return; }
        // An empty SE list is only logged; the lookup below then fails and returns.
        if (this.seSoundlist.GetEntryCount() == 0) Debug.LogError("DRAudioManager.PlaySE (seSoundlist.GetEntryCount() == 0):true");

        SoundListEntry entry = this.seSoundlist.GetEntryByName(name);
        if (entry == null)
        {
            Debug.LogError("DRAudioManager.PlaySE entry is null. name:"+name);
            return;
        }
        AudioClip clip = entry.CacheOrLoadSound();
        if (clip == null)
        {
            Debug.LogError("DRAudioManager.PlaySE AudioClip is null. name:" + name);
            return;
        }
        // 再生許可リスト判定.
        if( _allowSeList.Count > 0 )
        {
            // 再生不可SEは何もせず終了.
            if( !_allowSeList.Contains( name ) )
            {
                if (OnComplete != null) OnComplete();
                return;
            }
        }
        // Cancels a running named fade on this SE, so that an older fade-out cannot finish and
        // stop the new play through OnCompleteFadeSE.
        this.StopFadeTween(name);
        // The pool is used round-robin: with four sources, calls use 0,1,2,3,0, so a fifth call
        // cuts off the first sound if it is still playing.
        AudioSource source = this.seAudioSourceList[this.seAudioSourceIndex];
        if (source.isPlaying)
        {
            this.StopAudioSource(source);
        }
        // Jingles play on an SE source but follow the BGM volume ceiling.
        if (name.StartsWith("jingle_")) {
            source.volume = bgmVolumeMax;
        } else {
            source.volume = seVolumeMax;
        }
        // Muted when the chosen ceiling is 0 or SEs are muted, so a jingle can be silent even
        // while BGM is audible.
        source.mute = (source.volume == 0 || this.isMuteSe) ? true : false;
        // An explicit nonzero pitch replaces the base pitch; pitch 0 uses sePitch. The offset is
        // added in both cases: sePitch 1.0 with addPitch 0.2 gives 1.2.
        if (pitch != 0)
        {
            source.pitch = pitch;
        }
        else
        {
            source.pitch = this.sePitch;
        }
        // The offset is stored before it is applied, so a later SetSEPitch(0.5) sets this source
        // to 0.7.
        addSEPitchArray[this.seAudioSourceIndex] = addPitch;
        source.pitch += addPitch;

        PlayAudioSourceWithAudioClip(source, clip);

        if (name.StartsWith("jingle_")) {
            if (_onPlayBGMCallback != null) {
                _onPlayBGMCallback(name);
            }
        }

        // The index moves forward after the play, so the next call gets the next source.
        this.seAudioSourceIndex++;
        if (this.seAudioSourceIndex >= this.seAudioSourceList.Count)
        {
            this.seAudioSourceIndex = 0;
        }

        // OnComplete fires after the clip length in seconds, whatever the pitch, and still fires
        // if the sound was stopped or cut off earlier.
        QUABERENActionDelay.Action(source.clip.length).Play(() => {
            if (OnComplete != null)
            {
                OnComplete();
            }
        });
    }

    /// <summary>
    /// SE停止処理.
    /// </summary>
    public void StopSE(string name)
    {
        SoundListEntry entry = this.seSoundlist.GetEntryByName(name);
        if (entry == null)
        {
            Debug.LogError("DRAudioManager.StopSE entry is null. name:"+name);
            return;
        }
        // Stopped sources have their clip cleared by StopAudioSource, so a clip match here means
        // the loop source still holds this SE.
        if (entry.CacheOrLoadSound() == this.loopSEAudioSource.clip)
        {
            this.isPauseLoopSE = false;
            this.StopAudioSource(this.loopSEAudioSource);
        }
        // The name is used as the multiple-loop key here; a loop registered under another key is
        // left playing.
        this.StopMultipleLoopSE(name);
        for (int i = 0; i < this.seAudioSourceList.Count; i++)
        {
            if (this.seAudioSourceList[i] != null)
            {
                if (this.seAudioSourceList[i].clip == entry.CacheOrLoadSound())
                {
                    this.StopAudioSource(this.seAudioSourceList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Loads and caches the clip ahead of use; unknown names are ignored without a log.
    /// </summary>
    public void PreLoadSE(string name)
    {
        SoundListEntry entry = this.seSoundlist.GetEntryByName(name);
        if (entry == null)
        {
            return;
        }
        AudioClip clip = entry.CacheOrLoadSound();
    }

    //---------------

	/// <summary>
    /// 屋敷の内キーチャ関係有りSE全停止処理.
    /// </summary>
	public void StopAllAlrelinRoomSE()
	{
		// Stops two specific keyboard SEs by name through the singleton.
		DRAudioManager.GetInstance().StopSE("event_keyboard_normal");
		DRAudioManager.GetInstance().StopSE("event_keyboard_fast");
	}

    /// <summary>
    /// SE全停止処理.
    /// </summary>
    public void StopAllSE()
    {
        this.StopLoopSE();
        this.StopAllMultipleLoopSE();
        for (int i = 0; i < this.seAudioSourceList.Count; i++)
        {
            if (this.seAudioSourceList[i] != null)
            {
                this.StopAudioSource(this.seAudioSourceList[i]);
            }
        }
    }

    /// <summary>
    /// 一部を除いてSEすべて停止.
    /// </summary>
    public void StopAllExceptSelectedSE(List<string> list)
    {
        this.StopLoopSE();
        for (int i = 0; i < this.seAudioSourceList.Count; i++)
        {
            if (this.seAudioSourceList[i] != null)
            {
                // bHit ends up true when the source's clip equals the clip of any listed name.
                bool bHit = false;
                for(int k=0; k<list.Count; ++k)
                {
                    SoundListEntry entry = this.seSoundlist.GetEntryByName(list[k]);
                    if (this.seAudioSourceList[i].clip == entry.CacheOrLoadSound())
                    {
                        bHit = true;
                    }
                }
                if (!bHit)
                {
                    this.StopAudioSource(this.seAudioSourceList[i]);
                }
            }
        }
    }

    /// <summary>
    /// ループSE再生処理.
    /// </summary>
    public void PlayLoopSE(string name)
    {
        if(isFinished){ return; }
        this.PlayLoopSE(name, 0);
    }

    /// <summary>
    /// ループSE再生処理.
    /// </summary>
    public void PlayLoopSE(string name, float pitch)
    {
        if(isFinished){ return; }
        SoundListEntry entry = this.seSoundlist.GetEntryByName(name);
        if (entry == null)
        {
            Debug.LogError("DRAudioManager.PlayLoopSE entry is null. name:"+name);
            return;
        }

        // try load sound.
        AudioClip clip = entry.CacheOrLoadSound();
        if (clip == null)
        {
            Debug.LogError("DRAudioManager.PlayLoopSE AudioClip is null. name:" + name);
            return;
        }

        this.StopFadeTween(name);
        this.StopLoopSE();
        this.StopCoroutine("FadeAllSE");
        // Volume is reset to the ceiling because a fade may have left the loop source at 0; unlike
        // PlaySE, the mute flag is not set here.
        this.loopSEAudioSource.volume = seVolumeMax;
        this.loopSEAudioSource.loop = true;
        if (pitch != 0)
        {
            this.loopSEAudioSource.pitch = pitch;
        }
        else
        {
            this.loopSEAudioSource.pitch = this.loopSEPitch;
        }

        PlayAudioSourceWithAudioClip(this.loopSEAudioSource, clip);
    }

    /// <summary>
    /// ループ再生SE停止処理.
    /// </summary>
    public void StopLoopSE()
    {
        if (this.loopSEAudioSource.isPlaying)
        {
            this.isPauseLoopSE = false;
            this.StopAudioSource(this.loopSEAudioSource);
        }
    }

    /// <summary>
    /// ループ再生SE一時停止処理.
    /// </summary>
    public void PauseLoopSE()
    {
        if (this.loopSEAudioSource.isPlaying)
        {
            this.isPauseLoopSE = true;
            this.loopSEAudioSource.Pause();
        }
    }

    /// <summary>
    /// ループ再生SE一時停止中に限り再開.
    /// </summary>
    public void ResumeLoopSE()
    {
        if (this.isPauseLoopSE)
        {
            this.loopSEAudioSource.UnPause();
        }
    }

    /// <summary>
    /// SE多重ループ設定.
    /// </summary>
    public void SetMultipleLoopSE( string key, string name, float pitch = 0 )
    {
        if (!this.multipleLoopSEAudioIndexDictionary.ContainsKey(key))
        {
            // When every source is taken, the returned index may belong to another key, and that
            // key's loop is stopped below and its source shared.
            int playerIndex = this.GetEnableMultipleLoopSEIndex();
            if (this.multipleLoopSEAudioSourceList[playerIndex].isPlaying)
            {
                this.StopAudioSource(this.multipleLoopSEAudioSourceList[playerIndex]);
            }
            // The key is registered before the lookup, so an unknown name or missing clip still
            // reserves the source but creates no request list.
            this.multipleLoopSEAudioIndexDictionary.Add(key, playerIndex);
            SoundListEntry entry = this.seSoundlist.GetEntryByName(name);
            if (entry != null)
            {
                // try load sound.
                AudioClip clip = entry.CacheOrLoadSound();
                if( clip != null )
                {
                    this.multipleLoopSEAudioSourceList[playerIndex].loop = true;
                    this.multipleLoopSEAudioSourceList[playerIndex].clip = clip;
                    if (pitch != 0)
                    {
                        this.multipleLoopSEAudioSourceList[playerIndex].pitch = pitch;
                    }
                    else
                    {
                        this.multipleLoopSEAudioSourceList[playerIndex].pitch = this.loopSEPitch;
                    }
                    // Starting a fresh request list means requests made before this call do not
                    // carry over.
                    if(    this.multipleLoopSEPlayRequsetDictionary.ContainsKey(key)   ){
                        this.multipleLoopSEPlayRequsetDictionary[key].Clear();
                    }else{
                        this.multipleLoopSEPlayRequsetDictionary.Add( key, new List<string>() );
                    }
                }
                else
                {
                    Debug.LogError("DRAudioManager.SetMultipleLoopSE AudioClip is null. name:" + name);
                }
            }
            else
            {
                Debug.LogError("DRAudioManager.SetMultipleLoopSE entry is null. name:" + name);
            }
        }
    }

    /// <summary>
    /// SE多重ループリクエスト追加.
    /// </summary>
    public void AddMultipleLoopSERequest( string key, string target )
    {
        if( this.multipleLoopSEPlayRequsetDictionary.ContainsKey(key) )
        {
            List<string> requestList = this.multipleLoopSEPlayRequsetDictionary[key];
            if( !requestList.Contains(target) )
            {
                if( requestList.Count == 0 )
                {
                    this.PlayMultipleLoopSE( key );
                }
                requestList.Add( target );
            }
        }
    }

    /// <summary>
    /// SE多重ループリクエスト削除.
    /// </summary>
    public void SubMultipleLoopSERequest( string key, string target )
    {
        if( this.multipleLoopSEPlayRequsetDictionary.ContainsKey(key) )
        {
            List<string> requestList = this.multipleLoopSEPlayRequsetDictionary[key];
            if( requestList.Contains(target) )
            {
                requestList.Remove( target );
                if( requestList.Count == 0 )
                {
                    this.StopMultipleLoopSE( key );
                    this.multipleLoopSEPlayRequsetDictionary.Remove( key );
                }
            }
        }
    }

    /// <summary>
    /// SE多重ループ音量設定.
    /// </summary>
    public void SetMultipleLoopSEVolume( string key, float vol = -1 )
    {
        if( vol < 0 ) vol = seVolumeMax;
        if( this.multipleLoopSEAudioIndexDictionary.ContainsKey(key) )
        {
            int playerIndex = this.multipleLoopSEAudioIndexDictionary[key];
            this.multipleLoopSEAudioSourceList[playerIndex].volume = vol;
        }
    }

    /// <summary>
    /// SE多重ループ再生.
    /// </summary>
    public void PlayMultipleLoopSE( string key )
    {
        if(isFinished){ return; }
        if (this.multipleLoopSEAudioIndexDictionary.ContainsKey(key))
        {
            int playerIndex = this.multipleLoopSEAudioIndexDictionary[key];
            this.multipleLoopSEAudioSourceList[playerIndex].enabled = true;
            this.multipleLoopSEAudioSourceList[playerIndex].Play();
        }
    }

    /// <summary>
    /// SE多重ループ停止処理.
    /// </summary>
    private void StopMultipleLoopSE( string key )
    {
        if (this.multipleLoopSEAudioIndexDictionary.ContainsKey(key))
        {
            int playerIndex = this.multipleLoopSEAudioIndexDictionary[key];
            this.StopAudioSource( this.multipleLoopSEAudioSourceList[playerIndex] );
            this.multipleLoopSEAudioIndexDictionary.Remove(key);
        }
    }

    /// <summary>
    /// 全ての多重ループSE停止処理.
    /// </summary>
    public void StopAllMultipleLoopSE()
    {
        for (int i = 0; i < this.multipleLoopSEAudioSourceList.Count; i++)
        {
            if (this.multipleLoopSEAudioSourceList[i].isPlaying)
            {
                this.StopAudioSource(this.multipleLoopSEAudioSourceList[i]);
            }
        }
        this.multipleLoopSEAudioIndexDictionary.Clear();
        this.multipleLoopSEPlayRequsetDictionary.Clear();
    }
    
    /// <summary>
    /// 再生可能なMultipleLoopSEのindexを返す.
    /// </summary>
    private int GetEnableMultipleLoopSEIndex()
    {
        int sourceCount = this.multipleLoopSEAudioSourceList.Count;
        
        // While fewer keys are registered than there are sources, the first source that is not
        // playing and not yet assigned to a key is returned.
        int playCount = this.multipleLoopSEAudioIndexDictionary.Count;
        if( playCount < sourceCount )
        {
            for (int i = 0; i < this.multipleLoopSEAudioSourceList.Count; i++)
            {
                if (!this.multipleLoopSEAudioSourceList[i].isPlaying && !this.multipleLoopSEAudioIndexDictionary.ContainsValue(i))
                {
                    return i;
                }
            }
        }
        else
        {
            // Every source is assigned, so the source of the first key the dictionary enumerates
            // is reused.
            string[] tmpKeyArray = new string[this.multipleLoopSEAudioIndexDictionary.Count];
            this.multipleLoopSEAudioIndexDictionary.Keys.CopyTo( tmpKeyArray, 0 );
            if(    tmpKeyArray != null ){
                return this.multipleLoopSEAudioIndexDictionary[ tmpKeyArray[0] ];
            }
        }

        return 0;
    }


    //==========================================================================
    //  BGM再生.

    /// <summary>
    /// BGM再生処理.
    /// </summary>
    public void PlayBGM(string name, float pitch = 1.0f, bool loop = true, float volume = 1.0f, bool fromJalnotor = false, float time = 0.0f, bool skipLocalize = false)
    {
        if (isFinished){ return; }
        if (this.bgmSoundlist.GetEntryCount() == 0) Debug.LogError("DRAudioManager.PlayBGM (bgmSoundlist.GetEntryCount() == 0):true");
        SoundListEntry entry = null;
        if (name.Contains("bgm_"))
        {
            entry = this.bgmSoundlist.GetEntryByName(name, skipLocalize);
        }
        else
        {
            entry = this.seSoundlist.GetEntryByName(name, skipLocalize);
        }
        if (entry == null)
        {
            Debug.LogError("DRAudioManager.PlayBGM entry is null. name:"+name);
            return;
        }

        // try load sound.
        AudioClip clip = entry.CacheOrLoadSound();
        if (clip == null)
        {
            Debug.LogError("DRAudioManager.PlayBGM AudioClip is null. name:" + name);
            return;
        }

        // The previous BGM is stopped first. With fromJalnotor the stop callback is suppressed, and
        // so is the play callback below.
        this.StopBGM(fromJalnotor);
        // Volume is reset to the ceiling because a fade may have left it at 0.
        this.bgmAudioSource.loop = loop;
        this.bgmAudioSource.volume = bgmVolumeMax;
        if (pitch != 1.0f)
        {
            this.bgmAudioSource.pitch = pitch;
        }
        else
        {
            this.bgmAudioSource.pitch = this.bgmPitch;
        }
        // Recorded before playback, so a stop callback triggered by a later track sees this name
        // until StopBGM clears it.
        currentPlayBgmName = name;

        // Play.
        PlayAudioSourceWithAudioClip(this.bgmAudioSource, clip, time, true);

        // コールバック呼び出し.
        if( _onPlayBGMCallback != null && !fromJalnotor )
        {
            _onPlayBGMCallback( name );
        }
    }
    /// <summary>
    /// Loads a track and assigns it to the BGM source without playing it; streaming clips are
    /// skipped with a warning and the source keeps its old clip.
    /// </summary>
    public void CacheBGM(string name)
    {
        SoundListEntry entry = null;
        if (name.Contains("bgm_"))
        {
            entry = this.bgmSoundlist.GetEntryByName(name);
        }
        else
        {
            entry = this.seSoundlist.GetEntryByName(name);
        }
        if (entry == null)
        {
            Debug.LogError("DRAudioManager.CacheBGM entry is null. name:"+name);
            return;
        }
        AudioClip clip = entry.CacheOrLoadSound();
        if (clip == null)
        {
            Debug.LogError("DRAudioManager.CacheBGM AudioClip is null. name:" + name);
            return;
        }
        if( clip.loadType == AudioClipLoadType.Streaming )
        {
            Debug.LogWarning("DRAudioManager.CacheBGM SKIP name:" + name);
            return;
        }
        bgmAudioSource.clip = clip;
    }

    /// <summary>
    /// BGM一時停止処理.
    /// </summary>
    public void PauseBGM()
    {
        if (this.bgmAudioSource.isPlaying)
        {
            this.isPauseBGM = true;
            this.bgmAudioSource.Pause();
        }
    }


    /// <summary>
    /// 一時停止中のBGM再開処理.
    /// </summary>
    public void ResumeBGM()
    {
        if (this.isPauseBGM)
        {
            this.isPauseBGM = false;
            this.bgmAudioSource.UnPause();
        }
    }

    /// <summary>
    /// BGM停止処理.
    /// </summary>
    public void StopBGM(bool fromJalnotor = false)
    {
        if (this.bgmAudioSource.isPlaying)
        {
            // コールバック呼び出し.
            if( _onStopBGMCallback != null && !fromJalnotor )
            {
                // The position is read before StopAudioSource, which resets the source.
                _onStopBGMCallback( this.bgmAudioSource.time );
            }

            StopAudioSource(this.bgmAudioSource);
            this.currentPlayBgmName = null;
        }
    }

    /// <summary>
    /// BGM再生中かどうかを返す.
    /// </summary>
    public bool IsPlayingBGM()
    {
        return this.bgmAudioSource.isPlaying;
    }

    /// <summary>
    /// Current BGM position in seconds.
    /// </summary>
    public float GetBGMTime()
    {
        return this.bgmAudioSource.time;
    }

    /// <summary>
    /// Returns 0 when the BGM source has no clip, which is the case after StopAudioSource has
    /// cleared it.
    /// </summary>
    public float GetBGMLength()
    {
        if( this.bgmAudioSource.clip != null )
        {
            return bgmAudioSource.clip.length;
        }
        return 0;
    }


    //==========================================================================
    //  SEフェード.

    /// <summary>
    /// 使用中のSEを返す.
    /// </summary>
    private AudioSource GetSEAudioSource(string name)
    {
        SoundListEntry entry = this.seSoundlist.GetEntryByName(name);
        if (entry == null)
        {
            Debug.LogError("DRAudioManager.GetSEAudioSource entry is null. name:"+name);
            return null;
        }
        AudioSource targetSE = null;
        if (entry.CacheOrLoadSound() == loopSEAudioSource.clip)
        {
            targetSE = loopSEAudioSource;
        }

        for (int i = 0; i < this.seAudioSourceList.Count; i++)
        {
            if (this.seAudioSourceList[i] != null)
            {
                if (this.seAudioSourceList[i].clip == entry.CacheOrLoadSound())
                {
                    targetSE = seAudioSourceList[i];
                }
            }
        }

        //---------
        // 多重ループは存在していない可能性がある.

        if (this.multipleLoopSEAudioIndexDictionary.ContainsKey(name))
        {
            int playerIndex = this.multipleLoopSEAudioIndexDictionary[name];
            targetSE = multipleLoopSEAudioSourceList[playerIndex];
        }

        return targetSE;
    }

    /// <summary>
    /// SEフェードイン.
    /// </summary>
    public void FadeInSE(float time = 0, string name = "")
    {
        if (time == 0.0f)
        {
            time = 1.0f;
        }

        //---------

        this.StopFadeTween(name);

        // #8640用にフェードインをかけるようにしたので音量を初期化する処理が必要になった.
        AudioSource source = GetSEAudioSource(name);
        if (source != null)
        {
            source.volume = 0;
        }
        else
        {
            return;
        }

        // The tween is named after the SE, so StopFadeTween can cancel it. When it completes,
        // the SE keeps playing at full volume.
        iTween.AudioTo(this.gameObject, iTween.Hash("time", time, "volume", this.seVolumeMax, "audiosource", source, "name", name));
    }

    /// <summary>
    /// SEフェードアウト.
    /// </summary>
    public void FadeOutSE(float time = 0, string name = "")
    {
        if (time == 0.0f)
        {
            time = 1.0f;
        }

        //---------

        this.StopFadeTween(name);

        AudioSource source = GetSEAudioSource(name);
        if (source == null)
        {
            return;
        }

        if (source.isPlaying)
        {
            iTween.AudioTo(this.gameObject, iTween.Hash("time", time, "volume", 0.0f, "audiosource", source, "name", name, "oncompletetarget", this.gameObject, "oncomplete", "OnCompleteFadeSE", "oncompleteparams", name));
        }

    }

    /// <summary>
    /// OnCompleteFadeSE.
    /// </summary>
    public void OnCompleteFadeSE(string name)
    {
        this.StopSE(name);
    }

    /// <summary>
    /// SEの全フェードアウト.
    /// </summary>
    public void FadeOutAllSE(float time = 0)
    {
        if (time == 0.0f)
        {
            time = 1.0f;
        }
        for (int i = 0; i < this.seAudioSourceList.Count; i++)
        {
            if (this.seAudioSourceList[i] != null && this.seAudioSourceList[i].isPlaying)
            {
                iTween.AudioTo(this.gameObject, iTween.Hash("time", time, "volume", 0.0f, "audiosource", this.seAudioSourceList[i]));
            }
        }
        if (this.loopSEAudioSource.isPlaying)
        {

            iTween.AudioTo(this.gameObject, iTween.Hash("time", time, "volume", 0.0f, "audiosource", this.loopSEAudioSource));
        }
        for( int i=0; i<this.multipleLoopSEAudioSourceList.Count; ++i )
        {
            if( this.multipleLoopSEAudioSourceList[i].isPlaying )
            {
                iTween.AudioTo(this.gameObject, iTween.Hash("time", time, "volume", 0.0f, "audiosource", this.multipleLoopSEAudioSourceList[i]));
            }
        }

        // The stop runs after the fade time even if new SEs started in between, so those are cut
        // off too.
        QUABERENActionDelay.Action(time).Play( () =>
        {
            this.StopLoopSE();
            this.StopAllSE();
        });
    }

    /// <summary>
    /// 一部を除いてSE全フェードアウト.
    /// </summary>
    public void FadeAllExceptSelectedSE(List<string> list, float time = 0)
    {
        if (time == 0.0f)
        {
            time = 1.0f;
        }
        for (int i = 0; i < this.seAudioSourceList.Count; i++)
        {
            if (this.seAudioSourceList[i] != null)
            {
                bool bHit = false;
                for (int k = 0; k < list.Count; ++k)
                {
                    SoundListEntry entry = this.seSoundlist.GetEntryByName(list[k]);
                    if (this.seAudioSourceList[i].clip == entry.CacheOrLoadSound())
                    {
                        bHit = true;
                    }
                }
                if (!bHit)
                {
                    if (this.seAudioSourceList[i].isPlaying)
                    {
                        iTween.AudioTo(this.gameObject, iTween.Hash("time", time, "volume", 0.0f, "audiosource", this.seAudioSourceList[i]));
                    }
                }
            }
        }
        if (this.loopSEAudioSource.isPlaying)
        {
            iTween.AudioTo(this.gameObject, iTween.Hash("time", time, "volume", 0.0f, "audiosource", this.loopSEAudioSource));
        }
        for (int i = 0; i < this.multipleLoopSEAudioSourceList.Count; ++i)
        {
            if (this.multipleLoopSEAudioSourceList[i].isPlaying)
            {
                iTween.AudioTo(this.gameObject, iTween.Hash("time", time, "volume", 0.0f, "audiosource", this.multipleLoopSEAudioSourceList[i]));
            }
        }

        // After the fade, only the one-shot sources that hold none of the listed clips are
        // stopped. The loop source and the multiple loops are stopped regardless.
        QUABERENActionDelay.Action(time).Play(() =>
        {
            this.StopLoopSE();
            this.StopAllMultipleLoopSE();
            this.StopAllExceptSelectedSE(list);
        });
    }


    //==========================================================================


    private void StopFadeTween(string name)
    {
        for (int i = 0; i < iTween.tweens.Count; i++)
        {
            Hashtable hashtable = iTween.tweens[i];
            if ((string)hashtable["name"] == name)
            {
                if ((GameObject)hashtable["target"] != null)
                {
                    iTween.StopByName(name);
                }
            }
        }
    }

    /// <summary>
    /// BGMフェードイン.
    /// </summary>
    public void FadeInBGM(float time = 0)
    {
        if (time == 0.0f)
        {
            time = 1.0f;
        }
        // The coroutine is started by string name so StopCoroutine can cancel it by the same name.
        this.StopCoroutine("FadeBGM");
        this.bgmAudioSource.volume = 0;
        object[] parms = new object[3] { time, this.bgmVolumeMax, false };
        this.StartCoroutine("FadeBGM", parms);
    }

    /// <summary>
    /// BGMフェードアウト.
    /// </summary>
    public void FadeOutBGM(float time = 0)
    {
        if (time == 0.0f)
        {
            time = 1.0f;
        }
        this.StopCoroutine("FadeBGM");
        object[] parms = new object[3] { time, 0.0f, false };
        this.StartCoroutine("FadeBGM", parms);
    }

    /// <summary>
    /// Like FadeOutBGM, but pauses the track at the end instead of stopping it, so ResumeBGM can
    /// carry on from the same position.
    /// </summary>
    public void FadeOutPauseBGM(float time = 0)
    {
        if (time == 0.0f)
        {
            time = 1.0f;
        }
        this.StopCoroutine("FadeBGM");
        object[] parms = new object[3] { time, 0.0f, true };
        this.StartCoroutine("FadeBGM", parms);
    }

    /// <summary>
    /// parms holds duration, target volume and whether to pause instead of stop. The volume is
    /// interpolated linearly from its starting level: with a 2 second fade from 0.8 to 0, it is 0.4
    /// at 1 second.
    /// </summary>
    private IEnumerator FadeBGM(object[] parms)
    {
        float currentTime = 0.0f;
        float firstVol = this.bgmAudioSource.volume;
        while ((float)parms[0] > currentTime)
        {
            currentTime += Time.deltaTime;
            bgmAudioSource.volume = Mathf.Lerp(firstVol, (float)parms[1], currentTime / (float)parms[0]);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // A fade that ends at 0 pauses or stops the track, then restores the starting volume so
        // the next play or resume is audible; a fade-in ends at the ceiling and skips this.
        if (bgmAudioSource.volume == 0.0f)
        {
            bool isPause = (bool)parms[2];
            if (isPause)
            {
                this.PauseBGM();
            }
            else
            {
                this.StopBGM();
            }
            bgmAudioSource.volume = firstVol;
        }
    }


    //==========================================================================


    /// <summary>
    /// SEをミュート.
    /// </summary>
    public void MuteSe(bool mute)
    {
        this.isMuteSe = mute;
        this.loopSEAudioSource.mute = mute;
        for (int i = 0; i < this.seAudioSourceList.Count; i++)
        {
            if (this.seAudioSourceList[i] != null)
            {
                this.seAudioSourceList[i].mute = mute;
            }
        }
        for (int i = 0; i < this.multipleLoopSEAudioSourceList.Count; i++)
        {
            if (this.multipleLoopSEAudioSourceList[i] != null)
            {
                this.multipleLoopSEAudioSourceList[i].mute = mute;
            }
        }
    }

    /// <summary>
    /// BGMをミュート.
    /// </summary>
    public void MuteBgm(bool mute)
    {
        this.bgmAudioSource.mute = mute;
    }

    /// <summary>
    /// BGMの再生ピッチ取得処理.
    /// </summary>
    public float GetBGMPitch()
    {
        return this.bgmAudioSource.pitch;
    }

    /// <summary>
    /// BGMの再生ピッチ設定処理.
    /// </summary>
    public void SetBGMPitch(float pitch)
    {
        this.bgmPitch = pitch;
        this.bgmAudioSource.pitch = pitch;
    }

    /// <summary>
    /// 現在再生中のBGM名を取得.
    /// 再生中じゃない場合はnull.
    /// </summary>
    public string GetCurrentPlayBgmName(){ return currentPlayBgmName; }

    /// <summary>
    /// SEの再生ピッチ設定処理.
    /// </summary>
    public void SetSEPitch(float pitch)
    {
        this.sePitch = pitch;
        for (int i = 0; i < this.seAudioSourceList.Count; i++)
        {
            this.seAudioSourceList[i].pitch = pitch + this.addSEPitchArray[i];
        }
    }

    /// <summary>
    /// ループSEの再生ピッチ設定処理.
    /// </summary>
    public void SetLoopSEPitch(float pitch)
    {
        this.loopSEPitch = pitch;
        this.loopSEAudioSource.pitch = pitch;
        for (int i = 0; i < this.multipleLoopSEAudioSourceList.Count; i++)
        {
            this.multipleLoopSEAudioSourceList[i].pitch = pitch;
        }
    }
    
    /// <summary>
    /// AudioClipを再生.
    /// </summary>
    private void PlayAudioSourceWithAudioClip(AudioSource source, AudioClip clip, float time = 0, bool isBGM = false)
    {
        if (source != null && clip != null)
        {
            source.clip = clip;
            source.spatialBlend = 0.0f;
            source.enabled = true;
            source.time = 0; // 念の為リセットしてから再生する.
            source.Play();

            // BGM seeks after Play, clamped inside the clip: time 200 on a 120 second clip with a
            // frame time of 0.016 starts at 119.984.
            if (isBGM)
            {
                time = Mathf.Clamp(time, 0, clip.length - Time.deltaTime);
                source.time = time;
            }
        }
    }

    /// <summary>
    /// AudioSourceを停止.
    /// </summary>
    private void StopAudioSource(AudioSource source)
    {
        if (source != null)
        {
            if (source.enabled == true)
            {
                if (source.clip != null)
                {
                    source.Stop();
                    source.enabled = false;
                    source.clip = null;
                }
            }
        }
    }

    /// <summary>
    /// 自動ロードしたAudioClipを開放する.
    /// </summary>
    public void ReleaseAutoLoadSound()
    {
        List<AudioClip> bgmExceptList = new List<AudioClip>();
        if (this.bgmAudioSource.isPlaying)
        {
            bgmExceptList.Add(bgmAudioSource.clip);
        }
        this.bgmSoundlist.ReleaseAutoLoadSound(bgmExceptList);

        List<AudioClip> seExceptList = new List<AudioClip>();
        foreach (AudioSource seAudioSource in this.seAudioSourceList)
        {
            if (seAudioSource.isPlaying)
            {
                seExceptList.Add(seAudioSource.clip);
            }
        }
        if (this.loopSEAudioSource.isPlaying)
        {
            seExceptList.Add(loopSEAudioSource.clip);
        }
        foreach( AudioSource source in multipleLoopSEAudioSourceList )
        {
            if( source.isPlaying )
            {
                seExceptList.Add( source.clip );
            }
        }
        this.seSoundlist.ReleaseAutoLoadSound(seExceptList);
    }

    /// <summary>
    /// BGMリスト取得.
    /// </summary>
    public List<string> GetBgmNameList()
    {
        return bgmSoundlist.GetSoundNameList();
    }

    public List<string> GetSeNameList()
    {
        return seSoundlist.GetSoundNameList();
    }
    
    /// <summary>
    /// A null argument is replaced by an empty list, which turns the SE filter off.
    /// </summary>
    public void SetAllowSeList( List<string> allowSeList = null )
    {
        _allowSeList = allowSeList;
        if( _allowSeList == null )
        {
            _allowSeList = new List<string>();
        }
    }

    /// <summary>
    /// Downloads and unpacks the sound list zip when the server date is set and differs from the
    /// stored date or no local zip exists; otherwise it loads the existing zip, or completes at
    /// once with the built-in lists. The stored date is updated only after the new lists load.
    /// </summary>
    public void UpdateSoundListRequest(System.Action completeCallback, System.Action<string> errorCallback)
	{
		string fileName = "SoundList.zip";
		string saveDirectory = "LuaScripts/";
		
		string zipFilePath = FileUtility.cachesFolder + fileName;
		bool isExistsZipFile = System.IO.File.Exists(zipFilePath);
		DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
		// A missing master data record leaves updateDate null, which skips the download.
		string updateDate = (masterData == null) ? null : masterData.updateSoundListDate;// for サーバを建てていない環境.
		string downloadDate = PlayerParamsManager.GetInstance().GetUpdateSoundListDate();
		if(string.IsNullOrEmpty(updateDate) == false && (updateDate != downloadDate || !isExistsZipFile)) 
        {
            Debug.Log("DRAudioManager UpdateSoundListDate StartDownloadRequest updateDate:" + updateDate + " downloadDate:" + downloadDate + " isExistsZipFile:" + isExistsZipFile);
            // ダウンロード.
			string query = "?p=" + WWW.EscapeURL(updateDate);
		    string zipFileUrl = ServerInfo.FileServerURL + fileName;
            StreamAssetDownloader.GetInstance().StartDownloadRequest(
                zipFileUrl, 
                query, 
                saveDirectory, 
                delegate() { 
                    LoadSoundList(fileName, saveDirectory, 
                                  () => {
                                      PlayerParamsManager.GetInstance().SetUpdateSoundListDate(updateDate);
                                      if (completeCallback != null) {
                                          completeCallback();
                                      }
                                  },
                                  errorCallback);
                }, 
                errorCallback, 
                null, 
                AppInfo.zipPass, 
                true, 
                true );
		} 
        else 
        {
            Debug.Log("DRAudioManager UpdateSoundListDate isExistsZipFile:" + isExistsZipFile);
            if (isExistsZipFile)
            {
                LoadSoundList(fileName, saveDirectory, completeCallback, errorCallback);
            }
            else
            {
                Debug.LogWarning("DRAudioManager UpdateSoundListDate load local sound list.");
                if (completeCallback != null)
                {
                    completeCallback();
                }
            }
        }
	}

    /// <summary>
    /// Unpacks the zip, then reads bgm_list.csv and se_list.csv from the SoundList folder and
    /// rebuilds both dictionaries. Any exception, such as a missing file, is logged and passed to
    /// errorCallback. If the SE file fails, the BGM list has already been updated.
    /// </summary>
    private void LoadSoundList(string fileName, string saveDirectory, System.Action completeCallback, System.Action<string> errorCallback)
    {
        StreamAssetDownloader.GetInstance().UnpackResources(fileName, saveDirectory, AppInfo.zipPass, true, 
            delegate() { 
                string saveRootDirectory = FileUtility.contentsFolder + "LuaScripts/";
                try {
                    string soundListDirectory = saveRootDirectory + "SoundList/";

                    string filePath = soundListDirectory + "bgm_list.csv";
                    System.IO.StreamReader sr = new System.IO.StreamReader(filePath, System.Text.Encoding.GetEncoding("utf-8"));
                    string sdata = sr.ReadToEnd();
                    sr.Close();
                    this.bgmSoundlist.UpdateSoundsDictionary(sdata);

                    filePath = soundListDirectory + "se_list.csv";
                    sr = new System.IO.StreamReader(filePath, System.Text.Encoding.GetEncoding("utf-8"));
                    sdata = sr.ReadToEnd();
                    sr.Close();
                    this.seSoundlist.UpdateSoundsDictionary(sdata);

                    Debug.Log("DRAudioManager LoadSoundList load server sound list.");
                    if (completeCallback != null)
                    {
                        completeCallback();
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("DRAudioManager LoadSoundList error:" + e.Message);
                    if (errorCallback != null)
                    {
                        errorCallback(e.Message);
                    }
                }
            }
        );
    }

    /// <summary>
    /// Stops all sound, then sets isFinished so every play method returns early from then on; stop,
    /// pause and fade calls still work. Only Awake clears the flag.
    /// </summary>
    public void Finish()
    {
      Debug.LogWarning( "@@@ *** DRAudioMaster.Finish ***" );
      this.StopAllSE();
      this.StopBGM();
      this.isFinished = true;
    }

    /// <summary>
    /// Releases every clip in both lists and clears the static instance, so GetInstance returns
    /// null after destruction.
    /// </summary>
    void OnDestroy()
    {
        Debug.LogWarning( "@@@ *** DRAudioMaster.Destroy ***" );
        bgmSoundlist.ReleaseAllSound();
        seSoundlist.ReleaseAllSound();
        _onPlayBGMCallback = null;
        instance = null; // InstanceがないとBGMインスタンスを生成する為.
    }
}
