/*
 * Checks whether the selected dungeon may start, spends its cost, prepares save data for the run
 * and then moves the parent state machine on. It runs as a coroutine started on state entry. First
 * it checks any day-of-week or hour window against the parent's connect time, and a closed window
 * shows a message and returns to the idle state. Next it spends AP; on failure it goes to the rice
 * ball state, and on success it spends event items or dungeon keys, sends analytics, records
 * incomplete-dungeon and reward-table data, saves, and enters the play state. Only one analytics
 * start event is sent per entry: the pyramid, chapter and Yamanote helpers are tried in order and
 * each returns true once it has handled the ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// A child state of the dungeon detail state machine; it reads connectTime and the selected key
/// fields from its parent, so the parent must be a RoomMainMenuDungeonDetailState.
/// </summary>
public class RoomMainMenuDungeonDetailCheckAPState : StateMachine
{
	//---------------------------------------------------------------------------------------------------------------
	////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//---------------------------------------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------------------------------------
	#region ■Constructor■

	public RoomMainMenuDungeonDetailCheckAPState() : base()
	{
		//----------
	}

	#endregion


	//---------------------------------------------------------------------------------------------------------------
	////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//---------------------------------------------------------------------------------------------------------------

	#region ■State■

	protected override void EvStateEnter()
	{
		// The work runs as a coroutine so it can wait before it reads the selection; EvStateExit
		// does not stop it here.
		StartCoroutine( ConsumeAPRequest() );
	}

	protected override void EvStateExit()
	{
	}

	#endregion


	////////////////////////////////////////////////////////////////////////////////////////////////////////////////

	private IEnumerator ConsumeAPRequest()
	{
		// Waits for one frame's worth of time before anything is read or changed.
		yield return new WaitForSeconds( Time.deltaTime );
		string dungeonID = RoomState.GetInstance().onSelectedDungeonInfo.id;

		//時間・曜日制限ダンジョンチェック
		DungeonsMasterData dungeonMaster = DungeonsMasterManager.GetInstance().GetMasterData( dungeonID );
		// An hour limit applies only when the start hour is 0–23 and the span is at least 1, so a
		// start hour of -1 or a span of 0 means no hour limit.
		bool isLimitHour = dungeonMaster.limitStartHour >= 0 && dungeonMaster.limitStartHour <= 23 && dungeonMaster.limitSpaceHour >= 1;
		// The range 0–6 matches the integer values of System.DayOfWeek, where Sunday is 0, so any
		// other value means no weekday limit.
		bool isLimitDayOfWeek = dungeonMaster.limitDayOfWeek >= 0 && dungeonMaster.limitDayOfWeek <= 6;
		if ( isLimitHour || isLimitDayOfWeek ) {
			bool outOfPeriod = false;
			RoomMainMenuDungeonDetailState rootState = GetParentStateMachine() as RoomMainMenuDungeonDetailState;
			// The window is judged against the parent's recorded connect time, converted from Unix
			// time, and not against a fresh clock read.
			System.DateTime connectDateTime = LocaleTimeInfo.ConvUnixTimeToTimeDate( rootState.connectTime );
			if ( isLimitDayOfWeek ) {
				// With a weekday limit of 3 the dungeon is open only when the connect date is a
				// Wednesday.
				outOfPeriod = (dungeonMaster.limitDayOfWeek != (int)connectDateTime.DayOfWeek);
				Debug.Log( "RoomMainMenuDungeonDetailCheckAPState ConsumeAPRequest isLimitDayOfWeek master.limitDayOfWeek:" + dungeonMaster.limitDayOfWeek + " connectDateTime.DayOfWeek:" + connectDateTime.DayOfWeek );
				if ( outOfPeriod ) {	// 防御
					Debug.Log( "RoomMainMenuDungeonDetailCheckAPState ConsumeAPRequest outOfPeriod master.limitDayOfWeek:" + dungeonMaster.limitDayOfWeek + " connectDateTime.DayOfWeek:" + (int)connectDateTime.DayOfWeek );
				}
			}
			// The hour check runs only when the weekday check has not already closed the dungeon.
			if ( ! outOfPeriod ) {
				if ( isLimitHour ) {
					int periodHourFrom = dungeonMaster.limitStartHour;
					// The window is half-open, [from, to), and is capped at 24 so it never wraps
					// past midnight: start 22 with span 4 gives to = min(26, 24) = 24, so only
					// hours 22 and 23 are open.
					int periodHourTo = Mathf.Min( periodHourFrom + dungeonMaster.limitSpaceHour, 24 );
					int connectHour = connectDateTime.Hour;
					// Start 10 with span 2 allows hours 10 and 11 only; hour 12 fails because 12 <
					// 12 is false.
					outOfPeriod = (connectHour < periodHourFrom) || (! (connectHour < periodHourTo));
					Debug.Log( "RoomMainMenuDungeonDetailCheckAPState ConsumeAPRequest isLimitHour startHour:" + periodHourFrom + " periodHour:" + periodHourTo + " connectHour:" + connectHour  );
					if ( outOfPeriod ) {	// 防御
						Debug.Log( "RoomMainMenuDungeonDetailCheckAPState ConsumeAPRequest outOfPeriod startHour:" + periodHourFrom + " periodHour:" + periodHourTo + " connectHour:" + connectHour );
					}
				}
			}
			// When the dungeon is closed, nothing has been spent yet; the message is built, and
			// the coroutine stops after showing it.
			if ( outOfPeriod ) {
				string[] pages = new string[ 1 ];
				pages[ 0 ] = LocalizedStringManager.GetInstance().getLocalizedString( "Msg_alrelinDungeonDetail_011" );
				//鍵ダンジョン以外の場合は表示文章を編集する
				if ( ! dungeonID.Contains( "Dungeon_Lock_" ) ) {
					// Lock dungeons (IDs containing "Dungeon_Lock_") get only the base message;
					// other dungeons also list the hours and weekday that apply.
					pages[ 0 ] += "\n"+ LocalizedStringManager.GetInstance().getLocalizedString( "Msg_alrelinDungeonDetail_016" );
					// 時間
					if ( isLimitHour ) {
						int startHour = dungeonMaster.limitStartHour;
						int periodHour = Mathf.Min( startHour + dungeonMaster.limitSpaceHour, 24 );
						// The hour text uses the same capped end hour as the check above, so the
						// displayed range matches the test.
						pages[ 0 ] += "\n"+ string.Format( LocalizedStringManager.GetInstance().getLocalizedString( "Msg_alrelinDungeonDetail_017" ), startHour.ToString(), periodHour.ToString() );
					}
					// 曜日
					if ( isLimitDayOfWeek ) {
						// The weekday text key is the prefix plus the limit value, for example
						// "Msg_alrelinDungeonDetail_018_3".
						pages[ 0 ] += "\n"+ LocalizedStringManager.GetInstance().getLocalizedString( "Msg_alrelinDungeonDetail_018_" + dungeonMaster.limitDayOfWeek );
					}
				}
				DialogController.GetInstance().ShowCommonWindow(
					RoomViewController.GetInstance().roomMessagePannelPref,
					pages,
					"center",
					0,
					isAuto: false, delay: 0f,
					completeCallback: () => {
						DRAudioManager.GetInstance().PlaySE( "system_button_negative" );
						// Closing the message returns to the idle state, so the player can choose
						// again.
						ChangeState( "RoomMainMenuDungeonDetailIdleState" );
					}
				);
				// Ends the coroutine without consuming AP or changing save data.
				yield break;
			}
		}

		// AP is consumed only after the period check has passed; the boolean result decides
		// between the play path and the rice ball path.
		bool isConsumedAp = PlayerParamsManager.GetInstance().updateApByDungeon( dungeonID );
		// The AP display is refreshed whether or not the consumption succeeded.
		RoomViewController.GetInstance().statusView.updateApView();
		if ( isConsumedAp ) {
			if ( dungeonMaster.isEvent ) {
				RoomMainMenuDungeonDetailState rootState = GetParentStateMachine() as RoomMainMenuDungeonDetailState;
				// Event dungeons spend according to the key type chosen on the parent: Key costs 1
				// event key, Kakera costs 5, and SuperPharaoh spends nothing.
				if ( rootState.selectedDungeounKeyType == RoomMainMenuDungeonDetailState.eSpecialDungeounKeyType.Key ) {
					PlayerParamsManager.GetInstance().updateEventKey( -1, SaveData.UserItem.eLogType.L.ToString(), SaveData.UserItem.eLogFrom.DnD.ToString() );
				Debug.Log( "@@@ [METAPS]: TrackSpend( dungeonkey, dungeondetail, " + 1 + " )" );
				MetapsAnalyticsScript.TrackSpend( "dungeonkey", "dungeondetail", 1 );
				} else if ( rootState.selectedDungeounKeyType == RoomMainMenuDungeonDetailState.eSpecialDungeounKeyType.Kakera ) {
					PlayerParamsManager.GetInstance().updateKakera( -5, SaveData.UserItem.eLogType.L.ToString(), SaveData.UserItem.eLogFrom.DnD.ToString() );
				Debug.Log( "@@@ [METAPS]: TrackSpend( kakera, dungeondetail, " + 5 + " )" );
				MetapsAnalyticsScript.TrackSpend( "kakera", "dungeondetail", 5 );
				} else if ( rootState.selectedDungeounKeyType == RoomMainMenuDungeonDetailState.eSpecialDungeounKeyType.SuperPharaoh ) {
					// すーぱーはらおーは消費系を使わないので
					Debug.Log( "RoomMainMenuDungeonDetailCheckAPState ConsumeAPRequest (parent.selectedDungeounKeyType == RoomMainMenuDungeonDetailState.eSpecialDungeounKeyType.SuperPharaoh):true" );
				}
			}
			else if( dungeonMaster.IsNecessaryDungeonsKey() ) {
				RoomMainMenuDungeonDetailState state = GetParentStateMachine() as RoomMainMenuDungeonDetailState;
				// Non-event dungeons that need a key spend the name and count that the dungeon key
				// dialog stored on the parent. For example, a selection with count 2 calls
				// updateDungeonKey with -2.
				PlayerParamsManager.GetInstance().updateDungeonKey( state.selectedDungeonKeyName, -state.selectedDungeonKeyConsumeCount, SaveData.UserItem.eLogType.L.ToString(), SaveData.UserItem.eLogFrom.DnD.ToString() );
			}


			// ここでダンジョンごとのレベルをMetapsに送信しておく
			App.GetInstance().SetUserLevelForMetaps();
			// The player level is sent as a string such as "lv.12".
			int devLevel = SaveDataManager.GetInstance().PlayerParams.level;
			string strLevel = "lv." + devLevel.ToString();
			Debug.Log( "@@@ [METAPS]: TrackEvent( dev_level, " + strLevel + " )" );
			MetapsAnalyticsScript.TrackEvent( "dev_level", strLevel );

			// ステージごとのゲーム開始数の集計を送信しておく
			string dungeonName = DungeonsMasterManager.GetInstance().GetMasterData( dungeonID ).GetLocalizedName();

			// そんけんの塔だった場合
			if ( CheckPiramidForMetaps( dungeonID, dungeonName ) == true ) {
				// そんけんの塔だった場合はここで終了
			} else {
				// 章ダンだった場合
				if ( CheckChapterDungeonForMetaps( dungeonID, dungeonName ) == true ) {
				// 章ダンだった場合はここで終了
				} else {
					// ヤマ手線だった場合
					if ( CheckYamanoteDungeonForMetaps( dungeonID, dungeonName ) == true ) {
						// ヤマ手線だった場合はここで終了
					} else {
						// そんけんの塔、章ダン、ヤマ手線ではなかった場合
						Debug.Log( "@@@ [METAPS]: TrackEvent( dungeon_start, " + dungeonName + " )" );
						// Reached only when none of the three helpers handled the ID. This covers
						// an unlisted chapter ID such as "Dungeon_102" and an unknown Yamanote
						// suffix.
						MetapsAnalyticsScript.TrackEvent( "dungeon_start", dungeonName );
					}
				}
			}

			// 期間限定イベントダンジョンなら一般演出チェックを先に行なう
			string outEvtID;
			// Each out parameter is always assigned by the called method, as C# requires, even
			// when it returns false, so these values are safe to read later.
			string outEvtTargetInfo;
			// For a limited-time event dungeon, its event check runs before the run data below is
			// prepared.
			if ( DRMasterManager.GetInstance().LimitedDungeonEvent( dungeonID, out outEvtID, out outEvtTargetInfo ) ) {
				DRMasterManager.GetInstance().CheckThenCallInitialEventForLimitedDungeonEvent( outEvtTargetInfo, outEvtID );
			}

			// リプレイスダンジョンなら一般演出チェックを先に行なう
			string outActDungeonID;
			// outActDungeonID is passed to UpdateIncompleteDungeonID and is used to choose the
			// master for the reward tables; outReplaceDungeonInfo feeds the reward background
			// lookup.
			string outReplaceDungeonInfo;
			if ( DRMasterManager.GetInstance().ReplaceDungeonId( dungeonID, out outActDungeonID, out outReplaceDungeonInfo ) ) {
				DRMasterManager.GetInstance().CheckThenCallInitialEventForReplaceDungeon( outReplaceDungeonInfo );
			}

			// 未攻略ダンジョンIDを反映
			PlayerParamsManager.GetInstance().UpdateIncompleteDungeonID( dungeonID, outActDungeonID );

			// 鍵ダンジョンのIDからアソシエーションされたデータを更新する
			if ( dungeonID.Contains( "Dungeon_Lock_" ) == true ) {
				// ロスト状態を更新
				EventSequenceFunctions.GetInstance().isLostLockDungeon = true;

				// 未終了鍵ダンジョンに鍵IDを登録
				SaveDataManager.GetInstance().PlayerParams.incompleteLockDungeonKey = RoomState.GetInstance().onSelectedDungeonInfo.lockDungeonKey;
				// 未終了鍵ダンジョンに鍵レベルを登録
				PlayerParamsManager.GetInstance().UpdateIncompleteDungeonLevel( RoomState.GetInstance().onSelectedDungeonInfo.lockDungeonLevel );
				// 未終了鍵ダンジョンに工芸キーを登録
				PlayerParamsManager.GetInstance().UpdateIncompleteDungeonFolkCraftKey( RoomState.GetInstance().onSelectedDungeonInfo.craftKey );
			}

			// 演出シーケンス系変数を初期化する
			MelteRen.GetInstance().luaContext[ "EventDungeonBossParams.eventID" ] = string.Empty;           // 前回のボス演出IDを消す
			// Both Lua values are reset on every start, so an earlier run's boss event ID or skip
			// flag does not carry over.
			MelteRen.GetInstance().luaContext[ "EventSequenceParams.isSkipBigRewardExp" ] = 0;              // スキップ状態の解除

			// ペットの経験値を取得する前に、経験値を更新
			PlayerParamsManager.GetInstance().updatePrevExpAndLevel();

			// 初回報酬BGを一時パラメータ化
			string reservedBgName = string.Empty;

			// The reward background stays empty unless the replace info and its detail-view info
			// are both valid.
			ReplaceDungeonInfo rdInfo = new ReplaceDungeonInfo( outReplaceDungeonInfo );
			if( rdInfo.isValid ) {
				ReplaceDungeonInfoForDetailView detailInfo = rdInfo.GetInfoForDetailView();
				if ( detailInfo != null && detailInfo.isValid ) {
					reservedBgName = detailInfo.bgName;
				}
			}
			// The value is written on every start, so an empty name clears a background left over
			// from an earlier run.
			SaveDataManager.GetInstance().PlayerParams.reservedBgNameForReward = reservedBgName;

			// Uses the replacement dungeon's master when ReplaceDungeonId gave a non-empty ID that
			// differs from the selected one; otherwise it keeps the selected master.
			string targetDungeonID = ( ( ! string.IsNullOrEmpty( outActDungeonID ) ) && ( dungeonMaster.id != outActDungeonID ) ) ? outActDungeonID : dungeonMaster.id;
			DungeonsMasterData targetMaster = DungeonsMasterManager.GetInstance().GetMasterData( targetDungeonID );
			// 大当たりテーブルが存在する場合
			//BR情報テーブルに登録されていない時はBRテーブルを作成
			if ( ( targetMaster.rewardItemInfoList != null ) && ( targetMaster.rewardItemInfoList.Count > 0 ) ) {
				foreach ( var itemInfo in targetMaster.rewardItemInfoList ) {
					// The key is the dungeon ID plus the floor range, with a special floor ID
					// appended when present. For example, "Dungeon_101", 1 and 5 give
					// "Dungeon_101-1-5", or "Dungeon_101-1-5-X" with special floor "X".
					string key = string.Format( "{0}-{1}-{2}", targetMaster.id, itemInfo.floorRangeFrom.ToString(), itemInfo.floorRangeTo.ToString() );
					if ( ! string.IsNullOrEmpty( itemInfo.specialFloorID ) ) {
						key = key + "-" + itemInfo.specialFloorID;
					}
					Debug.Log( "RoomMainMenuDungeonDetailCheckAPState ConsumeAPRequest rewardTreasureBoxTableInfoDictionary key:" + key + " containsKey:" + SaveDataManager.GetInstance().PlayerParams.rewardTreasureBoxTableInfoDictionary.ContainsKey( key ) );
					// Each reward range gets at most one table entry; a missing key creates a new
					// entry from the master data.
					if ( ! SaveDataManager.GetInstance().PlayerParams.rewardTreasureBoxTableInfoDictionary.ContainsKey( key ) ) {
						// BR情報テーブルに指定のダンジョンIDと階数が登録されていない
						var info = new SaveData.RewardTreasureBoxTableInfo( targetMaster );
						SaveDataManager.GetInstance().PlayerParams.rewardTreasureBoxTableInfoDictionary.Add( key, info );
					} else {
						var info = SaveDataManager.GetInstance().PlayerParams.rewardTreasureBoxTableInfoDictionary[ key ];
						// The stored rarity dictionary uses string keys "0" to "3", matched in
						// order to the bronze, silver, gold and platina rates.
						int bigRewardBronzeRate = info.rarityDictionary[ "0" ];
						int bigRewardSilverRate = info.rarityDictionary[ "1" ];
						int bigRewardGoldRate = info.rarityDictionary[ "2" ];
						int bigRewardPlatinaRate = info.rarityDictionary[ "3" ];
						// If any of the four stored rates differs from the master, the whole entry
						// is rebuilt. An unchanged entry is kept as it is.
						if (
							( bigRewardBronzeRate != targetMaster.bigRewardBronzeRate ) ||
							( bigRewardSilverRate != targetMaster.bigRewardSilverRate ) ||
							( bigRewardGoldRate != targetMaster.bigRewardGoldRate ) ||
							( bigRewardPlatinaRate != targetMaster.bigRewardPlatinaRate )
						) {
							// 登録されている情報に変化があったら更新する
							info = new SaveData.RewardTreasureBoxTableInfo( targetMaster );
							SaveDataManager.GetInstance().PlayerParams.rewardTreasureBoxTableInfoDictionary[ key ] = info;
							// A changed rate is logged at error level even though the update is
							// expected to succeed.
							Debug.LogError( "RoomMainMenuDungeonDetailCheckAPState ConsumeAPRequest update reward rate. key:" + key );
						}
					}
				}
			}

			// A single save writes every change made above before play starts.
			PlayerParamsManager.GetInstance().Save();

			// Play begins only on this path, after the AP, items, analytics and save data have all
			// been handled.
			ChangeState("RoomMainMenuDungeonDetailPlayState");
		} else {
			// Failed AP consumption goes to the rice ball state. No items are spent and nothing is
			// saved there.
			ChangeState("RoomMainMenuDungeonDetailCheckRiceBallState");
		}
	}
	
	#region ■METAPS■

	/// <summary>
	/// 特設ダンジョン(ピラミッド)のメトリクスを送信、送信したらtrue、そうでなければfalse
	/// </summary>
	private bool CheckPiramidForMetaps( string dungeonID, string dungeonName )
	{
		// Matches only the exact ID "Dungeon_EventPiramid". The pyramid event is sent on every
		// entry, with no once-only record.
		if ( dungeonID == "Dungeon_EventPiramid" ) {
			Debug.Log( "@@@ [METAPS]: TrackEvent( piramid_enter, " + dungeonName + " )" );
			MetapsAnalyticsScript.TrackEvent( "piramid_enter", dungeonName, 1 );
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// 章ダンのメトリクスを送信し、送信したらtrue、送信しなかったらfalse
	/// 章ダンは章ごとに送信するためのメトリクスが異なるので、チャプタごとに条件分けしている。
	/// </summary>
	private bool CheckChapterDungeonForMetaps( string dungeonID, string dungeonName ){
		// 第1章の場合
		if ( dungeonID.StartsWith( "Dungeon_1" ) ) {
			// Only the listed IDs count for each chapter; for example "Dungeon_102" matches the
			// "Dungeon_1" prefix but is not listed, so it falls through to the false at the end.
			bool check = false;
			if ( dungeonID == "Dungeon_101" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_103" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_104" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_105" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_106" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_107" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_108" ) {
				check = true;
			}

			if ( check == true ) {
				// まだスタート報告を送っていなかったら送信
				if ( SaveDataManager.GetInstance().PlayerParams.checkDoneReportDungeonIds( dungeonID ) == false ) {
					// Substring(8) removes the 8-character "Dungeon_" prefix, so "Dungeon_104"
					// adds "(104)" to the localized name.
					dungeonName = dungeonName + "(" + dungeonID.Substring( 8 ) + ")";
					Debug.Log( "@@@ [METAPS]: TrackEvent( dungeon_chap_1, " + dungeonName + " )" );
					MetapsAnalyticsScript.TrackEvent( "dungeon_chap_1", dungeonName );
					// Recording the ID means later entries to this dungeon skip the event.
					SaveDataManager.GetInstance().PlayerParams.updateDoneReportDungeonIds( dungeonID );
				}
				// Returns true even when the event was already sent, so the caller sends no
				// generic start event for listed chapter dungeons.
				return true;
			}

		} else if ( dungeonID.StartsWith( "Dungeon_2" ) ) {
			bool check = false;
			if ( dungeonID == "Dungeon_201" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_202" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_203" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_204" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_205" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_206" ) {
				check = true;
			}

			if ( check == true ) {
				// まだスタート報告を送っていなかったら送信
				if ( SaveDataManager.GetInstance().PlayerParams.checkDoneReportDungeonIds( dungeonID ) == false ) {
					dungeonName = dungeonName + "(" + dungeonID.Substring( 8 ) + ")";
					Debug.Log( "@@@ [METAPS]: TrackEvent( dungeon_chap_2, " + dungeonName + " )" );
					MetapsAnalyticsScript.TrackEvent( "dungeon_chap_2", dungeonName );
					SaveDataManager.GetInstance().PlayerParams.updateDoneReportDungeonIds( dungeonID );
				}
				return true;
			}

		} else if ( dungeonID.StartsWith( "Dungeon_3" ) ) {
			bool check = false;
			if ( dungeonID == "Dungeon_301" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_302" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_303" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_304" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_305" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_306" ) {
				check = true;
			}

			if ( check == true ) {
				// まだスタート報告を送っていなかったら送信
				if ( SaveDataManager.GetInstance().PlayerParams.checkDoneReportDungeonIds( dungeonID ) == false ) {
					dungeonName = dungeonName + "(" + dungeonID.Substring( 8 ) + ")";
					Debug.Log( "@@@ [METAPS]: TrackEvent( dungeon_chap_3, " + dungeonName + " )" );
					MetapsAnalyticsScript.TrackEvent( "dungeon_chap_3", dungeonName );
					SaveDataManager.GetInstance().PlayerParams.updateDoneReportDungeonIds( dungeonID );
				}
				return true;
			}

		} else if ( dungeonID.StartsWith( "Dungeon_4" ) ) {
			bool check = false;
			if ( dungeonID == "Dungeon_401" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_402" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_403" ) {
				check = true;
			}

			if ( check == true ) {
				// まだスタート報告を送っていなかったら送信
				if ( SaveDataManager.GetInstance().PlayerParams.checkDoneReportDungeonIds( dungeonID ) == false ) {
					dungeonName = dungeonName + "(" + dungeonID.Substring( 8 ) + ")";
					Debug.Log( "@@@ [METAPS]: TrackEvent( dungeon_chap_4, " + dungeonName + " )" );
					MetapsAnalyticsScript.TrackEvent( "dungeon_chap_4", dungeonName );
					SaveDataManager.GetInstance().PlayerParams.updateDoneReportDungeonIds( dungeonID );
				}
				return true;
			}

		} else if ( dungeonID.StartsWith( "Dungeon_5" ) ) {
			bool check = false;
			if ( dungeonID == "Dungeon_501" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_502" ) {
				check = true;
			} else if ( dungeonID == "Dungeon_503" ) {
				check = true;
			}

			if ( check == true ) {
				// まだスタート報告を送っていなかったら送信
				if ( SaveDataManager.GetInstance().PlayerParams.checkDoneReportDungeonIds( dungeonID ) == false ) {
					dungeonName = dungeonName + "(" + dungeonID.Substring( 8 ) + ")";
					Debug.Log( "@@@ [METAPS]: TrackEvent( dungeon_chap_5, " + dungeonName + " )" );
					MetapsAnalyticsScript.TrackEvent( "dungeon_chap_5", dungeonName );
					SaveDataManager.GetInstance().PlayerParams.updateDoneReportDungeonIds( dungeonID );
				}
				return true;
			}
		}

		// Any ID not in a chapter list, such as "Dungeon_601", returns false.
		return false;
	} // CheckChapterDungeonForMetaps()

	/// <summary>
	/// ヤマ手線のメトリクスを送信し、 送信したらtrue、送信しなかったらfalse
	/// 鍵を開けた場合でなく、初めてダンジョンに潜った場合に送信
	/// </summary>
	private bool CheckYamanoteDungeonForMetaps( string dungeonID, string dungeonName )
	{
		if ( ! dungeonID.StartsWith( "Dungeon_Yamanote_" ) ) {
			return false;
		}

		// Substring(17) removes the 17-character "Dungeon_Yamanote_" prefix, so
		// "Dungeon_Yamanote_Ueno" becomes "Ueno".
		dungeonID = dungeonID.Substring( 17 );
		int regionNum = 0;

		// Three separate chains set the region to 1, 2 or 3; their names do not overlap, so at
		// most one of them matches.
		if ( dungeonID == "Shibuya" ) {
			regionNum = 1;
		} else if ( dungeonID == "Harajuku" ) {
			regionNum = 1;
		} else if ( dungeonID == "Yoyogi" ) {
			regionNum = 1;
		} else if ( dungeonID == "Shinjuku" ) {
			regionNum = 1;
		} else if ( dungeonID == "Shinookubo" ) {
			regionNum = 1;
		} else if ( dungeonID == "Takadanobaba" ) {
			regionNum = 1;
		} else if ( dungeonID == "Mejiro" ) {
			regionNum = 1;
		} else if ( dungeonID == "Ikebukuro" ) {
			regionNum = 1;
		} else if ( dungeonID == "Ootuka" ) {
			regionNum = 1;
		} else if ( dungeonID == "Sugamo" ) {
			regionNum = 1;
		}

		if ( dungeonID == "Komagome" ) {
			regionNum = 2;
		} else if ( dungeonID == "Tabata" ) {
			regionNum = 2;
		} else if ( dungeonID == "Nishinippori" ) {
			regionNum = 2;
		} else if ( dungeonID == "Nippori" ) {
			regionNum = 2;
		} else if ( dungeonID == "Uguisudani" ) {
			regionNum = 2;
		} else if ( dungeonID == "Ueno" ) {
			regionNum = 2;
		} else if ( dungeonID == "Okatimati" ) {
			regionNum = 2;
		} else if ( dungeonID == "Akihabara" ) {
			regionNum = 2;
		} else if ( dungeonID == "Kanda" ) {
			regionNum = 2;
		} else if ( dungeonID == "Tokyo" ) {
			regionNum = 2;
		}

		if ( dungeonID == "DarkA" ) {
			regionNum = 3;
		} else if ( dungeonID == "DarkB" ) {
			regionNum = 3;
		} else if ( dungeonID == "DarkC" ) {
			regionNum = 3;
		} else if ( dungeonID == "DarkD" ) {
			regionNum = 3;
		}

		// ダンジョンの地域番号が存在していれば送信する
		if ( regionNum > 0 ) {
			// まだスタート報告を送っていなかったら送信
			if ( SaveDataManager.GetInstance().PlayerParams.checkDoneReportDungeonIds( dungeonID ) == false ) {
				// The event name carries the region number, for example "dungeon_yamanote_2" for
				// "Ueno".
				Debug.Log( "@@@ [METAPS]: TrackEvent( dungeon_yamanote_" + regionNum + ", " + dungeonName + " )" );
				MetapsAnalyticsScript.TrackEvent( "dungeon_yamanote_" + regionNum, dungeonName );
				// The once-only record is stored under the stripped name, such as "Ueno", and not
				// under the full dungeon ID.
				SaveDataManager.GetInstance().PlayerParams.updateDoneReportDungeonIds( dungeonID );
			}
			return true;
		} else {
			// An unknown suffix is logged and returns false, so the caller sends the generic
			// dungeon_start event.
			Debug.LogError( "@@@ UNKNOWN YAMANOTE DUNGEON:" + dungeonID );
			return false;
		}
	} // CheckYamanoteDungeonForMetaps()

	#endregion //METAPS
}
