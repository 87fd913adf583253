/*
 * Handles the player's star-based special power and the execution of attacks and skills for the
 * game state. Tapping the star opens a confirm dialog, which raises _isUseSpecialPowerRequest and
 * starts the request animations. UseSpecialPower later spends a star and its bonus points, then
 * either starts the power at level 1 or extends its time, and clears the flag when its animation
 * ends. ExeAttack resolves the caller, any confused or reversed direction, the targets and each
 * hit result, then hands everything to the PlayAttackAnimation coroutine.
 * ExeOnCompleteActionRequest then runs a fixed chain of waits and dialogs before the caller's
 * callback, writing each step it reaches into battleLog.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class GameState : StateMachine {
	void UseSpecialPower( Action callback, bool isUseContinue=false ) {
		// 一時星を生成
		if ( GameViewController.GetInstance().GetPlayerView().GetTempStarView() == null ) {
			// The temporary star on the player is created on demand, so the use animation below
			// always has a view to play on.
			PlayerTempStarView tempStarView = GameViewController.GetInstance().GetGameUIView().AddPlayerTempStar();
			GameViewController.GetInstance().GetPlayerView().SetTempStarView(tempStarView);
		}
		// 使った星のアニメーション
		GameViewController.GetInstance().GetPlayerView().GetTempStarView().PlayUseStarAnimation(() => {
			// Set only when the last star's view is removed here, so the completion callbacks
			// below skip stopping an animation on a view that is gone.
			bool isRemoveStar = false;
			// スターメーターの星を減らす、残りLvから星の残数を割り出す
			if ( isUseContinue == false ) {
				int starCount = GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarCount();
				// With more than one star the count drops by one. The last star instead has its
				// request animation stopped, its view removed and the window resized.
				if ( starCount > 1 ) {
					GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().UseSpecialPowerStar();
				} else {
					isRemoveStar = true;
					GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView().StopUseStarRequestAnimation();
					GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().RemoveSpecialPowerStarView();
					GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().ResetWindowSize(true);
				}

				// 星を消費するため、ボーナスポイントを消費
				int point = BonusPointMasterManager.GetInstance().CalculateStarCount( player.status.bonusPoint );		// 星の数
				// One star's worth of points is removed by converting points to stars and back. If
				// CalculateStarCount gives 3, the cost is CalculateBonusPoint(3) minus
				// CalculateBonusPoint(2), and the result is clamped at 0. When only one star is
				// left, bonusPoint drops straight to 0.
				int afterPoint = point - 1;		// 変化後残数
				if ( afterPoint > 0 ) {
					int getPoints = BonusPointMasterManager.GetInstance().CalculateBonusPoint( point ) - BonusPointMasterManager.GetInstance().CalculateBonusPoint( afterPoint );
					player.status.bonusPoint = Mathf.Max( player.status.bonusPoint - getPoints, 0 );
				} else {
					player.status.bonusPoint = 0;
				}
			}

			// Lvアップアニメーション
			if ( player.status.specialPowerLevel == 0 || isUseContinue == true ) {
				// Extra delay handed to the level-up animation; it stays 0 for a continue, which
				// shows no power-up text.
				float addedTime = 0f;
				if ( isUseContinue == false ) {
					// Only reached at level 0, so the power always starts at level 1, with its
					// duration taken from that level's master data.
					player.status.specialPowerLevel += 1;
					SpecialPowerMasterData masterData = SpecialPowerMasterManager.GetInstance().GetMasterData( player.status.specialPowerLevel );
					player.status.specialPowerTime = masterData.time;
					player.status.specialPowerCriticalRequest = true;

					Vector3 viewPosition = GameViewController.GetInstance().GetPlayerView().GetPosition();
					int accuracy = player.status.accuracy;
					int luck = player.status.luck;
					GameViewController.GetInstance().GetGameUIView().ShowStarPowerUpText( viewPosition, accuracy, luck );

					addedTime = 1.25f;
				}

				// Both completion paths clear the request flag and only then invoke the callback,
				// so the callback sees no pending request.
				GameViewController.GetInstance().GetPlayerView().PlayAddSpecialPowerAnimation( player.status.specialPowerLevel, () =>
					{
						_isUseSpecialPowerRequest = false;
						if ( isRemoveStar == false ) {
							GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView().StopUseStarRequestAnimation();
						}
						if ( callback != null ) {
							callback();
						}
					},
						addedTime
				);
			} else {
				// While the power is already active, a star adds the current level's extension
				// time instead of raising the level.
				player.status.specialPowerTime += SpecialPowerMasterManager.GetInstance().GetExtensionTime( player.status.specialPowerLevel );
				GameViewController.GetInstance().GetPlayerView().PlayExtensionSpecialPowerAnimation( () =>
					{
						_isUseSpecialPowerRequest = false;
						if ( isRemoveStar == false ) {
							GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView().StopUseStarRequestAnimation();
						}
						if ( callback != null ) {
							callback();
						}
					}
				);
			}
		});
	}

	public void OnClickSpecialPowerStar() {
		// A dead player, or one under a StopAction phase, gets the explanatory disable message
		// instead of the confirm dialog.
		if ( player.status.IsDead() == false &&
			player.status.HasPhaseType(PhaseChangeMasterData.eType.StopAction,true) == false ) {
			ShowUseSpecialPowerDialog(()=>{
				// The star count is checked again after confirmation, so a confirm with no stars
				// left does nothing.
				int count = BonusPointMasterManager.GetInstance().CalculateStarCount( player.status.bonusPoint );
				if ( count > 0 ) {
					if ( GameViewController.GetInstance().GetPlayerView().GetTempStarView() == null ) {
						PlayerTempStarView tempStarView = GameViewController.GetInstance().GetGameUIView().AddPlayerTempStar();
						GameViewController.GetInstance().GetPlayerView().SetTempStarView(tempStarView);
					}

					// Only marks the request and starts the waiting animations on both star views;
					// the star is actually spent later in UseSpecialPower.
					_isUseSpecialPowerRequest = true;
					GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView().PlayUseStarRequestAnimation();
					GameViewController.GetInstance().GetPlayerView().GetTempStarView().PlayUseStarRequestAnimation();
				}
			});
		} else {
			ShowDisableSpecialPower();
		}
	}

	/// <summary>
	/// Shows a confirm window for the special power and highlights the player's own tile.
	/// Confirming runs callback only while the active state's object name contains "ChargePlayer".
	/// Otherwise it shows the disabled text for 2 seconds and just cleans up. Every exit path hides
	/// the overlay and range display and resets _isShowItemDescription.
	/// </summary>
	void ShowUseSpecialPowerDialog( Action callback ) {
		GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().ShowOverlay();

		// Shared cleanup for both confirm outcomes; it does not run the caller's callback itself.
		Action onClickYesCallback = delegate {
				GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().HideOverlay();
				DialogController.GetInstance().HideCommonWindow();
				_isShowItemDescription = false;

				GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().HideOverlay();
				GameViewController.GetInstance().GetRangeDisplayView().SetActiveRangeDisplay( false );

				// SE
				DRAudioManager.GetInstance().PlaySE( "system_button_possitive" );
			};
		// 示す範囲表示
		Vector2[] rangeIndices = { player.status.GetCurrentIndex() };
		GameViewController.GetInstance().GetRangeDisplayView().UpdateRangeDisplay( rangeIndices );

		// Kept true while the window is open and reset to false by whichever button closes it.
		_isShowItemDescription = true;
		string name = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_SpecialPowerName_000");
		string description = LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_SpecialPowerEnableDescription_000");

		GameObject prefab = FileUtility.LoadResource("Prefabs/Game/ItemWindow_Content") as GameObject;
		GameObject viewObject = NGUITools.AddChild( GameViewController.GetInstance().GetUiDialogPanel(), prefab );
		ItemContentView content = viewObject.GetComponent<ItemContentView>();
		content.InitItemContent( null, null, "Star_00", null );

		string yesButtonText = LocalizedStringManager.GetInstance().getLocalizedString( "Game_InventoryButtonText_000" );
		DialogController.GetInstance().ShowCommonItemSelectWindow( GameViewController.GetInstance().GetUiDialogPanel(), viewObject, 0, yesButtonText, name, description, "bottom", -100,
			() => {
				// The special power can only be used while the active state's object name contains
				// "ChargePlayer"; in any other state the window closes and the disabled text is
				// shown.
				string stateName = GetActiveState().gameObject.name;
				if (!string.IsNullOrEmpty(stateName) && stateName.Contains("ChargePlayer")) {
					onClickYesCallback();
					if ( callback != null ) {
						callback();
					}
				} else {
					DialogController.GetInstance().HideCommonWindow();

					string[] textArray = { LocalizedStringManager.GetInstance().getLocalizedString("Game_DungeonGuideText_SpecialPowerDisableDescription_000") };
					GameViewController.GetInstance().ShowDialogWindow( textArray, "bottom", 2.0f, () => {
						onClickYesCallback();
					});
				}
			},
			() => {
				GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().HideOverlay();
				DialogController.GetInstance().HideCommonWindow();
				_isShowItemDescription = false;

				GameViewController.GetInstance().GetRangeDisplayView().SetActiveRangeDisplay( false );

				// SE
				DRAudioManager.GetInstance().PlaySE( "system_button_negative" );
			},
			true
			);
	}

	/// <summary>
	/// Shows why the special power is unavailable. Nothing is shown, and an error is logged, if the
	/// status gives no text.
	/// </summary>
	void ShowDisableSpecialPower() {
		string disableText = player.status.GetStopActionSpecialPowerDisableText();
		if ( string.IsNullOrEmpty(disableText) ) {
			Debug.LogError( "GameState ShowDisableSpecialPower disableText is empty." );
			return;
		}
		// The choice is captured here, so the close callback removes the same kind of overlay that
		// was added. A drag in progress uses the game UI overlay; otherwise the inventory overlay
		// is used.
		bool isShowOverlay = currentDragIndexArray != null;
		if ( isShowOverlay ) {
			GameViewController.GetInstance().GetGameUIView().AddOverlay();
		} else {
			GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().ShowOverlay();
		}

		_isShowItemDescription = true;
		string[] textArray = { disableText };
		GameViewController.GetInstance().ShowDialogWindow( textArray, "bottom", 2.0f, () => {
			if ( isShowOverlay ) {
				GameViewController.GetInstance().GetGameUIView().RemoveOverlay();
			} else {
				GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().HideOverlay();
			}
			_isShowItemDescription = false;
		});
	}

	/// <summary>
	/// Called once per tick of the power's timer, with each call taking away one unit of time.
	/// </summary>
	public void UpdateSpecialPowerTime() {
		if ( player.status.specialPowerLevel > 0 ) {
			player.status.specialPowerTime -= 1f;
			// The power ends only after the time goes below zero, not at zero. With
			// specialPowerTime 2, the calls leave 1, then 0 (still active), then -1, which resets
			// level and time to 0 and removes the effect.
			if ( player.status.specialPowerTime < 0 ) {
				player.status.specialPowerLevel = 0;
				player.status.specialPowerTime = 0;
				GameViewController.GetInstance().GetPlayerView().RemoveSpecialPowerEffect();
			}
		}
	}

	/// <summary>
	/// Withdraws a pending star use: it clears the flag, stops both request animations and always
	/// removes the power effect.
	/// </summary>
	public void CancelUseSpecialPowerRequest() {
		_isUseSpecialPowerRequest = false;

		if ( GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView() != null ) {
			// The temporary star is created first when missing, so the stop call below has a view
			// to act on.
			if ( GameViewController.GetInstance().GetPlayerView().GetTempStarView() == null ) {
				PlayerTempStarView tempStarView = GameViewController.GetInstance().GetGameUIView().AddPlayerTempStar();
				GameViewController.GetInstance().GetPlayerView().SetTempStarView(tempStarView);
			}

			GameViewController.GetInstance().GetGameUIView().GetItemInventoryView().GetSpecialPowerStarView().StopUseStarRequestAnimation();
			GameViewController.GetInstance().GetPlayerView().GetTempStarView().StopUseStarRequestAnimation();
		}
		GameViewController.GetInstance().GetPlayerView().RemoveSpecialPowerEffect();
	}

	/// <summary>
	/// Ends any active power at once by zeroing level and time before cancelling the request
	/// visuals.
	/// </summary>
	public void ResetSpecialPower() {
		player.status.specialPowerLevel = 0;
		player.status.specialPowerTime = 0;
		CancelUseSpecialPowerRequest();
	}

	// 通常攻撃
	public void ExeNormalAttackRequest( Action callback, string caller, string target ) {
		// The completion sequence runs after the attack animation and before the caller's
		// callback.
		ExeAttack( () => {
			ExeOnCompleteActionRequest(() => {
				if ( callback != null ) {
					callback();
				}
			});
		}, caller, target );
	}

	// 魔法実行
	public void ExeSkillRequest( Action<bool> callback, string skillID, string caller, string target=null ) {
		// An empty skill ID reports true at once and skips the completion sequence entirely.
		if ( string.IsNullOrEmpty(skillID) ) {
			Debug.LogWarning( "GameState ExeSkillRequest skillID is empty." );
			if ( callback != null ) {
				callback(true);
			}
			return;
		}

		// The skill's result is held until the completion sequence finishes, then passed to the
		// callback.
		GameSkillFunctions.GetInstance().ExecuteSkill( skillID, (bool result) => {
			ExeOnCompleteActionRequest(() => {
				if ( callback != null ) {
					callback(result);
				}
			});
		}, caller, target );
	}

	/// <summary>
	/// Runs after an action. It first returns living monsters to their default animation, then
	/// walks a fixed chain of waits and dialogs before the callback. battleLog is updated before
	/// each step, so it names the step the chain last reached.
	/// </summary>
	void ExeOnCompleteActionRequest( Action callback ) {
		// 死んでいる場合はアニメーションしない
		UpdateCurrentMonsterStatusArray();
		if ( currentMonsterStatusArray != null ) {
			bool isDragStarting = currentDragIndexArray != null;
			// During a drag, the player's current drag column is passed on to
			// GetReplaceDieAnimation; outside a drag it is 0.
			int count = isDragStarting == false ? 0 : _currentPlayerDragColum;
			foreach ( GameEnemyStatus status in currentMonsterStatusArray ) {
				// Dead monsters, and monsters under Ice or Prison, keep their current animation.
				if ( status == null || status.IsDead() || status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Ice,true,null) || status.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Prison,true,null) ) {
					continue;
				}
				MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView(status.floorMonsterID);
				MonsterView.eAnim replaceAnim = status == null ? MonsterView.eAnim.Die : status.GetReplaceDieAnimation( MonsterView.eAnim.Die, count );
				// Only monsters not already showing their die-replacement animation are reset to
				// the default one.
				if ( monsterView != null && monsterView.GetCurrentAnim() != replaceAnim ) {
					monsterView.PlayDefaultAnimation();
				}
			}
		}

		// This branch differs from the other only at its ends. It first waits for the item
		// description to hide and hides the use-item dialog. Near the end it shows
		// phaseChangeDescription for 3 seconds and clears the request flag before the guide step.
		if ( _isShowPhaseChangeDescriptionRequest ) {
			battleLog = "ExeOnCompleteActionRequest WaitHideItemDescription _isShowPhaseChangeDescriptionRequest";
			WaitHideItemDescription(() => {
				battleLog = "ExeOnCompleteActionRequest WaitOnCompleteTargetsDamageAnimation _isShowPhaseChangeDescriptionRequest";
				HideUseItemDialog();
				WaitOnCompleteTargetsDamageAnimation(() => {
					battleLog = "ExeOnCompleteActionRequest OnCompleteDropObjectAnimation _isShowPhaseChangeDescriptionRequest";
					OnCompleteDropObjectAnimation(() => {
						battleLog = "ExeOnCompleteActionRequest ShowBossDropContentsDialogRequest _isShowPhaseChangeDescriptionRequest";
						ShowBossDropContentsDialogRequest(() => {
							battleLog = "ExeOnCompleteActionRequest ShowDropMonsterDialogRequest _isShowPhaseChangeDescriptionRequest";
							ShowDropMonsterDialogRequest(() => {
								battleLog = "ExeOnCompleteActionRequest ResuscitationTextRequest _isShowPhaseChangeDescriptionRequest";
								ResuscitationTextRequest(() => {
									battleLog = "ExeOnCompleteActionRequest RemoveMetamorphosisTextRequest _isShowPhaseChangeDescriptionRequest";
									RemoveMetamorphosisTextRequest(()=>{
										battleLog = "ExeOnCompleteActionRequest ShowDialogWindow _isShowPhaseChangeDescriptionRequest";
										string[] textArray = { phaseChangeDescription };
										GameViewController.GetInstance().ShowDialogWindow( textArray, "bottom", 3f, () => {
											battleLog = "ExeOnCompleteActionRequest ShowGuideRequestChargePlayer _isShowPhaseChangeDescriptionRequest";
											_isShowPhaseChangeDescriptionRequest = false;
											ShowGuideRequestChargePlayer( () => {
												battleLog = "ExeOnCompleteActionRequest (callback != null):" + (callback != null) + " _isShowPhaseChangeDescriptionRequest";
												if ( callback != null ) {
													callback();
												}
											});
										});
									});
								});
							});
						});
					});
				});
			}, false);
		} else {
			battleLog = "ExeOnCompleteActionRequest WaitOnCompleteTargetsDamageAnimation";
			WaitOnCompleteTargetsDamageAnimation(() => {
				battleLog = "ExeOnCompleteActionRequest OnCompleteDropObjectAnimation";
				OnCompleteDropObjectAnimation(() => {
					battleLog = "ExeOnCompleteActionRequest ShowBossDropContentsDialogRequest";
					ShowBossDropContentsDialogRequest(() => {
						battleLog = "ExeOnCompleteActionRequest ShowDropMonsterDialogRequest";
						ShowDropMonsterDialogRequest(() => {
							battleLog = "ExeOnCompleteActionRequest ResuscitationTextRequest";
							ResuscitationTextRequest(() => {
								battleLog = "ExeOnCompleteActionRequest RemoveMetamorphosisTextRequest";
								RemoveMetamorphosisTextRequest(()=>{
									battleLog = "ExeOnCompleteActionRequest ShowGuideRequestChargePlayer";
									ShowGuideRequestChargePlayer( () => {
										battleLog = "ExeOnCompleteActionRequest (callback != null):" + (callback != null);
										if ( callback != null ) {
											callback();
										}
									});
								});
							});
						});
					});
				});
			});
		}
	}

	/// <summary>
	/// Calls back once no target damage animation is still counted as running.
	/// </summary>
	void WaitOnCompleteTargetsDamageAnimation( Action callback ) {
		StartCoroutine(ExecuteWaitOnCompleteTargetsDamageAnimation(callback));
	}

	IEnumerator ExecuteWaitOnCompleteTargetsDamageAnimation( Action callback ) {
		// Checks the counter about once a frame. If it is already zero, Unity runs the coroutine
		// up to its first yield inside StartCoroutine, so the callback fires before
		// WaitOnCompleteTargetsDamageAnimation returns.
		while ( targetsDamageAnimationCount > 0 ) {
			yield return new WaitForSeconds(Time.deltaTime);
		}
		if ( callback != null ) {
			callback();
		}
	}

	/// <summary>
	/// Builds one attack. It resolves the caller, redirects a confused, drunk or reversed non-magic
	/// caller, gathers the targets, plays any flying effect, and computes a result per target,
	/// including the extra ring of a round attack. It then starts PlayAttackAnimation with
	/// everything collected. Whenever the caller cannot be resolved, the callback still runs, so
	/// the calling chain continues.
	/// </summary>
	public void ExeAttack( Action callback, string caller, string target, string range=null, string attackAnimName=null, string hitEffectName=null, int skillDamage=0, string flyEffectName=null, float flyEffectSpeed=0f, bool skipSE=false, string attachEffectName=null, bool isSkipCriticalAnim=false ) {
		GameBaseStatus callerStatus = null;
		BaseSSCharacterView callerView = null;

		// The shared damage info and the three influence lists are cleared at the start of every
		// attack.
		ResetDamageInfo();

		List<AttackResult> targetsResult = new List<AttackResult>();
		GameBaseStatus[] targetsStatus;

		ExeAttackInfo exeAttackInfo = new ExeAttackInfo();
		attackTileInfluenceInfoList.Clear();
		attackTrapInfluenceInfoList.Clear();
		attackSubTypeInfluenceInfoList.Clear();

		exeAttackInfo.skillDamage = skillDamage;
		exeAttackInfo.attackAnimName = attackAnimName;
		exeAttackInfo.hitEffectName = hitEffectName;
		exeAttackInfo.flyEffectName = flyEffectName;
		exeAttackInfo.flyEffectSpeed = flyEffectSpeed;
		exeAttackInfo.skipSE = skipSE;
		exeAttackInfo.attachEffectName = attachEffectName;
		exeAttackInfo.isSkipCriticalAnim = isSkipCriticalAnim;
		exeAttackInfo.range = range;
		exeAttackInfo.skillID = null;

		// Passed on to GetTargetsStatusAndUpdateInfluence. A monster caller whose skill does not
		// include monsters uses "Player_Obstacle" instead of "All".
		string exceptionalTrapSubType = "All";

		// The caller is either the literal "Player" or a floor monster ID, which must resolve to
		// both a status and a map view.
		if ( caller == "Player" ) {
			callerStatus = player.status;
			callerView = GameViewController.GetInstance().GetPlayerView();
		} else {
			callerStatus = GetFloorMonsterStatus(caller);
			if ( callerStatus == null ) {
				Debug.LogError( "ExeAttack callerStatus is null. caller:" + caller );
				if ( callback != null ) {
					callback();
				}
				return;
			}
			callerView = GameViewController.GetInstance().GetMapView().GetMonsterView( caller );
			if ( callerView == null ) {
				Debug.LogError( "ExeAttack callerView is null. caller:" + caller );
				if ( callback != null ) {
					callback();
				}
				return;
			}
		}

		// 魔法の場合のフラグをアップ
		bool magicAttack = false;
		bool roundAttack = false;
		bool includeMonster = false;
		bool isIncludeCaller = false;

		SkillMasterData skillData = callerStatus.GetDuringExecutionSkillData();
		if ( skillData != null ) {
			// A round attack applies only with no range or a "Single" range, and only when the
			// skill data marks it as round.
			roundAttack = ( range == null || range == "Single" ) && skillData.isRoundAttack;
			includeMonster = skillData.isIncludeMonster;
			isIncludeCaller = skillData.isIncludeCaller;
			exeAttackInfo.skillID = skillData.skillID;
			magicAttack = skillData.attribute == SkillMasterData.eAttribute.Magic;
		}
		if ( caller != "Player" && includeMonster == false ) {
			exceptionalTrapSubType = "Player_Obstacle";
		}
		bool isPhaseConfusionOrDrink = callerStatus.HasPhaseChange( PhaseChangeMasterData.ePhaseChange.Confusion, true, null ) || callerStatus.HasPhaseChange( PhaseChangeMasterData.ePhaseChange.Drunk, true, null );
		bool isPhaseReversal = callerStatus.HasPhaseChange( PhaseChangeMasterData.ePhaseChange.Reversal, true, null );
		// Magic attacks are never redirected. Confusion or Drunk takes precedence over Reversal
		// when both are present.
		if ( magicAttack == false && ( isPhaseConfusionOrDrink || isPhaseReversal ) ) {
			BaseSSCharacterView.eDirection attackDirection = BaseSSCharacterView.eDirection.None;
			if ( isPhaseConfusionOrDrink ) {
				// The int overload of Random.Range excludes its upper bound, so the direction is
				// one of the enum values 1 to 4.
				attackDirection = (BaseSSCharacterView.eDirection)Enum.ToObject( typeof(BaseSSCharacterView.eDirection), UnityEngine.Random.Range(1, 5) );
			} else if ( isPhaseReversal ) {
				attackDirection = GetAttackDirection( target, caller );
			}

			// The tile one step in the chosen direction is used as the new aim point. Up decreases
			// y, so y grows downward on the map.
			Vector2 confusionIndex = callerStatus.GetCurrentIndex();
			if ( attackDirection == BaseSSCharacterView.eDirection.Up ) {
				confusionIndex.y = confusionIndex.y - 1;
			} else if ( attackDirection == BaseSSCharacterView.eDirection.Down ) {
				confusionIndex.y = confusionIndex.y + 1;
			} else if ( attackDirection == BaseSSCharacterView.eDirection.Left ) {
				confusionIndex.x = confusionIndex.x - 1;
			} else if ( attackDirection == BaseSSCharacterView.eDirection.Right ) {
				confusionIndex.x = confusionIndex.x + 1;
			}
			if ( string.IsNullOrEmpty(range) == false ) {

				// Only the first direction word found, checked in the order Up, Down, Left, Right,
				// is replaced with the new direction's name.
				if ( range.Contains("Up") == true ) {
					range = range.Replace("Up", attackDirection.ToString());
				} else if ( range.Contains("Down") == true ) {
					range = range.Replace("Down", attackDirection.ToString());
				} else if ( range.Contains("Left") == true ) {
					range = range.Replace("Left", attackDirection.ToString());
				} else if ( range.Contains("Right") == true ) {
					range = range.Replace("Right", attackDirection.ToString());
				}
			}

			// currentMapData is indexed [y, x], so dimension 0 is the height and dimension 1 is
			// the width.
			int height = currentMapData.GetLength( 0 );
			int width = currentMapData.GetLength( 1 );
			// A swing onto a monster or the player retargets to them. A swing onto any other tile,
			// or off the map, clears the target and records the direction in confuseDirection.
			if ( confusionIndex.x >= 0 && confusionIndex.x < width && confusionIndex.y >= 0 && confusionIndex.y < height ) {
				TileInfo info = currentMapData[(int)confusionIndex.y,(int)confusionIndex.x];
				if ( info.type == TileInfo.eType.Monster ) {
					TileEnemyInfo row = info.objectInfo as TileEnemyInfo;
					target = row.status.floorMonsterID;
				} else if ( confusionIndex == player.status.GetCurrentIndex() ) {
					target = "Player";
				} else {
					target = null;
					exeAttackInfo.confuseDirection = attackDirection;
				}
			} else {
				target = null;
				exeAttackInfo.confuseDirection = attackDirection;
			}
		}

		// A single-target swing that was redirected onto an empty tile gets no target list at all.
		// Multi-tile ranges, a named target, or confuseDirection still at None all fetch targets.
		if ( ( string.IsNullOrEmpty(range) == false && range != "Single" ) || ( string.IsNullOrEmpty(target) == false || exeAttackInfo.confuseDirection == BaseSSCharacterView.eDirection.None ) ) {
			targetsStatus = GetTargetsStatusAndUpdateInfluence(range, target, false, exceptionalTrapSubType, caller, isIncludeCaller);
		} else {
			targetsStatus = null;
		}

		// 姿を消している場合は姿を表す
		if ( callerStatus.HasPhaseChange(PhaseChangeMasterData.ePhaseChange.Invisible,true,null) && callerStatus.isInvisible ) {
			callerStatus.isInvisible = false;
			callerView.SetActiveSSObject( true );
		}

		// 飛翔アニメーション
		if ( string.IsNullOrEmpty( flyEffectName ) == false && flyEffectSpeed > 0.0f && targetsStatus != null && targetsStatus.Length > 1 ) {
			Vector2 callerIndex = callerStatus.GetCurrentIndex();
			Vector2 targetIndex = targetsStatus[ targetsStatus.Length-1 ].GetCurrentIndex();
			callerIndex = GameViewController.GetInstance().GetMapView().GetTileRootPosition( (int)callerIndex.y, (int)callerIndex.x );
			targetIndex = GameViewController.GetInstance().GetMapView().GetTileRootPosition( (int)targetIndex.y, (int)targetIndex.x );

			BaseSSCharacterView.eDirection direction = GetAttackDirection(caller, target);
			bool isShowHitEffect = string.IsNullOrEmpty(hitEffectName) == false && hitEffectName.Contains("None") == false;
			PlayFlyAnimation( () => {
					if ( isShowHitEffect == true ) {
						PlayHitEffectAnimation( null, caller, target, hitEffectName, "Hit", targetIndex );
					}
				}, target, flyEffectName, flyEffectSpeed, callerIndex, targetIndex, direction, attachEffectName, isShowHitEffect == false );
			// These effects are cleared from exeAttackInfo after the flight starts here, so
			// PlayAttackAnimation receives none of them.
			exeAttackInfo.flyEffectName = null;
			exeAttackInfo.flyEffectSpeed = 0f;
			exeAttackInfo.hitEffectName = null;
			exeAttackInfo.attachEffectName = null;
		}

		// ダメージ計算・アニメーション
		if ( targetsStatus != null && targetsStatus.Length >= 1 ) {
			// ヒットか必中チェック
			bool forceHit = false;
			bool forceCritical = false;
			// ForceHit and ForceCritical each apply to every target of this attack and consume one
			// turn of their buff.
			if ( ExtensionBuff.IsEnableExtensionBuff(callerStatus, ExtensionBuff.eType.ForceHit) ) {
				ExtensionBuff.AddExtensionBuffTurn(callerStatus, ExtensionBuff.eType.ForceHit, -1);
				forceHit = true;
			}
			if ( ExtensionBuff.IsEnableExtensionBuff(callerStatus, ExtensionBuff.eType.ForceCritical) ) {
				ExtensionBuff.AddExtensionBuffTurn(callerStatus, ExtensionBuff.eType.ForceCritical, -1);
				forceCritical = true;
			}

			int index;
			for ( index=0; index<targetsStatus.Length; index++ ) {
				// Results arrive through the callback. Only results delivered before the ToArray
				// call at the end are passed to the animation.
				CalculateAttackResult(caller, targetsStatus[index].floorUniqueID, forceHit, forceCritical, (AttackResult result) => {
					targetsResult.Add( result );
				});
			}

			// 貫通攻撃の場合は貫通でダメージを与えるキャラクターを再取得
			if ( roundAttack && targetsResult.Count > 0 ) {
				// The ring only spreads when the first target was hit or critically hit. It takes
				// targets in "Box_1" around that target, limited by the subtype on the side
				// opposite the caller.
				if ( targetsResult[0].result == eAttackResult.Hit || targetsResult[0].result == eAttackResult.Critical ) {
					string targetSubType = null;
					if ( caller == "Player" ) {
						targetSubType = "Monster_Obstacle";
					} else {
						targetSubType = "Player_Obstacle";
					}

					GameBaseStatus[] targets = GetTargetsStatusAndUpdateInfluence( "Box_1", target, true, targetSubType, target );
					if ( targets != null && targets.Length > 0 ) {
						for ( index=0; index<targets.Length; index++ ) {
							CalculateAttackResult(caller, targets[index].floorUniqueID, forceHit, forceCritical, (AttackResult result) => {
								targetsResult.Add( result );
							}, true);
						}

						// The first original target is kept first, followed by the ring targets;
						// any later original targets are left out of targetsStatus.
						List<GameBaseStatus> tempList = new List<GameBaseStatus>();
						tempList.Add( targetsStatus[0] );
						foreach ( GameBaseStatus status in targets ) {
							tempList.Add( status );
						}
						targetsStatus = tempList.ToArray();
					}
				}
			}
		}

		// The callback runs after the attack animation coroutine, which receives the possibly
		// rewritten target and exeAttackInfo.
		StartCoroutine( PlayAttackAnimation( () => {
			if ( callback != null ) {
				callback();
			}
		}, caller, target, targetsStatus, targetsResult.ToArray(), exeAttackInfo ) );
	}
}
