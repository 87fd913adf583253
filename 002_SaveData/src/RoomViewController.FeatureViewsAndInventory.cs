/*
 * Opens and closes the room's feature views: dungeon detail accessors, single-instance popups
 * (monster type, item shop, music, exchange dialog, stamp sheet, tweet bonus, item collection,
 * time limit, match reward), the Haraheri adventurer detail and the inventory. Popups are loaded
 * with FileUtility.LoadResource, added under a room panel with NGUITools.AddChild and cached in a
 * field; the matching Remove/Destroy method destroys the object and nulls the field, so creation
 * can run again. Several views hide statusView while open and show or refresh it when removed.
 * AddInventory/DestroyInventory and AddItemView/DestroyItemView are paired: the first reparents
 * _roomInventory and switches its contents on, and the second parks it at y -10000 under
 * roomContentsMenuPannelPref. The inventory branches on IsActiveDungeonDetailView to pick its
 * panel and depths.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SaveData;
public partial class RoomViewController : MonoBehaviour
{
	/// <summary>
	/// Polls ssProot.AnimationCheckPlay about once per frame and invokes callback after it reports
	/// not playing; it must be run with StartCoroutine. Even when the animation has already
	/// stopped, the loop sets isEnd and still yields once more, so callback never fires in the same
	/// frame the coroutine starts.
	/// </summary>
	private IEnumerator CheckAnimationComplete(Script_SpriteStudio_PartsRoot ssProot, Action callback)
	{
		var isEnd = false;
		while (!isEnd) {
			if (!ssProot.AnimationCheckPlay()) {
				isEnd = true;
			}
			yield return new WaitForSeconds (Time.deltaTime);
		}
		if (callback != null) {
			callback ();
		}
	}
	/// <summary>
	/// Returns null when the dungeon detail object is absent; otherwise the DungeonDetailView on
	/// it.
	/// </summary>
	public DungeonDetailView GetDungeonDetailView()
	{
        if(_roomDungeonDetailView != null)
		{
			return _roomDungeonDetailView.GetComponent<DungeonDetailView>();
		}
        return null;
	}
    /// <summary>
    /// _playerObject2 and _playerView2 belong to the dungeon detail; DestroyDungeonDetailView hides
    /// _playerObject2, while the inventory shows _playerObject instead.
    /// </summary>
    public GameObject GetDungeonPlayerObj()
	{
		return _playerObject2;
	}
	public PlayerView GetDungeonPlayerView()
	{
		return _playerView2;
	}
    public Script_SpriteStudio_DrawManagerView GetDungeonDetailParentView()
    {
        return _dungeonDetailParentView;
    }
    /// <summary>
    /// A null view makes this a no-op. When the draw manager already has its ArrayListMeshDraw,
    /// RenderQueueSet applies the TRANSPARENT base and offset at once; otherwise only
    /// KindRenderQueueBase and OffsetDrawQueue are stored on the view.
    /// </summary>
    public void SetDungeonDetailParentOffsetDrawQueue(int drawQueue)
    {
        if (_dungeonDetailParentView != null) {
            if (_dungeonDetailParentView.ArrayListMeshDraw != null) {
                _dungeonDetailParentView.RenderQueueSet (Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT, drawQueue);
            } else {
                _dungeonDetailParentView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;
                _dungeonDetailParentView.OffsetDrawQueue = drawQueue;
            }
        }
    }
    public Script_SpriteStudio_DrawManagerView GetDungeonDetailFrontParentView()
    {
        return _dungeonDetailFrontParentView;
    }
    /// <summary>
    /// Same two-path draw-queue update as SetDungeonDetailParentOffsetDrawQueue, applied to the
    /// front parent view.
    /// </summary>
    public void SetDungeonDetailFrontParentOffsetDrawQueue(int drawQueue)
    {
        if (_dungeonDetailFrontParentView != null) {
            if (_dungeonDetailFrontParentView.ArrayListMeshDraw != null) {
                _dungeonDetailFrontParentView.RenderQueueSet (Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT, drawQueue);
            } else {
                _dungeonDetailFrontParentView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;
                _dungeonDetailFrontParentView.OffsetDrawQueue = drawQueue;
            }
        }
    }
	public GameObject GetDungeonDetailLeftGate()
	{
		return _dungeonDetailLeftGate;
	}
	public GameObject GetDungeonDetailRightGate()
	{
		return _dungeonDetailRightGate;
	}
	public bool IsDungeonDetail()
	{
		return IsActiveDungeonDetailView();
	}
	/// <summary>
	/// Expects _roomDungeonDetailView to be assigned and to carry a DungeonDetailView component;
	/// the next two methods have the same requirement.
	/// </summary>
	public bool IsDungenDetailCancel()
	{
		DungeonDetailView dungeonDetailView = _roomDungeonDetailView.GetComponent<DungeonDetailView> ();
		return dungeonDetailView.IsCancel ();
	}
	public bool IsDungeonDetaiBtnSelected()
	{
		DungeonDetailView dungeonDetailView = _roomDungeonDetailView.GetComponent<DungeonDetailView> ();
		return dungeonDetailView.IsSelected ();
	}
	/// <summary>
	/// Disposes the detail view and deactivates it together with the dungeon player object; the
	/// GameObject stays in place for reuse rather than being destroyed.
	/// </summary>
	public void DestroyDungeonDetailView()
	{
		DungeonDetailView dungeonDetailView = _roomDungeonDetailView.GetComponent<DungeonDetailView> ();
		dungeonDetailView.Dispose ();
		_roomDungeonDetailView.SetActive (false);
		_playerObject2.SetActive (false);
	}
	/// <summary>
	/// Only one window is kept: an existing one is logged as an error and removed before a new
	/// prefab instance is added under roomContentsMenuPannelPref and initialized with description
	/// and callback.
	/// </summary>
	public void CreateMonsterTypeDetailWindowView(string description, Action callback)
	{
		if (_monsterTypeDetailWindowView != null) {
            Debug.LogError("RoomViewController CreateMonsterTypeDetailWindowView _monsterTypeDetailWindowView are already exist.");
			RemoveMonsterTypeDetailWindowView ();
		}
		GameObject obj = FileUtility.LoadResource(RoomViewController.roomDungeonDetailMonsterTypeDetailWindowPrefName) as GameObject;
		GameObject child = NGUITools.AddChild(roomContentsMenuPannelPref, obj);
		_monsterTypeDetailWindowView = child.GetComponent<MonsterTypeDetailWindowView> ();
		_monsterTypeDetailWindowView.Init (description, callback);
	}
	/// <summary>
	/// Does nothing when no window exists; nulling the field lets the next Create build a fresh
	/// one.
	/// </summary>
	public void RemoveMonsterTypeDetailWindowView()
	{
		if (_monsterTypeDetailWindowView != null) {
			GameObject.Destroy (_monsterTypeDetailWindowView.gameObject);
			_monsterTypeDetailWindowView = null;
		}
	}
	/// <summary>
	/// Uses the same single-instance rule as the monster type window, and also hides statusView;
	/// RemoveItemShopListView shows it again.
	/// </summary>
	public void CreateItemShopListView(List<string> itemShopContentsIDs, List<string> itemShopContentsSelected)
	{
		if (_itemShopListView != null) {
            Debug.LogError("RoomViewController CreateItemShopListView _itemShopListView are already exist.");
			RemoveItemShopListView ();
		}
		GameObject obj = FileUtility.LoadResource(RoomViewController.itemShopPrefName) as GameObject;
		GameObject child = NGUITools.AddChild(roomContentsMenuPannelPref, obj);
		_itemShopListView = child.GetComponent<ItemShopListView> ();
		_itemShopListView.Initialize(itemShopContentsIDs, itemShopContentsSelected);
		statusView.Hide ();
	}
	public ItemShopListView GetItemShopListView()
	{
		return _itemShopListView;
	}
	/// <summary>
	/// statusView is shown and refreshed with updateAll(false) even when no list existed.
	/// </summary>
	public void RemoveItemShopListView()
	{
		if (_itemShopListView != null) {
			GameObject.Destroy (_itemShopListView.gameObject);
			_itemShopListView = null;
		}
		statusView.Show ();
		statusView.updateAll (false);
	}
	/// <summary>
	/// Always opens in BGMList mode and passes roomUICamera along with the three ID lists.
	/// </summary>
	public void CreateJalnotorMusicView(List<string> unlockBGMList, List<string> playList, List<string> unlockJalnotorMusicIDSelected )
	{
		if (_jalnotorMusicView != null) {
            Debug.LogError("RoomViewController CreateJalnotorMusicView _jalnotorMusicView are already exist.");
			RemoveJalnotorMusicView ();
		}
		GameObject obj = FileUtility.LoadResource(RoomViewController.jalnotorMusicPrefName) as GameObject;
		GameObject child = NGUITools.AddChild(roomContentsMenuPannelPref, obj);
		_jalnotorMusicView = child.GetComponent<JalnotorMusicView> ();
		_jalnotorMusicView.Initialize(JalnotorMusicView.eMode.BGMList, unlockBGMList, playList, roomUICamera, unlockJalnotorMusicIDSelected);
		statusView.Hide ();
	}
	public JalnotorMusicView GetJalnotorMusicView()
	{
		return _jalnotorMusicView;
	}
	public void RemoveJalnotorMusicView()
	{
		if (_jalnotorMusicView != null) {
			GameObject.Destroy (_jalnotorMusicView.gameObject);
			_jalnotorMusicView = null;
		}
		statusView.Show ();
		statusView.updateAll (false);
	}
	/// <summary>
	/// Unlike the Create/Remove pairs, the name view is built once under roomAlertPannelPref and
	/// reused; later calls only pass the new name to Show.
	/// </summary>
	public void ShowJalnotorMusicBGMName(string name)
	{
		if (_jalnotorMusicBGMNameView == null) {
			GameObject obj = FileUtility.LoadResource(RoomViewController.jalnotorMusicBGMNamePrefName) as GameObject;
			GameObject child = NGUITools.AddChild(roomAlertPannelPref, obj);
			_jalnotorMusicBGMNameView = child.GetComponent<JalnotorMusicBGMNameView> ();
		}
		_jalnotorMusicBGMNameView.Show (name);
	}
	/// <summary>
	/// The small detail window panel is scaled to (3, 3, 1) before the dialog is added, so the
	/// dialog is shown at that scale; the panel's scale is not restored on removal.
	/// </summary>
	public void CreateExchangeItemDialogView(ExchangeItemMasterData exchangeItem, Action onYesCallback, Action onNoCallback)
	{
		if (_exchangeItemDialogView != null) {
            Debug.LogError("RoomViewController CreateExchangeItemDialogView _exchangeItemDialogView are already exist.");
			RemoveExchangeItemDialogView ();
		}
		GameObject obj = FileUtility.LoadResource(RoomViewController.exchangeItemDialogPrefName) as GameObject;
        roomSmallDetailWindowMenuPannelPref.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
        GameObject child = NGUITools.AddChild(roomSmallDetailWindowMenuPannelPref, obj);
		_exchangeItemDialogView = child.GetComponent<ExchangeItemDialogView> ();
		_exchangeItemDialogView.Initialize (exchangeItem, onYesCallback, onNoCallback);
	}
	public ExchangeItemDialogView GetExchangeItemDialogView()
	{
		return _exchangeItemDialogView;
	}
	public void RemoveExchangeItemDialogView()
	{
		if (_exchangeItemDialogView != null) {
			GameObject.Destroy (_exchangeItemDialogView.gameObject);
			_exchangeItemDialogView = null;
		}
	}
	/// <summary>
	/// Plays the "type1" animation on whatever _ssPartsRoot currently holds;
	/// AddHaraheriAdventurerView replaces that field with the adventurer's parts root, so call
	/// order decides which actor animates. The alrelin actor is activated and Dispatch901Event
	/// runs; unless isIgnoreBgmPlay is true, the room BGM starts after a 1.0 s delay.
	/// </summary>
	public void ShowAlrelin(bool isIgnoreBgmPlay = false)
	{
		var alrelinType1 = _ssPartsRoot.AnimationGetIndexNo("type1");
		_ssPartsRoot.AnimationPlay(alrelinType1, 0, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE);
		ActorManager.GetInstance ().GetActor ("alrelin").GetActorObj().SetActive (true);
		Dispatch901Event ();
		if (!isIgnoreBgmPlay) {
			QUABERENActionDelay.Action (1.0f).Play (() => {
				EventSequenceFunctions.GetInstance().PlayAlrelinRoomBGM();
			});
		}
	}
	public void HideAlrelin()
	{
		ActorManager.GetInstance ().GetActor ("alrelin").GetActorObj().SetActive (false);
	}
	public void DestroyAlrelin()
	{
	}
    /// <summary>
    /// Records the selection and its last select time in PlayerParams, then reserves the
    /// HARAHERI_ADVENTURER_ENTER event for the id. When the master has no update notice info for
    /// id, an empty string is stored as the time.
    /// </summary>
    public void StartHaraheriAdventurer(string id)
    {
        // 選択されたハラヘリ勇者情報をSaveDataに格納
        SaveDataManager.GetInstance().PlayerParams.updateHaraheriAdventurerSelected(id);

        // 更新最終選択時間もsaveDataに格納
        var haraheriAdventurerUpdateNoticeInfo = HaraheriAdventurerMasterManager.GetInstance().GetHaraheriAdventurerUpdateNoticeInfo(id);
        var updateDate = haraheriAdventurerUpdateNoticeInfo == null ? string.Empty : haraheriAdventurerUpdateNoticeInfo.updateDate;
        SaveDataManager.GetInstance().PlayerParams.updateHaraheriAdventurerLastSelectTime(id, updateDate);

        CSharpEventManager.GetInstance().ReserveEvent(CSharpEvent.eCS_EVENT_TYPE.HARAHERI_ADVENTURER_ENTER, id, 0);
    }
    /// <summary>
    /// Sets the detail flag and activates and initializes the view before anything else, hides
    /// alrelin and clears executed multi events. It then redirects _ssView and _ssPartsRoot to the
    /// adventurer actor and gives that actor draw queue 1001. The queue is applied through
    /// RenderQueueSet, keeping its current base kind, when the mesh draw list exists; otherwise
    /// only the offset is set.
    /// </summary>
    public void AddHaraheriAdventurerView(string id, System.Action<bool> completeCallback)
	{
		_isHaraheriAdventurerDetail = true;
		_roomHaraheriAdventurerDetailView.SetActive (true);
		HaraheriAdventurerDetailView haraheriAdventurerDetailView = _roomHaraheriAdventurerDetailView.GetComponent<HaraheriAdventurerDetailView> ();
		haraheriAdventurerDetailView.Init (id);
		HideAlrelin ();
		MultiEventManager.GetInstance ().DestroyAllExecutedEvent (true);
		_ssView = ActorManager.GetInstance ().GetActor ("adventurer").GetSSView();
		_ssPartsRoot = ActorManager.GetInstance ().GetActor ("adventurer").GetSsPartsRoot();
		if (ActorManager.GetInstance ().GetActor ("adventurer").GetSSView ().ArrayListMeshDraw != null) {
			ActorManager.GetInstance ().GetActor ("adventurer").GetSSView ().RenderQueueSet (ActorManager.GetInstance ().GetActor ("adventurer").GetSSView ().KindRenderQueueBase, int.Parse ("1001"));
		} else {
			ActorManager.GetInstance ().GetActor ("adventurer").GetSSView ().OffsetDrawQueue = int.Parse ("1001");
		}
		// TweenAlpha
		float duration = 0;
		// The view was activated above first, because GetComponentsInChildren skips inactive
		// children by default.
		TweenAlpha[] tweenAlphas = _roomHaraheriAdventurerDetailView.GetComponentsInChildren<TweenAlpha> ();
		if (tweenAlphas != null) {
			foreach (TweenAlpha tweenAlpha in tweenAlphas) {
				if (tweenAlpha.tweenGroup == 0) {
					// フラグがオフになっているので一旦オンにする
					tweenAlpha.enabled = true;
					// Resetting before PlayForward makes every opening replay the tween from its
					// start value.
					tweenAlpha.ResetToBeginning ();
					tweenAlpha.PlayForward ();

					if (duration < (tweenAlpha.duration + tweenAlpha.delay)) {
						duration = tweenAlpha.duration + tweenAlpha.delay;
					}
				}
			}
		}
		// TweenPosition
		TweenPosition[] tweenPositions = _roomHaraheriAdventurerDetailView.GetComponentsInChildren<TweenPosition> ();
		if (tweenPositions != null) {
			foreach (TweenPosition tweenPosition in tweenPositions) {
				if (tweenPosition.tweenGroup == 0) {
					// フラグがオフになっているので一旦オンにする
					tweenPosition.enabled = true;
					tweenPosition.ResetToBeginning ();
					tweenPosition.PlayForward ();

					if (duration < (tweenPosition.duration + tweenPosition.delay)) {
						duration = tweenPosition.duration + tweenPosition.delay;
					}
				}
			}
		}
		// TweenScale
		TweenScale[] tweenScales = _roomHaraheriAdventurerDetailView.GetComponentsInChildren<TweenScale> ();
		if (tweenScales != null) {
			foreach (TweenScale tweenScale in tweenScales) {
				if (tweenScale.tweenGroup == 0) {
					// フラグがオフになっているので一旦オンにする
					tweenScale.enabled = true;
					tweenScale.ResetToBeginning ();
					tweenScale.PlayForward ();

					if (duration < (tweenScale.duration + tweenScale.delay)) {
						duration = tweenScale.duration + tweenScale.delay;
					}
				}
			}
		}

		QUABERENActionDelay.Action (duration).Play (() => {
            if (completeCallback != null) {
                completeCallback(true);
            }
		});
	}
	/// <summary>
	/// Reads the object's own active flag, which AddHaraheriAdventurerView sets and
	/// DestroyHaraheriAdventurerView clears.
	/// </summary>
	public bool IsExistHaraheriAdventurerView()
	{
		return _roomHaraheriAdventurerDetailView.activeSelf;
	}
	public HaraheriAdventurerDetailView GetHaraheriAdventurerDetailView()
	{
		return _roomHaraheriAdventurerDetailView.GetComponent<HaraheriAdventurerDetailView> ();
	}
	/// <summary>
	/// This and the following Haraheri methods forward to the HaraheriAdventurerDetailView
	/// component, so _roomHaraheriAdventurerDetailView must be assigned.
	/// </summary>
	public void RewardHaraheriAdventurerView()
	{
		HaraheriAdventurerDetailView haraheriAdventurerDetailView = _roomHaraheriAdventurerDetailView.GetComponent<HaraheriAdventurerDetailView> ();
		haraheriAdventurerDetailView.OnReward ();
	}
	/// <summary>
	/// Refreshes the rice ball and GP displays before showing; a null statusView is ignored, as in
	/// HideStatusView and UpdateStatusView.
	/// </summary>
	public void ShowStatusView()
	{
		if (statusView != null) {
			statusView.updateRiceBallView ();
			statusView.updateGpView ();
			statusView.Show ();
		}
	}

	public void HideStatusView()
	{
		if (statusView != null) {
			statusView.Hide ();
		}
	}

	public void UpdateStatusView()
	{
		if (statusView != null) {
			statusView.updateRiceBallView ();
			statusView.updateGpView ();
		}
	}

	/// <summary>
	/// Subtracts num rice balls by passing -num, tagged with the L log type and the Hrh source as
	/// strings. The deduction happens even when statusView is null; only the animation depends on
	/// it.
	/// </summary>
	public void UseOnigiriThenUpdateStatusView(int num)
	{
		PlayerParamsManager.GetInstance ().updateRiceBall (-num, false, SaveData.UserItem.eLogType.L.ToString (), SaveData.UserItem.eLogFrom.Hrh.ToString ());
		if (statusView != null) {
			statusView.DoOnigiriAnimForHaraheriAdventurer ();
		}
	}
	public bool IsHaraheriAdventurerDetail()
	{
		return _isHaraheriAdventurerDetail;
	}
	public void SetHaraheriAdventurerTurboIconOn (bool flag)
	{
		HaraheriAdventurerDetailView haraheriAdventurerDetailView = _roomHaraheriAdventurerDetailView.GetComponent<HaraheriAdventurerDetailView> ();
		haraheriAdventurerDetailView.SetTurboIconOn (flag);
	}
	public bool IsHaraheriAdventurerTouched()
	{
		HaraheriAdventurerDetailView haraheriAdventurerDetailView = _roomHaraheriAdventurerDetailView.GetComponent<HaraheriAdventurerDetailView> ();
		return haraheriAdventurerDetailView.IsTouched ();
	}
	public int[] GetHaraheriAdventurerRewardTreasureBoxRarity()
	{
		HaraheriAdventurerDetailView haraheriAdventurerDetailView = _roomHaraheriAdventurerDetailView.GetComponent<HaraheriAdventurerDetailView> ();
		return haraheriAdventurerDetailView.GetRewardTreasureBoxRarity ();
	}
	public void PopHaraheriAdventurerTreasureBoxEffect (int rarity, float speed)
	{
		HaraheriAdventurerDetailView haraheriAdventurerDetailView = _roomHaraheriAdventurerDetailView.GetComponent<HaraheriAdventurerDetailView> ();
		haraheriAdventurerDetailView.PopTreasureBoxEffect (rarity, speed);
	}
	/// <summary>
	/// Clears the flag read by IsHaraheriAdventurerDetail, then deactivates and disposes the view;
	/// the object is kept for the next AddHaraheriAdventurerView.
	/// </summary>
	public void DestroyHaraheriAdventurerView()
	{
		_isHaraheriAdventurerDetail = false;
		_roomHaraheriAdventurerDetailView.SetActive (false);
		HaraheriAdventurerDetailView haraheriAdventurerDetailView = _roomHaraheriAdventurerDetailView.GetComponent<HaraheriAdventurerDetailView> ();
		haraheriAdventurerDetailView.Dispose ();
	}
	/// <summary>
	/// Hides the status view, then builds the sheet on first use under roomContentsMenuPannelPref
	/// at scale (3, 3, 1), inactive until reactivated just below. Each call replaces
	/// onCallbackForFinish before Init and Enter run.
	/// </summary>
	public void AddStampSheetView(Action callback, bool isStamp)
	{

		HideStatusView ();

		if (_stampSheetView == null) {
			GameObject obj = FileUtility.LoadResource(RoomViewController.stampSheetViewPrefName) as GameObject;
			_stampSheetView = NGUITools.AddChild(roomContentsMenuPannelPref, obj);
            _stampSheetView.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
            _stampSheetView.SetActive (false);
		}
		_stampSheetView.SetActive (true);

		StampSheetView stampSheetView = _stampSheetView.GetComponent<StampSheetView> ();

		stampSheetView.onCallbackForFinish = callback;

		stampSheetView.Init (isStamp);
		stampSheetView.Enter ();
	}
	public bool IsExistStampSheetView()
	{
		return (_stampSheetView != null) && _stampSheetView.activeSelf;
	}
	/// <summary>
	/// Returns true when no active sheet exists, so a caller waiting for completion is not held up
	/// by an absent sheet.
	/// </summary>
	public bool IsStampSheetFinished()
	{
		if (IsExistStampSheetView ())
		{
			StampSheetView script = _stampSheetView.GetComponent<StampSheetView> ();
			return script.IsFinished ();
		}

		return true;
	}
	/// <summary>
	/// Deactivates, disposes and destroys the sheet, so the next AddStampSheetView reloads the
	/// prefab; ShowStatusView runs even when no sheet existed.
	/// </summary>
	public void DestroyStampSheetView()
	{

		if (_stampSheetView != null) {
			_stampSheetView.SetActive (false);

			var script = _stampSheetView.GetComponent<StampSheetView> ();
			script.Dispose ();

			GameObject.Destroy (_stampSheetView);
			_stampSheetView = null;
		} 
		ShowStatusView ();
	}
	/// <summary>
	/// Activates the message panel and, on first use, adds the prefab there as an inactive child;
	/// later calls reuse the cached view and only pass the new present and callback to Show.
	/// </summary>
	public void AddTweetBonusPresentView(TweetBonusPresent present, Action callback)
	{
		if (!IsExistsTweetBonusPresentView ()) {
			roomMessagePannelPref.SetActive (true);
			GameObject prefab = FileUtility.LoadResource(RoomViewController.tweetBonusPresentViewPrefName) as GameObject;
			GameObject child = NGUITools.AddChild (roomMessagePannelPref, prefab);
			child.SetActive (false);
			_tweetBonusPresentView = child.GetComponent<TweetBonusPresentView> ();
		}
		_tweetBonusPresentView.Show (present, callback);
	}
	public bool IsExistsTweetBonusPresentView()
	{
		return _tweetBonusPresentView != null;
	}
	/// <summary>
	/// Close runs before the object is destroyed and the field is nulled.
	/// </summary>
	public void DestroyTweetBonusPresentView()
	{
		if (IsExistsTweetBonusPresentView ()) {
			_tweetBonusPresentView.Close ();
			GameObject.Destroy (_tweetBonusPresentView.gameObject);
			_tweetBonusPresentView = null;
		}
	}
	/// <summary>
	/// Built once under _overlayPannelPrefRef at scale (3, 3, 1); later calls reuse it and only
	/// call Show with the new itemId.
	/// </summary>
	public void AddItemCollectionView(string itemId)
	{
		if (_itemCollectionView == null) {
			GameObject prefab = FileUtility.LoadResource(RoomViewController.itemCollectionViewPrefName) as GameObject;
			GameObject child = NGUITools.AddChild (_overlayPannelPrefRef, prefab);
		    child.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
            _itemCollectionView = child.GetComponent<ItemCollectionView> ();
		}
		_itemCollectionView.Show (itemId);
	}
	public void DestroyItemCollectionView()
	{
		if (_itemCollectionView != null) {
			_itemCollectionView.Close ();
			GameObject.Destroy (_itemCollectionView.gameObject);
			_itemCollectionView = null;
		}
	}
	/// <summary>
	/// parentObj is used only when the view is first created; later calls return the cached view
	/// whatever parent they pass.
	/// </summary>
	public DungeonDetailTimeLimitView AddDungeonDetailTimeLimitView(GameObject parentObj)
	{
		if (_dungeonDetailTimeLimitView == null) {
			GameObject obj = FileUtility.LoadResource(roomDungeonDetailTimeLimitViewPrefName) as GameObject;
			GameObject child = NGUITools.AddChild (parentObj, obj);
			_dungeonDetailTimeLimitView = child.GetComponent<DungeonDetailTimeLimitView> ();
		}
		return _dungeonDetailTimeLimitView;
	}
	public void DestroyDungeonDetailTimeLimitView()
	{
		if (_dungeonDetailTimeLimitView != null) {
			_dungeonDetailTimeLimitView.Close ();
			GameObject.Destroy (_dungeonDetailTimeLimitView.gameObject);
			_dungeonDetailTimeLimitView = null;
		}
	}
	/// <summary>
	/// Resets the detail window panel to unit scale and scales the child to (3, 3, 1) instead;
	/// Initialize runs only on creation, so a cached view is returned as is.
	/// </summary>
	public MatchEquipmentRewardView AddMatchEquipmentRewardView()
	{
		if (_matchEquipmentRewardView == null) {
			GameObject obj = FileUtility.LoadResource(matchEquipmentRewardPrefName) as GameObject;
			roomDetailWindowMenuPannelPref.transform.localScale = Vector3.one;
			GameObject child = NGUITools.AddChild (roomDetailWindowMenuPannelPref, obj);
            child.transform.localScale = new Vector3(3.0f, 3.0f, 1.0f);
            _matchEquipmentRewardView = child.GetComponent<MatchEquipmentRewardView> ();
			_matchEquipmentRewardView.Initialize ();
		}
		return _matchEquipmentRewardView;
	}
	public void DestroyMatchEquipmentRewardView()
	{
		if (_matchEquipmentRewardView != null) {
			_matchEquipmentRewardView.Close ();
			GameObject.Destroy (_matchEquipmentRewardView.gameObject);
			_matchEquipmentRewardView = null;
		}
	}

	/// <summary>
	/// Asks MelteRen to run "ResetDuckSignal"; only a string result equal to "true", ignoring case,
	/// resets the duck effect on statusView.
	/// </summary>
	public void ResetDuckSignal ()
	{
		var ret = MelteRen.GetInstance ().CallFunction ("ResetDuckSignal");
		string retStr = ret as string;
		if (retStr != null && retStr.Equals ("true", StringComparison.OrdinalIgnoreCase)) {
			statusView.ResetDuckEffect ();
		}
	}

	/// <summary>
	/// Loads the dungeon select menu prefab under its panel and keeps it in _roomSokoMenu, which
	/// DestroySokoMenu destroys.
	/// </summary>
	public void AddSokoMenu()
	{
		GameObject obj = FileUtility.LoadResource(roomDungeonSelectMenuPrefName) as GameObject;
		_roomSokoMenu = NGUITools.AddChild(roomDungeonSelectMenuPannelPref, obj);
	}
    /// <summary>
    /// Plays the negative button sound unless isSndOn is passed as false.
    /// </summary>
    public void DestroySokoMenu(bool isSndOn = true)
	{
		GameObject.Destroy (_roomSokoMenu);
		_roomSokoMenu = null;
		if (isSndOn) {
			DRAudioManager.GetInstance().PlaySE("system_button_negative", null);
		}
	}

	/// <summary>
	/// Also turns the evolution material guide on for every button in _inventoryItemViewButtonList.
	/// </summary>
	public void SetInventoryItemViewButtonTarget ( InventoryItemViewBtns.eTargetView targetView)
	{
		foreach (InventoryItemViewBtns inventoryItemViewButton in _inventoryItemViewButtonList) {
			inventoryItemViewButton.targetView = targetView;
			inventoryItemViewButton.isEnabledEvolutionMaterialGuide = true;
		}
	}


	/// <summary>
	/// Only the inventory sub-views for items, weapons and protection are enabled; the enhance and
	/// sell ones are disabled, and every scroll manager targets Inventory.
	/// </summary>
	public void AddInventory()
	{
		_isInventry = true;
		InventoryView inventoryView = GetInventoryView ();
		inventoryView.enabled = true;
		_inventoryItemView.enabled = true;
		_enhanceItemView.enabled = false;
		_sellItemView.enabled = false;
		_inventoryWeaponView.enabled = true;
		_enhanceWeaponView.enabled = false;
		_sellWeaponView.enabled = false;
		_inventoryProtectionView.enabled = true;
		_enhanceProtectionView.enabled = false;
		_sellProtectionView.enabled = false;

		foreach (ScrollManager script in _roomInventoryScrollManagerArray) {
			script.scrollTarget = ScrollManager.eScrollTarget.Inventory;
		}
		SetInventoryItemViewButtonTarget (InventoryItemViewBtns.eTargetView.Inventory);

		inventoryView.InitializeInventry (IsActiveDungeonDetailView (), false);
		MultiEventManager.GetInstance ().DestroyAllExecutedEvent (true);
		ActorManager.isSSActive = true;

		// Outside the dungeon detail, the inventory stays under the contents panel while the
		// status view and message panel are hidden. Inside it, the inventory is reparented to the
		// detail window panel one frame later, with depth 71 and its collision blocker at 70, and
		// the contents panel is pushed back 100 on z. DestroyInventory reverses this with StartAt
		// 3040 and depths 59 and 58.
		if (!IsActiveDungeonDetailView ()) {
			this.statusView.Hide ();
			_roomInventory.transform.parent = roomContentsMenuPannelPref.transform;
			roomMessagePannelPref.SetActive (false);
			roomContentsMenuPannelPref.transform.localPosition = defaultRoomContentsMenuPannelPosition;
		} else {
			_roomInventory.transform.parent = roomContentsMenuPannelPref.transform;
			QUABERENActionDelay.Action (Time.deltaTime).Play (() => {
				_roomInventory.transform.parent = roomDetailWindowMenuPannelPref.transform;
				_roomInventory.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
			});
			roomDetailWindowMenuPannelPref.GetComponent<UIPanel> ().renderQueue = UIPanel.RenderQueue.Automatic;
			inventoryView.SetPanelDepth (71);
			inventoryView.blockCollision.GetComponent<UIPanel>().depth = 70;
			Vector3 temp = defaultRoomContentsMenuPannelPosition;
			temp.z = temp.z + 100.0f;
			roomContentsMenuPannelPref.transform.localPosition = temp;
		}
		// Setting Transform.parent keeps the world position, so the local position is reset after
		// reparenting; the delayed action does the same after its own reparent.
		_roomInventory.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
		_playerObject.transform.localScale = new Vector3 (1, 1, 1);
		_playerObject.SetActive (true);

		// Walks only two levels below _roomInventory: grandchildren named InventoryContents are
		// shown, and EnhanceContents and SellContents are hidden.
		foreach (Transform obj1 in _roomInventory.transform) {
			GameObject go1 = obj1.gameObject;
			foreach (Transform obj2 in go1.transform) {
				GameObject go2 = obj2.gameObject;
				if (go2.name == "InventoryContents") {
					go2.SetActive (true);
				}
				if (go2.name == "EnhanceContents") {
					go2.SetActive (false);
				}
				if (go2.name == "SellContents") {
					go2.SetActive (false);
				}
			}
		}

		// Outside the dungeon detail, the dialog window is hidden and forced non-playable history
		// is recorded; DestroyInventory restores playability on the same condition.
		if (!IsActiveDungeonDetailView()) {
			DialogController.GetInstance().dialogUI.SetWindowActive(false);
			DebugUtility.updateForcePlayableHistory(false, true);
		}
        // Alrelin room sound effects are stopped unless the current sub state is named
        // "GameState".
        if(App.GetInstance().GetCurrentSubState().name != ("GameState"))
        {
            DRAudioManager.GetInstance().StopAllAlrelinRoomSE();
        }
	}
	/// <summary>
	/// Also serves as the open flag for IsItemViewOpen: it is set by AddItemView and cleared by
	/// DestroyItemView, so passing a null callback leaves IsItemViewOpen false.
	/// </summary>
	private Action itemViewCloseDelegate = null;
	/// <summary>
	/// Uses a pako unless isTutorial is true, then moves the inventory under the game view's
	/// inventory panel at the origin with its first panel at zero. InitializeInventry(false, true)
	/// runs, and the close button is wired to callback.
	/// </summary>
	public void AddItemView(Action callback, bool isTutorial = false)
	{
		if (!isTutorial) {
			PakoManager.GetInstance ().UsePako ();
		}
		itemViewCloseDelegate = callback;
		InventoryView inventoryView = GetInventoryView ();
        inventoryView.panels[0].transform.localPosition = Vector3.zero;
        _roomInventory.transform.parent = GameViewController.GetInstance().GetUIInventryPanel().gameObject.transform;
		_roomInventory.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
		inventoryView.enabled = true;
		inventoryView.InitializeInventry (false, true);
		inventoryView.onPressCloseButtonCallback = itemViewCloseDelegate;
		foreach (Transform obj1 in _roomInventory.transform) {
			GameObject go1 = obj1.gameObject;
			foreach (Transform obj2 in go1.transform) {
				GameObject go2 = obj2.gameObject;
				if (go2.name == "InventoryContents") {
					go2.SetActive (true);
				}
				if (go2.name == "EnhanceContents") {
					go2.SetActive (false);
				}
				if (go2.name == "SellContents") {
					go2.SetActive (false);
				}
			}
		}
	}
	public bool IsItemViewOpen()
	{
		if (itemViewCloseDelegate != null) {
			return true;
		}
		return false;
	}
	public void DestroyItemView()
	{
		InventoryView inventoryView = GetInventoryView ();
		inventoryView.enabled = false;
		inventoryView.DisposeInventry ();
		// Parks the inventory at y -10000 instead of deactivating it; AddInventory and AddItemView
		// move it back to the origin.
		_roomInventory.transform.localPosition = new Vector3 (0.0f, -10000.0f, 0.0f);
		_roomInventory.transform.parent = roomContentsMenuPannelPref.transform;
		// The close callback is cleared on the inventory view and in itemViewCloseDelegate.
		inventoryView.onPressCloseButtonCallback = null;
		itemViewCloseDelegate = null;
	}
	public GameObject GetRoomInventryObj()
	{
		if (_roomInventory == null)
		{
			return null;
		}
		return _roomInventory;
	}
	public PlayerView GetPlayerView()
	{
		if (_playerView == null)
		{
			return null;
		}
		return _playerView;
	}
	public GameObject GetPlayerObj()
	{
		return _playerObject;
	}
	/// <summary>
	/// Returns null when _roomInventory is missing; the Add and Destroy inventory methods use the
	/// result directly, so they need the inventory object to exist.
	/// </summary>
	public InventoryView GetInventoryView()
	{
		if (_roomInventory == null)
		{
			return null;
		}
		return _roomInventory.GetComponent<InventoryView> ();
	}
	public InventoryItemView GetInventoryItemView()
	{
		return null;
	}
	public EnhanceItemView GetEnhanceItemView()
	{
		return null;
	}
	public SellItemView GetSellItemView()
	{
		return null;
	}

	public bool IsInventry()
	{
		return _isInventry;
	}
	/// <summary>
	/// Clears the inventory flag, disables the view and SpriteStudio activity, and parks the
	/// inventory before branching. With the dungeon detail open it returns the inventory to the
	/// contents panel, restores the detail panel's StartAt 3040 queue and depths 59 and 58,
	/// refreshes the detail's user items and resets the contents panel position. Otherwise it shows
	/// the status view.
	/// </summary>
	public void DestroyInventory()
	{
		_isInventry = false;
		InventoryView inventoryView = GetInventoryView ();
		inventoryView.enabled = false;
		ActorManager.isSSActive = false;
		_roomInventory.transform.localPosition = new Vector3 (0.0f, -10000.0f, 0.0f);

		if (IsActiveDungeonDetailView ()) {
			_roomInventory.transform.parent = roomContentsMenuPannelPref.transform;
			roomDetailWindowMenuPannelPref.GetComponent<UIPanel> ().renderQueue = UIPanel.RenderQueue.StartAt;
			roomDetailWindowMenuPannelPref.GetComponent<UIPanel> ().startingRenderQueue = 3040;
			inventoryView.SetPanelDepth (59);
			inventoryView.blockCollision.GetComponent<UIPanel>().depth = 58;
			DungeonDetailView dungeonDetailView = _roomDungeonDetailView.GetComponent<DungeonDetailView> ();
			dungeonDetailView.UpdateUserItems ();
			roomContentsMenuPannelPref.transform.localPosition = defaultRoomContentsMenuPannelPosition;
		} else {
			this.statusView.Show ();
		}
		inventoryView.DisposeInventry ();
		_playerObject.SetActive (false);
		
		// Outside the dungeon detail, the message panel hidden by AddInventory is shown again and
		// event 901 is dispatched. If the game is not playable it is made playable with
		// updatePlayableHistory; otherwise forced playable history is recorded.
		if (!IsActiveDungeonDetailView()) {
			
			roomMessagePannelPref.SetActive (true);
			Dispatch901Event ();
			if (!(EventSequenceFunctions.GetInstance ().isGamePlayable)) {
				EventSequenceFunctions.GetInstance ().isGamePlayable = true;
				DebugUtility.updatePlayableHistory (true);
				
			} else {
					DebugUtility.updateForcePlayableHistory(true, true);
			}
			
		}
	}

}
