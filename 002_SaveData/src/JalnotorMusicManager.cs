/*
 * Plays music from a list on top of DRAudioManager. A track starts either by ID from the unlocked
 * list or by index from the saved playlist. Update checks the playback position each frame to see
 * when a track ends, then repeats it, moves to the next entry or stops. Init must run first,
 * because it hooks OnPlayBGM and OnStopBGM into the audio manager and every play path uses that
 * target. The current ID or index is copied into SaveDataManager's PlayerParams so
 * PlayJalnotorBGMWhenRebootApp can resume it, and the played-BGM history feeds
 * UnlockBGMFromSaveData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class JalnotorMusicManager : MonoBehaviour
{
	[SerializeField]
	bool _isActiveJalnotorMusic = false;

	public bool isActiveJalnotorMusic
	{
		get
		{
			return _isActiveJalnotorMusic;
		}
	}

	[SerializeField]
	eReferences _references = eReferences.BGMList;

	public eReferences references
	{
		get
		{
			return _references;
		}
	}

	[SerializeField]
	ePlayMode _playMode = ePlayMode.Normal;
	
	public ePlayMode playMode
	{
		get
		{
			return _playMode;
		}
	}

	/// <summary>
	/// 現在再生中の坊主BGMのID.
	/// </summary>
	[SerializeField]
	string _currentBGMIDFromBGMList = null;

	public string currentBGMIDFromBGMList
	{
		get
		{
			return _currentBGMIDFromBGMList;
		}
	}

	/// <summary>
	/// 現在再生中の坊主BGMのプレイリストから指定したIndex.
	/// </summary>
	[SerializeField]
	int _currentIndexFromPlayList = 0;

	public int currentIndexFromPlayList
	{
		get
		{
			return _currentIndexFromPlayList;
		}
	}

	[SerializeField]
	string _currentBGMName = null;

	/// <summary>
	/// 坊主BGMを停止中かどうか.
	/// </summary>
	[SerializeField]
	bool _isSuspendBGM = false;

	public bool isSuspendBGM
	{
		get
		{
			return _isSuspendBGM;
		}
	}

	/// <summary>
	/// The last playback position seen, in seconds; it is both the resume point and the baseline
	/// for detecting that a track has ended.
	/// </summary>
	float _currentBGMTime = 0;

	/// <summary>
	/// Counts consecutive frames in which the position did not move and the audio manager reports
	/// no BGM playing.
	/// </summary>
	int _noDifferenceBGMTimeCount = 0;

	/// <summary>
	/// Created lazily by GetInstance and cleared by OnDestroy.
	/// </summary>
	private static JalnotorMusicManager _instance = null;

	public const int MAX_BGM_COUNT_FOR_PLAY_LIST = 99;

	public enum eReferences
	{
		BGMList,
		PlayList,
	}

	public enum ePlayMode
	{
		Normal,
		Loop,
	}

	DRAudioManager _targetAudioManager = null;

	/// <summary>
	/// Names played during an event sequence or in GameState wait here until
	/// UpdatePlayedBGMListFromReserve copies them into the saved history.
	/// </summary>
	List<string> _reservePlayedBGMList = new List<string>();

	public List<string> reservePlayedBGMList
	{
		get
		{
			return _reservePlayedBGMList;
		}
	}

	/// <summary>
	/// Builds a new GameObject with this component on the first call, or after the old one is
	/// destroyed, and returns it on later calls.
	/// </summary>
	public static JalnotorMusicManager GetInstance()
	{
		if (_instance == null)
		{
			GameObject obj = new GameObject("JalnotorMusicManager");
			_instance = obj.AddComponent<JalnotorMusicManager>();
		}

		return _instance;
	}

	/// <summary>
	/// Replaces any callbacks already set on the target, so only this manager receives its play and
	/// stop notifications.
	/// </summary>
	public void Init(DRAudioManager target)
	{
		_targetAudioManager = target;
		_targetAudioManager.onPlayBGMCallback = OnPlayBGM;
		_targetAudioManager.onStopBGMCallback = OnStopBGM;
	}

	void Update()
	{
		if (_targetAudioManager != null && _isActiveJalnotorMusic && !_isSuspendBGM && !string.IsNullOrEmpty (_currentBGMName) && _currentBGMName == _targetAudioManager.GetCurrentPlayBgmName ()) {
			float differenceTime = _targetAudioManager.GetBGMTime () - _currentBGMTime;

			// A backward jump of at least one whole second means the track wrapped or restarted.
			// Example: previous 180.4, now 0.3 gives a difference of -180.1, cast to -180. A jump
			// of only -0.5 casts to 0 and is not treated as an end. Reaching the reported length
			// also counts as the end.
			if (((int)differenceTime) < 0 || (_targetAudioManager.GetBGMLength () > 0 && _currentBGMTime >= _targetAudioManager.GetBGMLength ())) {
				// ループの場合、曲が終わっていなくても時間で切り替え
				Debug.Log ("JalnotorMusicManager Update PlayNextBGM diff:" + differenceTime + " time:" + _targetAudioManager.GetBGMTime () + " prev:" + _currentBGMTime + " _currentBGMName:" + _currentBGMName + " _targetAudioManager.GetCurrentPlayBgmName():" + _targetAudioManager.GetCurrentPlayBgmName());
				// Reset before PlayNextBGM so that the next track's position is measured from
				// zero.
				_currentBGMTime = 0;
				PlayNextBGM ();
			} else {
				_currentBGMTime = _targetAudioManager.GetBGMTime ();

				// 20150825 Xperiaなどアンドロイドで、曲が終わっていても時間が戻らない現象が発生。35秒以上同じ。
				if (differenceTime == 0 && !DRAudioManager.GetInstance ().IsPlayingBGM ()) {
					// 次のBGMに再生したタイミングで、0fとなる場合があるので、連続して3frは処理を通らないようにしておく
					_noDifferenceBGMTimeCount++;
				} else {
					_noDifferenceBGMTimeCount = 0;
				}

				// The counter must pass 5, so the sixth stalled frame in a row forces the next
				// track; one moving or playing frame resets it.
				int count = 5;
				if (_noDifferenceBGMTimeCount > count) {
					// ミリ秒単位のタイミングで曲が変わらなくても、何度かに一回は取得できるので違和感ないはず（実際テスト上問題なかった）
					Debug.LogWarning ("JalnotorMusicManager Update PlayNextBGM diff:0.0f _noDifferenceBGMTimeCount:" + _noDifferenceBGMTimeCount);
					_noDifferenceBGMTimeCount = 0;
					_currentBGMTime = 0;
					PlayNextBGM ();
				}
			}
		}
	}

	/// <summary>
	/// BGMをBGMリストから再生.
	/// </summary>
	/// <param name="bgmID">Bgm I.</param>
	public void PlayJalnotorBGMFromBGMList(string bgmID, ePlayMode mode, bool isResetTime = false)
	{
		eReferences prevRef = _references;
		_isActiveJalnotorMusic = true;
		_references = eReferences.BGMList;
		_playMode = mode;
		// References is read after _references is set, so this test catches a switch from the
		// playlist source. Otherwise the same ID resumes at the stored time instead of from the
		// start.
		if (isResetTime ||
		    _currentBGMIDFromBGMList != bgmID ||
		    prevRef != references) {
			_currentBGMTime = 0;
		}
		Debug.Log ("JalnotorMusicManager PlayJalnotorBGMFromPlayList _currentBGMTime:" + _currentBGMTime + " _targetAudioManager.GetBGMTime():" + _targetAudioManager.GetBGMTime () + " _currentBGMIDFromBGMList:" + _currentBGMIDFromBGMList + " bgmID:" + bgmID);
		_currentBGMIDFromBGMList = bgmID;
		// Saving the ID with index -1 marks the list source for PlayJalnotorBGMWhenRebootApp.
		SaveDataManager.GetInstance ().PlayerParams.currentPlayJalnotorMusicID = bgmID;
		SaveDataManager.GetInstance ().PlayerParams.currentPlayJalnotorMusicIndex = -1;
		JalnotorMusicMasterData master = JalnotorMusicMasterManager.GetInstance().GetMasterData(_currentBGMIDFromBGMList);
		PlayJalnotorBGM (master, _currentBGMTime);
	}

	/// <summary>
	/// BGMをBGMプレイリストから再生.
	/// </summary>
	/// <param name="index">Index.</param>
	public void PlayJalnotorBGMFromPlayList(int index, ePlayMode mode, bool isResetTime = false)
	{
		eReferences prevRef = _references;
		_isActiveJalnotorMusic = true;
		_references = eReferences.PlayList;
		_playMode = mode;
		// Same resume rule as the list version: a new index, a switch of source, or isResetTime
		// starts from zero.
		if (isResetTime ||
		    _currentIndexFromPlayList != index ||
		    prevRef != references) {
			_currentBGMTime = 0;
		}
		Debug.Log ("JalnotorMusicManager PlayJalnotorBGMFromPlayList _currentBGMTime:" + _currentBGMTime + " _targetAudioManager.GetBGMTime():" + _targetAudioManager.GetBGMTime () + " _currentIndexFromPlayList:" + _currentIndexFromPlayList + " index:" + index);
		_currentIndexFromPlayList = index;
		// The "None" ID with a valid index marks the playlist source in the saved state.
		SaveDataManager.GetInstance ().PlayerParams.currentPlayJalnotorMusicID = "None";
		SaveDataManager.GetInstance ().PlayerParams.currentPlayJalnotorMusicIndex = index;
		// An index outside jalnotorMusicPlayList makes the List indexer throw
		// ArgumentOutOfRangeException.
		string bgmID = SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList[_currentIndexFromPlayList];
		JalnotorMusicMasterData master = JalnotorMusicMasterManager.GetInstance().GetMasterData(bgmID);
		PlayJalnotorBGM (master, _currentBGMTime);
	}

	bool _isPlayedBGMWhenRebootApp = false;

	/// <summary>
	/// Runs at most once per instance and returns true only if it started something. A saved ID
	/// takes priority over a saved index, and an index is used only if it is inside the current
	/// playlist.
	/// </summary>
	public bool PlayJalnotorBGMWhenRebootApp()
	{
		if (!_isPlayedBGMWhenRebootApp) {
			_isPlayedBGMWhenRebootApp = true;

			string id = SaveDataManager.GetInstance().PlayerParams.currentPlayJalnotorMusicID;
			int index = SaveDataManager.GetInstance().PlayerParams.currentPlayJalnotorMusicIndex;
			if (!string.IsNullOrEmpty(id) && id != "None") {
				PlayJalnotorBGMFromBGMList(id, JalnotorMusicManager.ePlayMode.Loop, true);
				return true;
			} else if (index >= 0 && index < SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList.Count) {
				// 一曲目の再生をループにしない。
				PlayJalnotorBGMFromPlayList(index, JalnotorMusicManager.ePlayMode.Normal, true);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// A null master is logged and ignored, leaving _currentBGMName and the audio unchanged. On
	/// success _currentBGMName is set to the bgm key, which Update compares each frame.
	/// </summary>
	void PlayJalnotorBGM(JalnotorMusicMasterData master, float time = 0, bool isSkipShowBGMName = false)
	{
		if (master == null) {
			Debug.LogError ("JalnotorMusicManager PlayJalnotorBGM master is null.");
			return;
		}
		string bgm = master.bgm;
		string name = LocalizedStringManager.GetInstance().getLocalizedString(master.name, true);
		_currentBGMName = bgm;
		Debug.Log ("JalnotorMusicManager PlayJalnotorBGM master.bgm:" + master.bgm + " name:" + name + " time:" + time);
		_targetAudioManager.PlayBGM(master.bgm, 1.0f, false, 1.0f, true, time, master.isLocalizedBGMDisable);
		// Loop restarts pass true, so the name banner appears only when a track starts, not on
		// each repeat.
		if (!isSkipShowBGMName) {
			RoomViewController.GetInstance ().ShowJalnotorMusicBGMName (LocalizedStringManager.GetInstance ().getLocalizedString ("UI_AlrelinMenu_JalnotorMusic_ShowName", true) + name);
		}
	}

	public void ResumeBGM()
	{
		if (!_isSuspendBGM) {
			// 外部でBGM止めた場合はここの処理に入らないので、すでに動いてるはず。
			Debug.Log ("JalnotorMusicManager ResumeBGM !_isSuspendBGM");
		}
		_isSuspendBGM = false;

		// LocalizedBGMは元の言語のままだけど、再開した言語が初めての言語かもしれないので、やり直す。
		JalnotorMusicMasterData master = null;
		// The source is looked up again rather than cached, so the track is rebuilt from the
		// current ID or playlist entry and plays from the stored time.
		if (references == eReferences.BGMList) {
			master = JalnotorMusicMasterManager.GetInstance().GetMasterData(_currentBGMIDFromBGMList);
		} else if (_references == eReferences.PlayList) {
			string bgmID = SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList[_currentIndexFromPlayList];
			master = JalnotorMusicMasterManager.GetInstance().GetMasterData(bgmID);
		}
		PlayJalnotorBGM (master, _currentBGMTime);

		// FadeInしないと途中から画面移動で再開した場合激しい気がした。
		_targetAudioManager.FadeInBGM(0.25f);
	}

	/// <summary>
	/// The position is kept only if something is playing. _isActiveJalnotorMusic is cleared first,
	/// so a stop reported back through OnStopBGM does not mark the music as suspended.
	/// </summary>
	public void StopJalnotorBGM()
	{
		_isActiveJalnotorMusic = false;
		SaveDataManager.GetInstance ().PlayerParams.currentPlayJalnotorMusicID = "None";
		SaveDataManager.GetInstance ().PlayerParams.currentPlayJalnotorMusicIndex = -1;
		if (_targetAudioManager.IsPlayingBGM()) {
			_currentBGMTime = _targetAudioManager.GetBGMTime ();
			Debug.Log ("JalnotorMusicManager StopJalnotorBGM _currentBGMTime:" + _currentBGMTime);
			_targetAudioManager.StopBGM(true);
		}
	}

	/// <summary>
	/// Returns the entry after the current ID in the unlocked list and wraps to the first. Example:
	/// with [a,b,c] and current c, index 2 gives 3 &lt; 3 false, so a. An ID missing from the list
	/// gives IndexOf -1 and also yields the first entry, so null comes only from the two checks
	/// above.
	/// </summary>
	string GetPlayNextBGMIDFromBGMList()
	{
		if (SaveDataManager.GetInstance().PlayerParams.unlockJalnotorMusicIDs.Count == 0) {
			Debug.LogWarning ("JalnotorMusicManager GetPlayNextBGMIDFromBGMList (SaveDataManager.GetInstance ().PlayerParams.unlockJalnotorMusicIDs.Count == 0):true");
			return null;
		}

		if (string.IsNullOrEmpty (_currentBGMIDFromBGMList)) {
			Debug.LogWarning ("JalnotorMusicManager GetPlayNextBGMIDFromBGMList _currentBGMIDFromBGMList is empty.");
			return null;
		}

		List<string> ids = SaveDataManager.GetInstance ().PlayerParams.unlockJalnotorMusicIDs;
		int index = ids.IndexOf (_currentBGMIDFromBGMList);
		if (index + 1 < ids.Count) {
			return ids [index + 1];
		}

		return ids[0];
	}

	/// <summary>
	/// Wraps to 0 after the last entry, for example count 3 with current 2 gives 0; -1 is returned
	/// only for an empty playlist.
	/// </summary>
	int GetPlayNextBGMIndexFromPlayList()
	{
		if (SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList.Count == 0) {
			Debug.LogWarning ("JalnotorMusicManager GetPlayNextBGMIndexFromPlayList (SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList.Count == 0):true");
			return -1;
		}

		if (_currentIndexFromPlayList + 1 < SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList.Count) {
			return _currentIndexFromPlayList + 1;
		}

		return 0;
	}

	void PlayNextBGM()
	{
		string nextBGMID = null;
		int nextIndexFromPlayList = -1;

		// Loop replays the current track from 0 without updating the saved state or firing the
		// playlist callback.
		if (_playMode == ePlayMode.Loop) {
			JalnotorMusicMasterData master = null;
			if (references == eReferences.BGMList) {
				master = JalnotorMusicMasterManager.GetInstance().GetMasterData(_currentBGMIDFromBGMList);
			} else if (_references == eReferences.PlayList) {
				nextBGMID = SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList[_currentIndexFromPlayList];
				master = JalnotorMusicMasterManager.GetInstance().GetMasterData(nextBGMID);
			}
			PlayJalnotorBGM (master, 0, true);
		} else {
			if (references == eReferences.BGMList) {
				nextBGMID = GetPlayNextBGMIDFromBGMList ();
			} else if (_references == eReferences.PlayList) {
				nextIndexFromPlayList = GetPlayNextBGMIndexFromPlayList ();
				if (nextIndexFromPlayList >= 0) {
					nextBGMID = SaveDataManager.GetInstance().PlayerParams.jalnotorMusicPlayList [nextIndexFromPlayList];
				}
			}

			// Advancing rewrites both the in-memory position and the saved ID and index, so a
			// restart resumes the new track.
			if (!string.IsNullOrEmpty (nextBGMID)) {
				if (references == eReferences.BGMList) {
					_currentBGMIDFromBGMList = nextBGMID;
					SaveDataManager.GetInstance ().PlayerParams.currentPlayJalnotorMusicID = _currentBGMIDFromBGMList;
					SaveDataManager.GetInstance ().PlayerParams.currentPlayJalnotorMusicIndex = -1;
				} else if (_references == eReferences.PlayList) {
					_currentIndexFromPlayList = nextIndexFromPlayList;
					SaveDataManager.GetInstance ().PlayerParams.currentPlayJalnotorMusicID = "None";
					SaveDataManager.GetInstance ().PlayerParams.currentPlayJalnotorMusicIndex = nextIndexFromPlayList;
					// Lets outside code follow the playlist position; it is fired only when the
					// playlist source advances.
					if (_onPlayNextPlayListBGMCallback != null) {
						_onPlayNextPlayListBGMCallback (nextIndexFromPlayList);
					}
				}

				JalnotorMusicMasterData master = JalnotorMusicMasterManager.GetInstance ().GetMasterData (nextBGMID);
				PlayJalnotorBGM (master);
			} else {
				// 次の曲がなくなった場合(プレイリストで初期曲番に戻っている場合以外)
				StopJalnotorBGM ();
			}
		}
	}

	/// <summary>
	/// Copies each reserved name into playedBGMList, skipping names already there, then empties the
	/// reserve.
	/// </summary>
	public void UpdatePlayedBGMListFromReserve()
	{
		if (_reservePlayedBGMList.Count > 0) {
			foreach (string reserveBGM in _reservePlayedBGMList) {
				if (!SaveDataManager.GetInstance().PlayerParams.playedBGMList.Contains(reserveBGM)) {
					SaveDataManager.GetInstance().PlayerParams.playedBGMList.Add(reserveBGM);
				}
			}
			_reservePlayedBGMList.Clear();
		}
	}

	/// <summary>
	/// Null or empty arrays are ignored; names already reserved are not added twice.
	/// </summary>
	public void AddReservePlayedBGM(string[] bgmArray)
	{
		if (bgmArray != null && bgmArray.Length > 0) {
			foreach(string bgm in bgmArray) {
				if (!_reservePlayedBGMList.Contains (bgm)) {
					_reservePlayedBGMList.Add (bgm);
				}
			}
		}
	}

	Action<int> _onPlayNextPlayListBGMCallback = null;
	public Action<int> onPlayNextPlayListBGMCallback
	{
		get { return _onPlayNextPlayListBGMCallback; }
		set { _onPlayNextPlayListBGMCallback = value; }
	}

	/// <summary>
	/// Called by the audio manager for every BGM it plays, not only the ones started here. During
	/// an event sequence or in GameState the name is only reserved; otherwise it goes straight into
	/// the saved history.
	/// </summary>
	void OnPlayBGM(string name)
	{
		if (EventSequenceFunctions.GetInstance().isPlaying ||
			App.GetInstance().GetCurrentSubState().name == "GameState") {
			if (!_reservePlayedBGMList.Contains(name)) {
				_reservePlayedBGMList.Add(name);
			}
		} else {
			if (!SaveDataManager.GetInstance().PlayerParams.playedBGMList.Contains(name)) {
				SaveDataManager.GetInstance().PlayerParams.playedBGMList.Add(name);
			}
		}
	}

	/// <summary>
	/// Only the first stop while active is recorded, so repeated stops cannot overwrite the resume
	/// time that ResumeBGM uses.
	/// </summary>
	void OnStopBGM(float time)
	{
		if (_isActiveJalnotorMusic && !_isSuspendBGM) {
			_isSuspendBGM = true;
			_currentBGMTime = time;
			Debug.Log ("JalnotorMusicManager OnStopBGM _currentBGMTime:" + _currentBGMTime);
		}
	}

	/// <summary>
	/// Goes through every master ID and skips those restricted in the current region. An ID not yet
	/// unlocked is unlocked if any one condition holds: played before, a listed monster beaten, an
	/// event flag or match reward, a listed function or menu unlocked, or a listed dungeon cleared.
	/// The checks run in that order and stop at the first match.
	/// </summary>
	public void UnlockBGMFromSaveData()
	{
		string[] ids = JalnotorMusicMasterManager.GetInstance().GetMasterDataKeys (false);
		// A copy, so IDs unlocked during this loop are not treated as unlocked before it.
		List<string> prevUnlockBGMIDs = new List<string>(SaveDataManager.GetInstance().PlayerParams.unlockJalnotorMusicIDs);
		List<string> relatedIDs = new List<string>();
		bool isAnyUnlock = false;
		string regionName = RegionInfo.Region;
		foreach (string id in ids) {
			bool isUnlock = false;
			JalnotorMusicMasterData master = JalnotorMusicMasterManager.GetInstance ().GetMasterData (id);

			// 地域制限
			if (master.privateRegionArray != null && Array.IndexOf (master.privateRegionArray, regionName) >= 0) {
				continue;
			}

			// すでに解放済みの曲はチェック不要
			if (prevUnlockBGMIDs.Contains (id)) {
				// 解放済みでも解放曲を追加
				if (master.relatedIDArray != null && master.relatedIDArray.Length > 0) {
					foreach (string relatedID in master.relatedIDArray) {
						if (!relatedIDs.Contains (relatedID)) {
							relatedIDs.Add (relatedID);
						}
					}
				}

			} else {
				// 再生履歴
				if (SaveDataManager.GetInstance().PlayerParams.playedBGMList.Contains(master.bgm)) {
					isUnlock = true;
				}

				// 討伐履歴
				if (!isUnlock && master.unlockMonsterNameArray != null && master.unlockMonsterNameArray.Length > 0) {
					foreach (string beatMonsterName in master.unlockMonsterNameArray) {
						if (BeatMonsterHistoryMasterManager.IsBeatedMonster (beatMonsterName)) {
							isUnlock = true;
							break;
						}
					}
				}

				// イベントフラグ
				if (!isUnlock && master.unlockEventFlagArray != null && master.unlockEventFlagArray.Length > 0) {
					foreach (string unlockEventFlag in master.unlockEventFlagArray) {
						if (SaveDataManager.GetInstance ().Flag.checkValAsBool (unlockEventFlag)) {
							isUnlock = true;
							break;
						}

						// MatchEquipment系。
						if (unlockEventFlag.StartsWith ("CollectionReward_MatchEquipment")) {
							// CollectionReward_MatchEquipment_1
							string[] splitArray = { "_" };
							string[] array = unlockEventFlag.Split (splitArray, System.StringSplitOptions.RemoveEmptyEntries);
							if (array.Length == 3) {
								int rewardMatchCount = 0;
								if (Int32.TryParse (array [2], out rewardMatchCount)) {
									int matchCount = SaveDataManager.GetInstance ().PlayerParams.lastReceiveMatchEquipmentRewardCount;
									if (rewardMatchCount <= matchCount) {
										isUnlock = true;
										break;
									}
								}
							}
						}
					}
				}

				// やまだ機能
				if (!isUnlock && master.unlockAlrelinFunctionArray != null && master.unlockAlrelinFunctionArray.Length > 0) {
					foreach (string alrelinFunctionID in master.unlockAlrelinFunctionArray) {
						if (SaveDataManager.GetInstance().PlayerParams.unlockAlrelinFunctions.Contains(alrelinFunctionID)) {
							isUnlock = true;
							break;
						}
					}
				}

				// やまだメニュー
				if (!isUnlock && master.unlockAlrelinMenuArray != null && master.unlockAlrelinMenuArray.Length > 0) {
					foreach (string alrelinMenuID in master.unlockAlrelinMenuArray) {
						if (SaveDataManager.GetInstance().PlayerParams.unlockAlrelinMenus.Contains(alrelinMenuID)) {
							isUnlock = true;
							break;
						}
					}
				}

				// ダンジョンクリア
				if (!isUnlock && master.clearedDungeonArray != null && master.clearedDungeonArray.Length > 0) {
					foreach (string dungeonID in master.clearedDungeonArray) {
						if (SaveDataManager.GetInstance().PlayerParams.clearedDungeon.Contains(dungeonID)) {
							isUnlock = true;
							break;
						}
					}
				}

				if (isUnlock && !SaveDataManager.GetInstance().PlayerParams.unlockJalnotorMusicIDs.Contains(id)) {
					isAnyUnlock = true;
					SaveDataManager.GetInstance().PlayerParams.unlockJalnotorMusicIDs.Add(id);
					if (master.relatedIDArray != null && master.relatedIDArray.Length > 0) {
						foreach (string relatedID in master.relatedIDArray) {
							if (!relatedIDs.Contains (relatedID)) {
								relatedIDs.Add (relatedID);
							}
						}
					}
				}
			}
		}

		// Related IDs get only the region check, not their own unlock conditions. Their own
		// related IDs are not followed in this pass, only on a later call once they count as
		// already unlocked.
		if (relatedIDs.Count > 0) {
			foreach (string relatedID in relatedIDs) {
				JalnotorMusicMasterData master = JalnotorMusicMasterManager.GetInstance ().GetMasterData (relatedID);
				if (master == null) {
					Debug.LogError ("JalnotorMusicManager UnlockBGMFromSaveData master is null. relatedID:" + relatedID);
					continue;
				}

				// 地域制限
				if (master.privateRegionArray != null && Array.IndexOf (master.privateRegionArray, regionName) >= 0) {
					continue;
				}

				if (!SaveDataManager.GetInstance ().PlayerParams.unlockJalnotorMusicIDs.Contains (relatedID)) {
					isAnyUnlock = true;
					SaveDataManager.GetInstance ().PlayerParams.unlockJalnotorMusicIDs.Add (relatedID);
				}
			}
		}

		// Sorting only after an addition keeps the saved order by master index without re-sorting
		// on calls that unlock nothing.
		if (isAnyUnlock) {
			SaveDataManager.GetInstance().PlayerParams.unlockJalnotorMusicIDs.Sort(delegate(string id1, string id2) {
				JalnotorMusicMasterData master1 = JalnotorMusicMasterManager.GetInstance().GetMasterData(id1);
				JalnotorMusicMasterData master2 = JalnotorMusicMasterManager.GetInstance().GetMasterData(id2);
				if (master1.index < master2.index) {
					return -1;
				}
				if (master1.index > master2.index) {
					return 1;
				}
				return 0;
			});
		}
	}

	void OnDestroy() {
		_reservePlayedBGMList = null;
		_targetAudioManager = null;
		// Clearing the static lets the next GetInstance call create a fresh manager, which then
		// needs Init again.
		_instance = null;
	}
}
