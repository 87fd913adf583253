/*
 * Controls the room screen's buttons, its free-tweet flow, and the overlay views opened on top of
 * the room: ranking, guides, web pages, the Twitter post view and debug tools. Most overlays load
 * a prefab with FileUtility.LoadResource, attach it as an NGUI child of a panel, scale it and keep
 * it in a field. A null field means the overlay is closed, so each Add does nothing while its view
 * is open and each Destroy sets the field back to null. A free tweet runs OnFreeTweetOpen, then
 * CallFreeTweet, then a delayed PostTwitterView, and CallbackForPostTwitterClosed unlocks input
 * when that view closes. The guide methods remember which guide is showing in _guideState, so
 * RemoveGuide knows which save flag to mark as seen.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// ビューコントローラークラス.
/// </summary>
public partial class RoomViewController : MonoBehaviour
{
	/// <summary>
	/// 合言葉ボタンの表示/非表示
	/// </summary>
	public void SetActiveInputInviteSpellButton( bool isActive )
	{
		if( inputInviteSpell != null )
		{
			bool isEnabled = DRMasterManager.GetInstance().GetMasterData().isEnabledInviteSpell;

			bool isGameStarted = EventSequenceFunctions.GetInstance().ExecuteCheckGameStarted();

			string invitedUserID = SaveDataManager.GetInstance().PersistentData.invitedUserID;

			// The button shows only when all four conditions hold: the caller asks for it, the
			// master data enables invite spells, the game has not started, and no invited user ID
			// is saved. For example, with isActive true and a saved invitedUserID, the button is
			// hidden.
			inputInviteSpell.SetActive( isActive && isEnabled && !isGameStarted && string.IsNullOrEmpty(invitedUserID) );
		}
	}

	/// <summary>
	/// ハラヘリの表示.
	/// </summary>
	public void OnHaraheriOpen()
	{
		// With no callback registered, pressing the button does nothing.
		if( _onPressHaraheriButtonCallback != null )
		{
			_onPressHaraheriButtonCallback();
		}
	}

	/// <summary>
	/// ハラヘリ情報ボタンの表示/非表示
	/// </summary>
	public void SetActiveHaraheriButton( bool isActive )
	{
		if( haraheriBtn != null )
		{
			haraheriBtn.SetActive( isActive );
		}
	}

	/// <summary>
	/// ヤマダ情報を表示するボタンが押されたときの対応
	/// </summary>
	public void OnAlrelinInfoOpen()
	{
		if( _onPressAlrelinInfoButtonCallback != null )
		{
			_onPressAlrelinInfoButtonCallback();
		}
	}

	/// <summary>
	/// ツイちゃんボタンの表示/非表示
	/// </summary>
	public void SetActiveAlrelinInfoButton( bool isActive )
	{
		if( alrelinInfoBtn != null )
		{
			alrelinInfoBtn.SetActive( isActive );
		}
	}

	/// <summary>
	/// フリーつぶやきが開かれる
	/// </summary>
	public void OnFreeTweetOpen()
	{
		if( !DRMasterManager.GetInstance().IsFreeTweetEnable() )
		{
			return;
		}

		// _freeTweetCalled blocks a second tweet while one is in progress. It is set true below
		// and cleared only in the delayed action inside CallbackForPostTwitterClosed, so taps made
		// while the post view is open are ignored.
		if( _freeTweetCalled )
		{
			return;
		}

		DRAudioManager.GetInstance().PlaySE( "system_button_possitive", null );
		CallFreeTweet();

		_freeTweetCalled	= true;
	}

	/// <summary>
	/// フリーつぶやきボタンの表示/非表示
	/// </summary>
	public void SetActiveFreeTweetButton( bool isActive )
	{
		// When the free-tweet feature is disabled, the button's active state is left as it is,
		// neither shown nor hidden.
		if( !DRMasterManager.GetInstance().IsFreeTweetEnable() )
		{
			return;
		}

		if( freeTweetBtn != null )
		{
			freeTweetBtn.SetActive( isActive );
		}
	}
	
	/// <summary>
	/// フリーつぶやきのラベル文字列セット
	/// </summary>
	public void SetFreeTweetLabel( string label )
	{
		// The label is read when CallFreeTweet runs, where it becomes the share tag, so it must be
		// set before the tweet starts.
		_freeTweetLabel = label;
	}

	/// <summary>
	/// フリーつぶやきボタンの座標セット
	/// </summary>
	public void SetFreeTweetButtonPositionXY( float posX, float posY)
	{
		if( !DRMasterManager.GetInstance().IsFreeTweetEnable() )
		{
			return;
		}

		// The base position is stored even when freeTweetBtnBody is null.
		// UpdateTweetButtonPosition always starts from this base, so its offsets never add up
		// across calls.
		_fTweetButtonBaseX = posX;
		_fTweetButtonBaseY = posY;

		if( freeTweetBtnBody != null )
		{
			Vector3 pos			= freeTweetBtnBody.transform.localPosition;
			pos.x				= _fTweetButtonBaseX;
			pos.y				= _fTweetButtonBaseY;
			freeTweetBtnBody.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// Shows the present popup on the free-tweet button only when isActive is true, a category is
	/// given, that category is not Event, and its present can still be received. Any category
	/// passed with isActive true is saved for CallFreeTweet, even if the popup stays hidden.
	/// Passing (false, null) hides the popup and keeps the last saved category.
	/// </summary>
	public void SetActiveFreeTweetButtonPresentPopup( bool isActive, TweetBonusPresentCategory? categoryParam = null)
	{
		bool isActiveFreeTweetButtonPresentPopup = false;

		if (isActive && categoryParam.HasValue)
		{
			TweetBonusPresentCategory category = categoryParam.Value;

			// For example, category Event always leaves the popup hidden, even when its present
			// could be received.
			if (category != TweetBonusPresentCategory.Event && TweetBonusPresentUtility.CanReciveTweerBonusPresent( category ))
			{
				isActiveFreeTweetButtonPresentPopup = true;
			}
			_freeTweetPresentCategory = category;
		}

		freeTweetBtnPresnetPopUp.SetActive(isActiveFreeTweetButtonPresentPopup);
	}

	/// <summary>
	/// フリーつぶやきボタンの座標位置の自動補正するかのフラグを設定
	/// </summary>
	public void SetFreeTweetButtonPositionAdjust( bool flag )
	{
		// UpdateTweetButtonPosition reads this flag. When it is false, the button stays at the
		// position set by SetFreeTweetButtonPositionXY.
		_bTweetButtonBaseAdjust = flag;
	}

	/// <summary>
	/// フリーつぶやきボタンの座標位置（前提条件の位置から更に補正してから配置）
	/// </summary>
	private void UpdateTweetButtonPosition()
	{
		//フリーつぶやき機能未対応なら処理なし
		if( !DRMasterManager.GetInstance().IsFreeTweetEnable() )
		{
			return;
		}

		// The method returns early when the feature is disabled, when auto-adjust is off, or when
		// the button is missing or inactive; only after these checks is the position recomputed.
		if( !_bTweetButtonBaseAdjust )
		{
			//座標位置の自動調整が有効オフ
			return;
		}

		//非表示
		if( freeTweetBtn == null || !freeTweetBtn.activeSelf )
		{
			return;
		}
		
		// The position starts again from the stored base on every call. With base y 100 and the
		// tutorial window showing, y becomes 114; when the window closes, the next call puts it
		// back at 100.
		float px = _fTweetButtonBaseX;
		float py = _fTweetButtonBaseY;

		//メッセージウィンドウが表示中かどうかを判定、
		//チュートリアルメッセージウィンドウが表示中なら、ずらす処理を試みる
		if( DialogController.GetInstance() != null && DialogController.GetInstance().dialogUI != null && DialogController.GetInstance().dialogUI.IsShowWindow() )
		{
			MessageWindowView view = DialogController.GetInstance().dialogUI.GetMessageWindowView();
			if(view != null)
			{
				int winType = view.GetWindowType();
		
				// Only the tutorial message window type moves the button. Any other window type
				// leaves it at the base position.
				if( winType == (int)DialogController.WindowType.TUTORIAL )
				{
					//チュートリアルメッセージウィンドウの調整値
					py += 14;
				}
			}
		}

		Vector3 pos			= freeTweetBtnBody.transform.localPosition;
		pos.x				= px;
		pos.y				= py;
		freeTweetBtnBody.transform.localPosition = pos;
	}

	/// <summary>
	/// フリーつぶやき呼び出し.
	/// </summary>
	public void CallFreeTweet()
	{
		// Lua touch events are disabled for the length of the tweet. CallbackForPostTwitterClosed
		// re-enables them after the post view closes.
		LockForFreeTweet(true);
		
		//つぶやきに入れるハッシュタグを設定
		PlayerParamsManager.GetInstance().SetSnsShareTagForMetaps( _freeTweetLabel );
		//つぶやき画面が閉じられた後のメソッドをセット
		PlayerParamsManager.GetInstance().SetTwitterDoneActionForIOS( CallbackForPostTwitterClosed );

		//キャンペーン用リンク貼り付け
		string shareText;

		// The region decides which localized share-text key is used: the JP key for the JP region,
		// and one shared key for every other region.
		if(RegionInfo.IsRegionJP) {
			shareText = LocalizedStringManager.GetInstance().getLocalizedString("AlrelinInfo_ShareText_REGION_JP", true);
		} else {
			//海外用のテキストに
			shareText = LocalizedStringManager.GetInstance().getLocalizedString("AlrelinInfo_ShareText_REGION_OTHER", true);
		}
		

		//つぶやきのプレゼント受け取りができるか判定し、
		//できるならプレゼント受け取りのコールバック関数をセット
		if( _freeTweetPresentCategory != null )
		{
			// The present callback is built only when the saved category's present can still be
			// received at tweet time. If it is not built, closing the post view skips the present
			// step.
			if( TweetBonusPresentUtility.CanReciveTweerBonusPresent( _freeTweetPresentCategory.Value ) )
			{
				// The lambda reads the field _freeTweetCategory when it runs, not when it is
				// created. It receives the step that comes after posting, and after
				// TweetBonusPresent finishes it restores the popup and then calls that step.
				_freeTweetPresentCallback = (callback) => {
					TweetBonusPresentUtility.TweetBonusPresent( _freeTweetPresentCategory.Value,null,null,()=> 
					{
						SetActiveFreeTweetButtonPresentPopup(true, _freeTweetPresentCategory );
						callback();
					});
				};
			}
		}

		//ツイちゃんのプレゼントボタンを非表示化
		SetActiveFreeTweetButtonPresentPopup(false, null);

		//キャプチャーを撮る
		DoScreenCaptureForFreeTweet();

		// The post view is created 0.2 seconds after the capture component is added. It is given
		// screen.png at the shared capture path, which is the file that component saves.
		QUABERENActionDelay.Action( 0.2f ).Play( () => {
			//つぶやきView生成、セットアップ
			PostTwitterView view = GetInstance().AddPostToTwitterView();
			// The same close handler is also registered through SetTwitterDoneActionForIOS above.
			view.OnCloseAction = CallbackForPostTwitterClosed;
			view.Setup( shareText, null, FileUtility.GetScreenCaptureFilePathForShared("screen.png"), false);
		}); 
	}

	//　フリーつぶやき{
	/// <summary>
	/// PostToTwitterViewが閉じれられた後のメソッド.	
	/// </summary>
	/// <remarks>
	/// PostToTwitterViewが閉じられた瞬間だと
	/// 連続でフリーつぶやきをされると、挙動がおかしくなるので
	/// 一呼吸ディレイを入れる
	/// </remarks>
	public void CallbackForPostTwitterClosed( bool isPosted )
	{
		//キャプチャ用Spriteの破棄
		if( _freeTweetCaptureSprite != null )
		{
			// Destroying the capture component removes only that component, not this controller's
			// GameObject.
			GameObject.Destroy( _freeTweetCaptureSprite );
			_freeTweetCaptureSprite = null;
		}

		//プレゼントトカ出して、追加でつぶやいた対応のが終わったらの後処理。
		System.Action actionAfterPostResult = ()=>
			{
				// The unlock waits 0.1 seconds, the pause the remarks above call for when free
				// tweets are made back to back. Until it runs, _freeTweetCalled keeps
				// OnFreeTweetOpen blocked.
				QUABERENActionDelay.Action( 0.1f ).Play( () =>
				{
					LockForFreeTweet( false );
					_freeTweetCalled = false;
				});
			};

		// The present step runs only when a post was actually made and a present callback exists.
		// That callback later calls actionAfterPostResult. In every other case, including a
		// cancelled post, the popup is restored and the unlock is scheduled at once.
		if( isPosted && _freeTweetPresentCallback != null )
		{
			_freeTweetPresentCallback(actionAfterPostResult);
		}
		else
		{
			//プレゼントボタンを元に
			SetActiveFreeTweetButtonPresentPopup(true, _freeTweetPresentCategory);
			actionAfterPostResult();
		}

		// The callback is cleared once it has been handed on, so the next tweet must rebuild it
		// from the category's current present state.
		_freeTweetPresentCallback = null;
	}

	/// <summary>
	/// フリーつぶやきロックの設定/解除.
	/// </summary>
	private void LockForFreeTweet( bool isLock )
	{
		if( isLock )
		{
			// The previous setting is saved so that unlocking restores it instead of forcing it
			// on. Lock and unlock must come in pairs: a second lock before an unlock would save
			// the value false.
			_isEnableLuaTouchEvent0 = EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent;
			EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = false;
		}
		else
		{
			EventSequenceFunctions.GetInstance().isEnableLuaTouchEvent = _isEnableLuaTouchEvent0;
		}
	}

	/// <summary>
	/// フリーつぶやきのキャプチャーを取る
	/// </summary>
	private void DoScreenCaptureForFreeTweet()
	{
		//キャプチャー範囲をセットアップしてから、
		//screen.pngに保存
		_freeTweetCaptureSprite = gameObject.AddComponent<ScreenCpaturedSpriteForFreeTweet>();
	}
	//　}フリーつぶやき

	public void SetActiveVersionInfoObject( bool isActive )
	{
		// With no version-info object assigned, the call does nothing.
		if( _versionInfoObject != null )
		{
			_versionInfoObject.SetActive( isActive );
		}
	}

	/// <summary>
	/// ニュースボタンのNEWアイコン表示制御
	/// </summary>
	public void SetNewsButtonUnchecked( bool isUnchecked )
	{
		// The NEW icon is shown when isUnchecked is true, meaning there is news not yet checked.
		if( newsNewIcon != null )
		{
			newsNewIcon.SetActive( isUnchecked );
		}
	}

	/// <summary>
	/// Opens only when no ranking view is open. It hides the status view and the dialog message
	/// windows, places the ranking prefab under roomContentsMenuPannelPref, and hands the close
	/// callback to the RankingView found in its children.
	/// </summary>
	public void AddRankingView( System.Action onPressButtonCallback = null )
	{
		if( _rankingView == null )
		{
			//	ステータスデフォルト表示を隠す。
			statusView.Hide();	
			//	ランキング画面オブジェクトをロード。
			GameObject go = FileUtility.LoadResource(rankingPrefName) as GameObject;
			//	背景へランキング画面オブジェクトを配置。
			_rankingView = NGUITools.AddChild(GetInstance().roomContentsMenuPannelPref, go);

			//ダイアログメッセージ非表示
			DialogController.GetInstance().dialogUI.SetWindowActive(false);
			DialogController.GetInstance().dialogUI.messageWindowRef.SetActive(false);
			DebugUtility.updateForcePlayableHistory(false,true);

			RankingView rankingView = _rankingView.GetComponentInChildren<RankingView>();
			if( rankingView != null )
			{
				rankingView.onCloseButtonCallback = onPressButtonCallback;
			}
		}
	}

	/// <summary>
	/// Reverses AddRankingView: it shows the status view again, destroys the ranking object and
	/// turns the message window back on. It returns at once when no ranking view is open.
	/// </summary>
	public void RemoveRankingView( bool isRemove = false)
	{
		if( _rankingView == null )
		{
			return;
		}

		//	ステータスデフォルト表示を復帰。
		statusView.Show();		
		//	ランキング画面オブジェクトを削除。
		GameObject.Destroy( _rankingView );
		_rankingView = null;

		//ダイアログ表示
		DialogController.GetInstance().dialogUI.messageWindowRef.SetActive(true);
		// If the game is not playable, it becomes playable 0.1 seconds later rather than at once.
		// If it is already playable, only the history update runs.
		if(!EventSequenceFunctions.GetInstance().isGamePlayable)
		{
			QUABERENActionDelay.Action(0.1f).Play(() =>
			{
				EventSequenceFunctions.GetInstance().isGamePlayable = true;
				DebugUtility.updatePlayableHistory(true);
			});
		}
		else
		{
			DebugUtility.updateForcePlayableHistory(true,true);
		}
	}

	/// <summary>
	/// The detail panel's scale is reset to 1 before the view is added, and the view itself is
	/// scaled to 3. The shared _playerObject is then moved into the view's playerContainer at local
	/// origin with scale 1 and turned on.
	/// </summary>
	public void AddRankingDetailView( string name, string score, string iconBase64, string context )
	{
		if( _rankingDetailView == null )
		{
			//	ランキング詳細画面オブジェクトをロード。
			GameObject orgGo = FileUtility.LoadResource(rankingDetailPrefName) as GameObject;
			//ルームビュー上　から　ランキング詳細画面を配置
			roomDetailWindowMenuPannelPref.transform.localScale = new Vector3(1, 1, 1);
			_rankingDetailView = NGUITools.AddChild(roomDetailWindowMenuPannelPref, orgGo);
			_rankingDetailView.transform.localScale = new Vector3(3, 3, 1);

			RankingDetailView rankingView = _rankingDetailView.GetComponent<RankingDetailView>();
			rankingView.UpdateView(name,score,iconBase64,context);

			_playerObject.transform.parent = rankingView.playerContainer.transform;
			_playerObject.transform.localPosition = new Vector3(0,0,0);
			_playerObject.transform.localScale = new Vector3(1, 1, 1);
			_playerObject.SetActive(true);
		}
	}

	/// <summary>
	/// The player object is moved back under the inventory view's playerGameView before the detail
	/// view is destroyed. Because it is no longer inside that hierarchy, it is not destroyed with
	/// the view. It is then turned off.
	/// </summary>
	public void RemoveRankingDetailView()
	{
		// playerを戻す
		InventoryView inventoryView = GetInventoryView();
		_playerObject.transform.parent = inventoryView.playerGameView.transform;
		_playerObject.transform.localPosition = new Vector3(0, 0, 0);
		

		//	ランキング画面オブジェクトを削除。
		GameObject.Destroy(_rankingDetailView);
		_rankingDetailView = null;
		

		_playerObject.SetActive(false);
	}

	/// <summary>
	/// 操作ガイドの表示
	/// </summary>
    public void AddGuide(eGuide guide)
	{
		// While the current sub-state is named "GameState", no guide is shown.
		if(App.GetInstance().GetCurrentSubState().name == "GameState")
		{
			return;
		}

		GameObject pannel = roomAlertPannelPref;
		string pref = string.Empty;
		// _guideState is updated even when no prefab ends up being shown. RemoveGuide then acts on
		// this latest guide type.
		_guideState = guide;
		switch(guide)
		{
			case eGuide.SOKO_SWIPE:
				// Each guide shows only while its save flag is 0. The first four guide types index
				// their key directly. For evolution_base a missing key also counts as not yet
				// seen.
				if(SaveDataManager.GetInstance().PlayerParams.guide["soko_swipe"] == 0)
				{
					pref = "Prefabs/Room/MenuGuide00";
				}
				break;
			case eGuide.SOKO_DETAIL:
				if(SaveDataManager.GetInstance().PlayerParams.guide["soko_detail"] == 0)
				{
					pref = "Prefabs/Room/MenuGuide01";
				}
				break;
			case eGuide.ENHANCE_BASE:
				if(SaveDataManager.GetInstance().PlayerParams.guide["enhance_base"] == 0)
				{
					pref = "Prefabs/Room/MenuGuide02";
				}
				break;
			case eGuide.ENHANCE_MATERIAL:
				if(SaveDataManager.GetInstance().PlayerParams.guide["enhance_material"] == 0)
				{
					pref = "Prefabs/Room/MenuGuide03";
				}
				break;
			case eGuide.EVOLUTION_BASE:
				if(!SaveDataManager.GetInstance().PlayerParams.guide.ContainsKey("evolution_base") ||
                   SaveDataManager.GetInstance().PlayerParams.guide["evolution_base"] == 0)
				{
					pref = "Prefabs/Room/MenuGuide10_EvolutionBase";
				}
				break;
		}

		// An empty pref means the guide was already seen or the type is not handled, so nothing is
		// added.
		if(pref != string.Empty)
		{
			GameObject go = FileUtility.LoadResource(pref) as GameObject;
			_guideView = NGUITools.AddChild(pannel, go);
			_guideView.transform.localScale = new Vector3(0.333f, 0.333f, 0);
			// The alert panel's render queue is set to start at the MENU_GUIDE depth. RemoveGuide
			// sets it back to Automatic.
			pannel.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
			pannel.GetComponent<UIPanel>().startingRenderQueue = (int)POST_DEPTH.MENU_GUIDE;
		}
	}

	/// <summary>
	/// guideViewの追加ex守護者指味
	/// </summary>
	public RoomGuideView AddGuide( string pref )
	{
		GameObject pannel = roomAlertPannelPref;
		
		if(pref != string.Empty)
		{
			GameObject go = FileUtility.LoadResource(pref) as GameObject;
			_guideView = NGUITools.AddChild(pannel, go);
			_guideView.transform.localScale = new Vector3(0.333f, 0.333f, 1);
			pannel.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
			pannel.GetComponent<UIPanel>().startingRenderQueue = (int)POST_DEPTH.HELP_GUIDE;
			return _guideView.GetComponent<RoomGuideView>();
		}
		return null;
	}


	/// <summary>
	/// 対話型ガイド（タップ指示⇒タップするとガイド廃棄＆対象のオブジェクトを返す）の表示.
	/// </summary>
	public GameObject ShowInteractiveGuide( string prefabName, GameObject interactionTarget, Vector3 cursorOffset )
	{
		// The method returns the clone made inside the guide, or null when the guide was not added
		// or no target was given.
		GameObject target = null;

		//ガイド表示
		var guideView = AddGuide( prefabName );

		if( guideView != null && interactionTarget != null )
		{
			//ガイドのコンポーネントから、クローン生成した対象のオブジェクトを参照
			target = guideView.AddObject( interactionTarget );

			//カーソル位置の補正を入れる（対象が移動するっていう仕様だから位置の指定ができないなー）
			Transform cursorTransform = guideView.transform.Find( "ScaleOffset/CursorParent" );
			// The cursor is placed at the clone's world position but keeps its own z, and the
			// offset is then added in local space. For example, a clone at (1, 2, 5) with the
			// cursor at z 0 gives (1, 2, 0) before the offset is added.
			if( cursorTransform != null )
			{
				//カーソルがクローン生成したターゲットの位置を指すようセット
				Vector3 cursorPos	= target.transform.position;
				cursorPos.z			= cursorTransform.position.z;
				cursorTransform.position = cursorPos;

				//更に座標位置を補正
				cursorTransform.localPosition += cursorOffset;
			}
		}

		return target;
	}

	/// <summary>
	/// for evolution material.
	/// </summary>
	/// <returns>The view for evolution material.</returns>
	public RoomGuideViewForEvolutionMaterial AddGuideForEvolutionMaterial(string prefName,Vector3 cursorPosition, System.Action callback)
	{
		// The name is prefixed with "Prefabs/Room/". The created object is not stored in
		// _guideView, so RemoveGuide and IsGuideActive do not see it. Its closing goes through the
		// callback set on its component.
		GameObject pannel = roomAlertPannelPref;
		
		if(prefName != string.Empty)
		{
			GameObject pref = FileUtility.LoadResource("Prefabs/Room/" + prefName) as GameObject;
			GameObject go = NGUITools.AddChild(pannel, pref);
			go.transform.localScale = new Vector3(0.333f, 0.333f, 1);
			pannel.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
			pannel.GetComponent<UIPanel>().startingRenderQueue = (int)POST_DEPTH.HELP_GUIDE;
			RoomGuideViewForEvolutionMaterial roomeGuide = go.GetComponent<RoomGuideViewForEvolutionMaterial>();
			roomeGuide.SetCursorPosition(cursorPosition);
			roomeGuide.onCloseGuideCallback = callback;
			return go.GetComponent<RoomGuideViewForEvolutionMaterial>();
		}
		return null;
	}

    /// <summary>
    /// 規約表示クラスを表示
    /// </summary>
	public void AddKiyakuView()
	{
		// The terms view, like the other web views below, gets roomUICamera as its
		// WebViewController target camera.
		if( _kiyakuView == null )
		{
			GameObject go = FileUtility.LoadResource(kiyakuPrefName) as GameObject;
			_kiyakuView = NGUITools.AddChild(roomAlertPannelPref, go);
			_kiyakuView.transform.localScale = new Vector3(0.333f, 0.333f, 1);
			_kiyakuView.GetComponent<WebViewController>().TargetCamera = roomUICamera;
		}
	}
	
	public void DestroyKiyakuView()
	{
		if( _kiyakuView != null )
		{
			GameObject.Destroy( _kiyakuView );
			_kiyakuView = null;
		}
	}

	/// <summary>
	/// ショップの表記画面表示.
	/// </summary>
	public void AddShopLegalView()
	{
		// Opens the shop legal web view once. Later calls do nothing until DestroyShopLegalView
		// clears the field.
		if( _shopLegalView == null )
		{
			GameObject go = FileUtility.LoadResource(shopLegalPrefName) as GameObject;
			_shopLegalView = NGUITools.AddChild(roomAlertPannelPref, go);
			_shopLegalView.transform.localScale = new Vector3(0.333f, 0.333f, 1);
			_shopLegalView.GetComponent<WebViewController>().TargetCamera = roomUICamera;
		}
	}

	/// <summary>
	/// ショップの表記画面を削除.
	/// </summary>
	public void DestroyShopLegalView()
	{
		if( _shopLegalView != null )
		{
			GameObject.Destroy( _shopLegalView );
			_shopLegalView = null;
		}
	}

	/// <summary>
	/// WebImageViewを生成.
	/// </summary>
	public void AddWebImageView( string targetUrl, System.Action callback )
	{
		// The URL and close callback are handed to the WebImageView only when the view is first
		// created. A call made while it is open changes neither of them.
		if( _webImageView == null )
		{
			GameObject go = FileUtility.LoadResource(webImagePrefName) as GameObject;
			_webImageView = NGUITools.AddChild(roomAlertPannelPref, go);
			_webImageView.transform.localScale = new Vector3(0.333f, 0.333f, 1);
			_webImageView.GetComponent<WebViewController>().TargetCamera = roomUICamera;

			WebImageView webView = _webImageView.GetComponent<WebImageView>();
			webView.targetUrl			= targetUrl;
			webView.onPressCloseCallback = callback;
		}
	}

	/// <summary>
	/// WebImageViewを取得.
	/// </summary>
	public WebImageView GetWebImageView()
	{
		// Returns null while the web image view is closed.
		if( _webImageView != null )
		{
			return _webImageView.GetComponent<WebImageView>();
		}
		return null;
	}

	/// <summary>
	/// WebImageViewをを破棄.
	/// </summary>
	public void DestroyWebImageView()
	{
		if( _webImageView != null )
		{
			GameObject.Destroy( _webImageView );
			_webImageView = null;
		}
	}
	
	/// <summary>
	/// お問い合わせページの生成
	/// </summary>
	public void AddCsMenuView( System.Action callback = null )
	{
		// The close callback goes to the CsMenuView component. Its web controller gets the room UI
		// camera.
		if( _csMenuView == null )
		{
			GameObject go = FileUtility.LoadResource(csMenu) as GameObject;
			_csMenuView = NGUITools.AddChild(roomAlertPannelPref, go);
			_csMenuView.transform.localScale = new Vector3(0.333f, 0.333f, 1);
			CsMenuView view		= _csMenuView.GetComponent<CsMenuView>();
			view.GetWebViewController().TargetCamera = roomUICamera;
			view.onCloseCsMenuCallback = callback;
		}
	}

	/// <summary>
	/// お問い合わせページの削除
	/// </summary>
	public void DestroyCsMenuView()
	{
		if( _csMenuView != null )
		{
			GameObject.Destroy( _csMenuView );
			_csMenuView = null;

			//1at絡みの処置。
			//instanceID重複の不具でフラウドのウィンドウが消えるための対処。
			SystemUIController.GetInstance().SetFraudWindowEnable();
		}
	}
	
	/// <summary>
	/// サポート移管ページの生成
	/// </summary>
	public void AddSupportMovingView()
	{
		// The support-moving view gets no close callback here. It is destroyed by
		// DestroySupportMovingView, which both RemoveTitleAllView and RemoveRoomAllView call.
		if( _supportMovingView == null )
		{
			GameObject go = FileUtility.LoadResource(supportMoving) as GameObject;
			_supportMovingView = NGUITools.AddChild(roomAlertPannelPref, go);
			_supportMovingView.transform.localScale = new Vector3(0.333f, 0.333f, 1);
			SupportMovingView view		= _supportMovingView.GetComponent<SupportMovingView>();
			view.GetWebViewController().TargetCamera = roomUICamera;
		}
	}
	
	/// <summary>
	/// サポート移管Viewを取得.
	/// </summary>
	public SupportMovingView GetSupportMovingView()
	{
		if( _supportMovingView != null )
		{
			return _supportMovingView.GetComponent<SupportMovingView>();
		}
		return null;
	}

	public bool IsSupportMovingOpen(){
		if( _supportMovingView != null )
		{
			return true;
		}
		
		return false;
	}

	public void DestroySupportMovingView()
	{
		if( _supportMovingView != null )
		{
			GameObject.Destroy( _supportMovingView );
			_supportMovingView = null;
		}
	}

	/// <summary>
	/// WebViewが開かれてるかどうか
	/// </summary>
	public bool IsShowWebView()
	{
		// Counts only the five web-page overlays as web views. The Twitter post view and the
		// guides are not included.
		return _csMenuView != null || _supportMovingView != null || _shopLegalView != null || _kiyakuView != null || _webImageView != null;
	}

	// TwitterViewの表示 {
	/// <summary>
	/// ビューの生成.
	/// </summary>
	public PostTwitterView AddPostToTwitterView( bool isTextOnly = false )
	{
		// Returns null while a post view already exists. Otherwise it returns the PostTwitterView
		// of the new view, built from the text-only prefab when isTextOnly is true.
		if( _postToTwitterView == null )
		{
			//テキストのみ対応するかどうかで、作成するものを変える
			GameObject go = isTextOnly ? FileUtility.LoadResource(postToTwitterTextOnlyPrefName) as GameObject : FileUtility.LoadResource(postToTwitterPrefName) as GameObject;
			_postToTwitterView = NGUITools.AddChild(roomAlertPannelPref, go);
			_postToTwitterView.transform.localScale = new Vector3(0.333f, 0.333f, 1);
			return _postToTwitterView.GetComponent<PostTwitterView>();
		}
		return null;
	}

	/// <summary>
	/// ビューの破棄.
	/// </summary>
	public void DestroyPostToTwitterView()
	{
		if( _postToTwitterView != null )
		{
			GameObject.Destroy( _postToTwitterView );
			_postToTwitterView = null;
		}
	}

	/// <summary>
	/// True from AddPostToTwitterView until DestroyPostToTwitterView clears the field.
	/// </summary>
	public bool IsShowPostToTwitterView()
	{
		return _postToTwitterView != null;
	}
	// }TwitterViewの表示

	/// <summary>
	/// 操作ガイドの削除
	/// </summary>
	public void RemoveGuide( bool isUpdateSave = false, bool isPressLong = false )
	{
		// Marks the current guide as seen, then destroys it. The swipe guide needs isUpdateSave,
		// and the detail guide needs both isUpdateSave and isPressLong. The two enhance guides are
		// always marked. For example, RemoveGuide(true, false) on SOKO_DETAIL leaves its flag at
		// 0, so that guide shows again next time.
		if( _guideView != null )
		{
			switch( _guideState )
			{
				case eGuide.SOKO_SWIPE:
					if( isUpdateSave )
					{
						SaveDataManager.GetInstance().PlayerParams.guide["soko_swipe"] = 1;
					}
					break;
				case eGuide.SOKO_DETAIL:
					if( isUpdateSave )
					{
						if( isPressLong )
						{
							SaveDataManager.GetInstance().PlayerParams.guide["soko_detail"] = 1;
						}
					}
					break;
				case eGuide.ENHANCE_BASE:
					SaveDataManager.GetInstance().PlayerParams.guide["enhance_base"] = 1;
					break;
				case eGuide.ENHANCE_MATERIAL:
					SaveDataManager.GetInstance().PlayerParams.guide["enhance_material"] = 1;
					break;
				case eGuide.EVOLUTION_BASE:
					// Closing the evolution guide also marks enhance_base as seen, so the
					// ENHANCE_BASE guide will not show after it.
					SaveDataManager.GetInstance().PlayerParams.guide["enhance_base"] = 1;

					// The key may not exist yet, since AddGuide treats a missing key as not yet
					// seen. It is added with 1 when missing.
					if(!SaveDataManager.GetInstance().PlayerParams.guide.ContainsKey("evolution_base"))
					{
						SaveDataManager.GetInstance().PlayerParams.guide.Add("evolution_base",1);
					}
					else
					{
						SaveDataManager.GetInstance().PlayerParams.guide["evolution_base"] = 1;
					}
					break;
			}
			Destroy( _guideView );
			_guideView = null;
			// With the guide gone, the alert panel goes back to automatic render-queue ordering.
			roomAlertPannelPref.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
		}
	}
	
	/// <summary>
	/// 操作ガイドの表示、非表示
	/// </summary>
	public bool IsGuideActive()
	{
		// Only guides stored in _guideView count as active. The evolution-material guide is never
		// stored there, so it is not counted.
		if( _guideView != null )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// バックグラウンドからフォアグラウンド復帰.
	/// </summary>
	public void OnResume()
	{
		// The resume is passed on only to the inventory, enhance and sell views that exist and are
		// enabled.
		InventoryView view = GetInventoryView();
		if( view != null && view.enabled )
		{
			view.OnResume();
		}

		EnhanceView view2 = GetEnhanceView();
		if( view2 != null && view2.enabled )
		{
			view2.OnResume();
		}

		SellView view3 = GetSellView();
		if( view3 != null && view3.enabled )
		{
			view3.OnResume();
		}
	} 

	// 早送り操作表示 {
	/// <summary>
	/// 早送りオブジェクトの表示状態を返す.
	/// </summary>
	public bool IsActiveRoomFastForwardObject()
	{
		// Reports the fast-forward object's own active flag (activeSelf), ignoring whether its
		// parents are active.
		return _roomFastForwardObject.activeSelf;
	}

	/// <summary>
	/// 早送りオブジェクトの表示状態を切り替え.
	/// </summary>
	public void SetActiveRoomFastForwardObject( bool isActive )
	{
		_roomFastForwardObject.SetActive( isActive );
	}
	// } 早送り操作表示

	public void SetCameraActive( bool flg ){
		// Unity's bool conversion is false for a missing or destroyed object. In that case neither
		// this camera nor the debug camera is changed.
		if( lookTarget[0])
		{
			lookTarget[0].gameObject.SetActive(flg);
			//デバッグカメラもあわせてOFF
			DebugViewController.GetInstance().SetCameraActive(flg);
		}
	}

	/// <summary>
	/// タイトルに戻る.
	/// </summary>
	public void BackToTitle()
	{
		// The player panel's children are turned off and the room view destroyed before the title
		// load view is added. The panel itself is turned back on 0.3 seconds later.
		ActivePlayerPannelObj(false);
		DestroyRoomView();
		
		_isBackToTitle = true;
		AddTitleLoadView();
		
		QUABERENActionDelay.Action( 0.3f ).Play( () => {
			DialogController.GetInstance().dialogUI.playerPannelPref.SetActive( true );
		} );
	}

	/// <summary>
	/// Closes only the views that can stay open at the title: the shop, the options and the
	/// support-moving page.
	/// </summary>
	public void RemoveTitleAllView()
	{
		RemoveShopView(true);
		DestroyOption();
		DestroySupportMovingView();
	}

	/// <summary>
	/// Each view listed is closed or destroyed. Most of the Destroy and Remove calls return early
	/// when their view is not open, so this method is safe to call whatever is open.
	/// </summary>
	public void RemoveRoomAllView()
	{
		InventoryView inventoryView = GetInventoryView();
		if( inventoryView != null )
		{
			inventoryView.OnClose();
		}

		EnhanceView enhanceView = GetEnhanceView();
		if( enhanceView != null )
		{
			enhanceView.OnClose();
		}

		SellView sellView = GetSellView();
		if( sellView != null )
		{
			sellView.OnClose();
		}
		
		RemoveShopView(true);
		DestroyOption();
		DestroySupportMovingView();

		// Alrelin is hidden only when a dungeon detail view is active.
		if(IsActiveDungeonDetailView())
		{
			ShowAlrelin(false);
		}
		Debug.Log("RoomViewController RemoveRoomAllView DestroyDungeonView");
		DestroyDungeonDetailView();

		if(_roomHaraheriAdventurerDetailView != null)
		{
			DestroyHaraheriAdventurerView();
		}

		DestroyLockDungeonView(false);

		// RemoveRankingView returns early when no ranking view is open.
		RemoveRankingView(true);
		DestroyMonsterCollection();
		DestroySetEquipCollection();

		DestroyLockDungeonSearchView();
		DestroyLockDungeonSpellFormView();
		DestroyLockDungeonSpellView();

		// The main, Alrelin and dungeon-list menus are torn down one delayed step after the other
		// views close.
		QUABERENActionDelay.Action( 0.1f ).Play( () => {
			ForceDestroyMainMenu();
			DestroyAlrelinMenu(false);
			DestroyDungeonListMenu(false, false);
		} );
	}

	private void ActivePlayerPannelObj(bool flg)
	{
		List<string> keepList = new List<string>();

		// Names of actors listed in the Lua table EventSequence_AddActors are gathered, and the
		// objects with those names are left untouched.
		SLua.LuaTable eventActor = MelteRen.GetInstance().luaContext.getTable("EventSequence_AddActors");

		foreach(SLua.LuaTable.TablePair pair in eventActor)
		{
			string s = pair.value.ToString();
			if (!string.IsNullOrEmpty(s))
				keepList.Add(s);
		}


		foreach (Transform trans in DialogController.GetInstance().dialogUI.playerPannelPref.transform)
		{
			GameObject go = trans.gameObject;
			// The fixed layer objects (ShapedOverlay, room_layer_00 to 04, bg_effect) are not
			// toggled themselves; their direct children are toggled instead. Every other direct
			// child is toggled unless its name is in keepList. Only these two levels are visited.
			if(go.name != "ShapedOverlay" &&
			   go.name != "room_layer_00" &&
			   go.name != "room_layer_01" &&
			   go.name != "room_layer_02" && 
			   go.name != "room_layer_03" &&
			   go.name != "room_layer_04" &&
			   go.name != "bg_effect")
			{
				// Objects whose name is listed in keepList are left untouched.
				if(!keepList.Contains(go.name))
				{  
					go.SetActive(flg);
				}
			}
			else
			{
				foreach(Transform trans2 in go.transform)
				{
					GameObject go2 = trans2.gameObject;
					
					if(!keepList.Contains(go2.name))
					{  
						go2.SetActive(flg);
					}
				}
			}
		}
	}

	/// <summary>
	/// TapCursorを非表示に
	/// </summary>
	public void HideCursor()
	{
		_tapCursor.Hide();
	}

	/// <summary>
	/// デバッグビューの表示
	/// </summary>
	public void AddDebugView( eDebugMode debugMode )
	{
		// Runs only when no debug view is open. SOUND picks the sound debug prefab, COMMON and any
		// other mode pick the common one, and the debug camera is turned on.
		if( _debugView == null )
		{
			string prefName = debugViewPrefName;

			switch( debugMode )
			{
				case eDebugMode.COMMON:
				{
					prefName = debugViewPrefName;
					break;
				}
				case eDebugMode.SOUND:
				{
					prefName = soundDebugViewPrefName;
					break;
				}
			}

			_debugView = DebugViewController.GetInstance().AddDebugView( prefName );
			DebugViewController.GetInstance().SetCameraActive( true );
		}
	}

	/// <summary>
	/// デバッグビューを破棄
	/// </summary>
	public void DestroyDebugView()
	{
		// The debug camera is turned off along with the view.
		DebugViewController.GetInstance().SetCameraActive( false );
		GameObject.Destroy( _debugView );
		_debugView = null;
	}

	/// <summary>
	/// PlayerPrefsの値確認用のUI
	/// </summary>
	public void AddSaveCheckerView()
	{
		// The save checker and the playable checker share one debug checker object. It is
		// instantiated at the top level, not as an NGUI child, and only when none exists yet. Each
		// checker turns on its own sub-object.
		if( _debugCheckerUI == null )
		{
			GameObject obj = FileUtility.LoadResource( debugCheckerPrefName ) as GameObject;
			_debugCheckerUI = GameObject.Instantiate( obj ) as GameObject;
		}
		_debugCheckerView = _debugCheckerUI.GetComponent<DebugCheckerView>();
		
		_debugCheckerView.saveObj.SetActive( true );
		_debugCheckerView.UpdateSaveCheckerTxt();
	}

	/// <summary>
	/// PlayerPrefsの値を確認するようのUIを削除
	/// </summary>
	public void RemoveSaveCheckerView()
	{
		// Hides the save section before RemoveDebugCheckerUI runs.
		_debugCheckerView.saveObj.SetActive( false );
		RemoveDebugCheckerUI();
	}

	/// <summary>
	/// プレーアブルかどうかを確認するUI
	/// </summary>
	public void AddPlayableCheckerView()
	{
		if( _debugCheckerUI == null )
		{
			GameObject obj = FileUtility.LoadResource( debugCheckerPrefName ) as GameObject;
			_debugCheckerUI = GameObject.Instantiate( obj ) as GameObject;
		}
		
		_debugCheckerView = _debugCheckerUI.GetComponent<DebugCheckerView>();

		// The playable section is shown and refreshed together with the debug window text, and the
		// current events are then dumped.
		_debugCheckerView.playableObj.SetActive( true );
		_debugCheckerView.UpdatePlayableChecker();
		_debugCheckerView.UpdateDebugWin();
		
		MultiEventManager.GetInstance().DumpCurrentEvents();
	}
	
	/// <summary>
	/// プレーアブルかどうかを確認するようのUIを削除
	/// </summary>
	public void RemovePlayableCheckerView()
	{
		// Hides the playable section before RemoveDebugCheckerUI runs.
		_debugCheckerView.playableObj.SetActive( false );
		RemoveDebugCheckerUI();
	}
}
