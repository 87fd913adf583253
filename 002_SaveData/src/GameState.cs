/*
 * Builds and shows one dungeon floor for the game state machine. When the floor is neither
 * restored from save data nor reloaded, it first sets the time limit, decides whether to force an
 * elevator floor or roll for a guerrilla floor, and loads new map data through MapLoader. It then
 * builds map objects and sets up door views, the darkness gimmick, monster views and HP bars, time
 * counters, status-effect icons, the background and any floor-design overrides, and last it resets
 * per-floor bookkeeping. The three flags choose which steps run: isLoadSaveData skips the monster
 * refresh, on-load skills and item deployment; isReloadFloor keeps the time limit and leaves
 * takeover monsters alone; isResurrection puts the player back on the stored drag-path tile. Most
 * later steps read currentMapData, so map loading has to come before CreateBaseMapObject and the
 * tile scans.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ゲームのステート
/// </summary>
public partial class GameState : StateMachine
{
    /// <summary>フロアの読み込み</summary>
    /// <param name="isLoadSaveData">最初のプレイとフロアスキップで呼ばれている</param>
    /// <param name="isReloadFloor">ダメージ演出でフロアリロードしているか</param>
    /// <param name="isResurrection">完全遍歴部（死亡）から気になる</param>
	/// <param name="bossMonsterLevel">ボスのレベルをスクリプト側で決める必要がある</param>
    public void LoadFloor( bool isLoadSaveData = false, bool isReloadFloor = false, bool isResurrection = false, int bossMonsterLevel = 1 )
    {
        // フロアのマスターデータを取得
        DungeonsMasterData dMasterData = PlayerParamsManager.GetInstance().getDungeonMaster();

        // 戦闘からのフロアリロードでない場合は制限時間をここで決める
        if( isLoadSaveData == false && isReloadFloor == false )
        {
            // Without dungeon master data the limit falls back to 20. Otherwise it is looked up by
            // floor number, floor type and special floor ID. The default is kept in
            // _floorDefaultTimeCount, apart from timeCount, which is the value later written to
            // the goal door or monster time counters.
            _floorDefaultTimeCount = dMasterData == null ? 20 : dMasterData.GetCurrentFloorTimeLimit( player.GetCurrentFloor(), player.floorType, player.specialFloorID );
            timeCount = _floorDefaultTimeCount; // 制限時間
        }

        // 現在のダンジョンIDの取得
        string currentDungeonID = PlayerParamsManager.GetInstance().dungeonID;

        // New map data is chosen only for a fresh floor. On save-data loads and reloads,
        // currentMapData is not replaced here, so the map already held is rebuilt.
        if( isLoadSaveData == false && isReloadFloor == false )
        {
            // トロフィー情報がある場合は最初の1発目を必ずエレベーターフロアにする
            bool isForceExistElevatorFloor = false;
            // The elevator floor is forced only on floor 1 of a regular floor (no special floor
            // ID), when the master data has an elevator floor and a non-empty trophy string is
            // stored for this dungeon.
            if( player.GetCurrentFloor() == 1 && string.IsNullOrEmpty( player.specialFloorID ) && dMasterData.IsExistElevatorFloor() == true )
            {
                string trophyValues = SaveDataManager.GetInstance().PlayerParams.getDungeonTrophy( currentDungeonID );
                if( string.IsNullOrEmpty( trophyValues ) == false ) isForceExistElevatorFloor = true;
            }

            // ゲリラフロアを作成するかどうかの判定
            bool isCreateGuerrillaFloor = false;
            Debug.Log( "GameState LoadFloor (player.GetCurrentFloor() < GetCurrentFloorMax()):" + ( player.GetCurrentFloor() < GetCurrentFloorMax() ) + " IsExistGuerrillaFloor():" + IsExistGuerrillaFloor() + " ContainsIgnoreGuerrillaFloorNumbers():" + dMasterData.ContainsIgnoreGuerrillaFloorNumbers( player.GetCurrentFloor() ) + " maxCreateGuerrillaFloorCount:" + dMasterData.maxCreateGuerrillaFloorCount );
            // A guerrilla roll needs three things: the player is below the floor maximum,
            // guerrilla floors exist, and the current floor is not on the master data's ignore
            // list. For example, on the last floor (current equals max) no roll happens.
            if( player.GetCurrentFloor() < GetCurrentFloorMax() && IsExistGuerrillaFloor() == true && dMasterData.ContainsIgnoreGuerrillaFloorNumbers( player.GetCurrentFloor() ) == false )
            {
                // A null or empty special ID counts as a regular floor. A special ID containing
                // "Guerrilla" or "Elevator" blocks the roll, so two such floors never chain
                // directly.
                if( string.IsNullOrEmpty( player.specialFloorID ) == true || ( player.specialFloorID.Contains( "Guerrilla" ) == false && player.specialFloorID.Contains( "Elevator" ) == false ) )
                {
                    // Caps guerrilla floors per run. With maxCreateGuerrillaFloorCount 2 and two
                    // IDs already in the history list, no further roll is made.
                    if( _guerrillaFloorIDHistoryList.Count < dMasterData.maxCreateGuerrillaFloorCount )
                    {
                        // ダンジョンのボス討伐回数で確率が変動する
                        float appearRate = dMasterData.CalculateAppearGuerrillaFloorRate( App.GetInstance().CalculateDungeonBossBeatedCount( currentDungeonID ) );
                        // UnityEngine.Random.Range with float bounds can return both 0 and 100.
                        float probability = UnityEngine.Random.Range( 0.0f, 100.0f );
                        Debug.Log( "GameState LoadFloor rate:" + appearRate + " probability:" + probability );
                        // Uses <= against the rate. With rate 15, a roll of 15.0 still creates the
                        // floor and 15.01 does not. The appearRate > 0 check keeps a rate of 0
                        // from succeeding on a roll of exactly 0.
                        if( appearRate > 0 && probability <= appearRate ) isCreateGuerrillaFloor = true;
                    }
                }
            }

            // ゲリラフロアを抽選する
		    int currentFloor = player.GetCurrentFloor();
            // -1 means "no replacement". The values change only if the loader calls the two theme
            // delegates during LoadMapData, and UpdateCurrentFloorTheme then receives whatever
            // they hold.
            int replaceFloorTheme = -1;     // フロア抽選時に背景テーマを書き換えた場合に使用
            int replaceFloorSubTheme = -1;
		    int currentDungeonLevel = GameState.GetInstance().dungeonLevel;

            // マップデータ読み込み
            SetCurrentMapData( MapLoader.GetInstance().LoadMapData( 
                currentDungeonID, 												// ダンジョンID
                currentFloor, 													// 現在階層
                player.floorType,												// 床タイプ
			    player.specialFloorID,											// 特殊ロア出現ID
                delegate( string readFloorID ){ player.UpdateReadFloorIDs( readFloorID ); },						// 決定した床の読込履歴を記録させる（継続したり完全遍歴部から復帰する時に利用する）
                player.GetReadFloorIDs(),										// 過去に読み込んだ床ID履歴（継続した場合は前回アタックした時の床を出さない）
                null, 															// 読み込むフロアIDを指定したい場合 
                null,															// キーアイテム情報
                -1, 															// 読むフロアの指定
                -1,																// 読むグループの指定
                false,															// (保留)フロアデザインの反映
                isCreateGuerrillaFloor,											// ゲリラフロアの抽選を行うかどうか
                isForceExistElevatorFloor,										// 確定でエレベーターフロアが出現させるかどうか
                delegate( int replaceTheme ){ replaceFloorTheme = replaceTheme; },		// 背景テーマの書き換え
                delegate( int replaceSubTheme ){ replaceFloorSubTheme = replaceSubTheme; },		// サブ背景テーマの書き換え
			    GetCurrentRewardTreasureBoxTableInfo(),							// 取得する宝箱のテーブルID情報
			    currentDungeonLevel // ダンジョンレベル
            ) );

            // 取得したFloorIDが背景テーマかサブ背景テーマに登録されているものだったら現在のテーマを更新する
            UpdateCurrentFloorTheme( replaceFloorTheme, replaceFloorSubTheme );
        }

        // モンスターデータ読み込み
        if( isLoadSaveData == false )
        {
			// Save-data loads keep the monster status array already held. Fresh floors and reloads
			// rebuild it from the current map.
			UpdateCurrentMonsterStatusArray();
        }

        // マップ生成
        CreateBaseMapObject();
        
        // ゴールのスタート、ゴールテキスト表示
        // Startドア
        if( GameViewController.GetInstance().GetGameUIView().GetStartDoorTextView() != null )
        {
            // The label is set only when the UI view provides a start door text view.
            GameViewController.GetInstance().GetGameUIView().GetStartDoorTextView().SetDoorText( "START" );
        }
        // Goalドア
        if( GameViewController.GetInstance().GetGameUIView().GetGoalDoorTextView() != null )
        {
            GameViewController.GetInstance().GetGameUIView().GetGoalDoorTextView().SetDoorText( "GOAL" );
            // Only the exit label text is set here. Whether it shows is decided later through
            // SetEnabledExitText in the goal door section.
            GameViewController.GetInstance().GetGameUIView().GetGoalDoorTextView().SetExitDoorText( "EXIT" );
        }

        // マップビュー更新
        bool isResetClipping = isReloadFloor;
        // The theme is read after UpdateCurrentFloorTheme, so a theme replaced during map loading
        // is the one passed to the map view and to the door and background steps below. Clipping
        // is reset only on a reload.
        DungeonsMasterData.eTheme theme = _currentFloorTheme;
        int sub_theme = _currentSubTheme;
        GameViewController.GetInstance().GetMapView().UpdateMap( currentMapData, isResetClipping, theme, sub_theme );
        // 外側の枠の作成
        if( theme == DungeonsMasterData.eTheme.LonelyIsland ) 
        {
            // The outer frame is built only for the LonelyIsland theme.
            GameViewController.GetInstance().GetMapView().UpdateOuterFrameView( currentMapData );
        }

        // 活発化させるパイプ穴の情報をクリア
        ResetActivePipeObjectIndexArray();

        // 特殊ゴールドア表示1(指定の階層を突破した時に開放される)
		DoorTextView specialDoorTextView;
        // A special door text is added only when the player is on a special floor and the map view
        // has a door registered under that floor ID.
        if( string.IsNullOrEmpty( player.specialFloorID ) == false && GameViewController.GetInstance().GetMapView().GetSpecialDoorView( player.specialFloorID ) != null )
        {
            specialDoorTextView = GameViewController.GetInstance().GetGameUIView().AddSpecialDoorText();
			GameViewController.GetInstance().GetMapView().SetSpecialDoorText( specialDoorTextView, player.specialFloorID );

            // On or past the last floor, the special door of the current special floor also shows
            // its exit text.
            if( player.GetCurrentFloor() >= GetCurrentFloorMax() )
            {
				GameViewController.GetInstance().GetMapView().GetSpecialDoorView( player.specialFloorID ).GetTextView().SetEnabledExitText( true );
            }
        }

        // 特殊ゴールドア表示2(脱出ドア）
        if( GameViewController.GetInstance().GetMapView().GetEscapeDoorView() != null )
        {
            // Each escape door gets a text view with its exit text enabled. It is set to the Goal
            // door type with design 0 and starts in the Close animation.
            specialDoorTextView = GameViewController.GetInstance().GetGameUIView().AddEscapeDoorText();
			GameViewController.GetInstance().GetMapView().SetEscapeDoorText( specialDoorTextView );
            GameViewController.GetInstance().GetMapView().GetEscapeDoorView().GetTextView().SetEnabledExitText( true );
            GameViewController.GetInstance().GetMapView().GetEscapeDoorView().SetDoorType( DoorView.eDoorType.Goal, 0 ); // とりあえず（） Goalタイプで
            GameViewController.GetInstance().GetMapView().GetEscapeDoorView().PlayAnimation( DoorView.eAnim.Close, null );
        }

        // 特殊ドアを表示
        string[] skipDoorKeys = GameViewController.GetInstance().GetMapView().GetSkipDoorKeys();
        // Each skip door key gets its own text view. A null or empty key array adds nothing.
        if( skipDoorKeys != null )
        {                
            if( skipDoorKeys.Length > 0 )
            {
                foreach( string key in skipDoorKeys )
                {
					DoorTextView doorTextView = GameViewController.GetInstance().GetGameUIView().AddSkipDoorText( key );
					GameViewController.GetInstance().GetMapView().SetSkipDoorText( doorTextView, key );
                }
            }
        }

        // 深淵ギミックのマップか？
        if( _isSkillReloadFloor == false && ( dMasterData.IsDarkness( player.GetCurrentFloor(), player.floorType, player.specialFloorID ) || GameState.GetInstance().IsDarknessCountZero() == true ) )
        {
            // Darkness is applied when the master data marks this floor as darkness or the
            // darkness count is zero, but never while _isSkillReloadFloor is set.
            SetDarknessFloor();
        }
        else 
        {
            // Otherwise any darkness state left from a previous floor is removed: the flag, the
            // darkness circle, the guide wall and the player's darkness view.
            _isDarknessFloor = false;
            GameViewController.GetInstance().GetDarknessFloorView().SetActiveDarknessCircle(false);
            GameViewController.GetInstance().GetDarknessFloorView().RemoveGuideWall();
            GameViewController.GetInstance().GetPlayerView().SetDarknessFloorView( null, 0f );
        }

        // 特殊フロアドア
        string[] specialDoorViewKeys = GameViewController.GetInstance().GetMapView().GetSpecialDoorKeys();
        // Every special door is redrawn closed. On Warp floors every door becomes WarpSpecial. On
        // other floors only the door whose key equals the current special floor ID, on or past the
        // last floor, becomes Goal; the rest become Special.
        if( specialDoorViewKeys != null )
        {                
            if( specialDoorViewKeys.Length > 0 )
            {
                foreach( string key in specialDoorViewKeys )
                {
                    DoorView specialDoorView = GameViewController.GetInstance().GetMapView().GetSpecialDoorView( key );
                    if( specialDoorView != null )
                    {
                        if( player.floorType == MapLoader.eFloorType.Warp )
                        {
                            specialDoorView.SetDoorType( DoorView.eDoorType.WarpSpecial, 0 );
                            specialDoorView.PlayAnimation( DoorView.eAnim.Close, null );
                        }
                        else
                        {
                            if( player.GetCurrentFloor() >= GetCurrentFloorMax() && key == player.specialFloorID )
                            {
				                specialDoorView.SetDoorType( DoorView.eDoorType.Goal, 0 );
                            }
                            else 
                            {
				                specialDoorView.SetDoorType( DoorView.eDoorType.Special, 0 );
                            }
                            specialDoorView.PlayAnimation( DoorView.eAnim.Close, null );
                        }            
                    }
                }
            }
        }

        // 現在のモンスターの死亡条件をここで決める
        currentFloorDiePattern = dMasterData.GetCurrentMonsterDieAnimPattern( player.GetCurrentFloor(), player.floorType, player.specialFloorID );

        // 行／列の取得、シーンの位置にまず移動させて、モンスターの配置を行う
        Vector2 playerPosition = Vector2.zero;
        Vector2 startDoorPosition = Vector2.zero;
        Vector2 goalDoorPosition = Vector2.zero;
        // Dimension 0 of the map array is rows and dimension 1 is columns, matching the [i, j]
        // indexing below.
        int maxRow = currentMapData.GetLength( 0 );
        int maxColum = currentMapData.GetLength( 1 );
        bool isActiveGoalDoor = false;
        bool isActiveSelectDoor = false;

        // 行の繰り返し
        for( int i = 0; i < maxRow; i++ )
        {
            // 列の繰り返し
            for( int j = 0; j < maxColum; j++ )
            {
                // The scan goes row by row. If the map holds several Goal or SelectDoor tiles, the
                // last one in that order sets goalDoorPosition.
                if( currentMapData[ i, j ].type == TileInfo.eType.Start )
                {
                    startDoorPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition( i, j );

                    // Normally the player is placed on the Start tile. When resurrecting, the
                    // Start tile only provides startDoorPosition for background clipping.
                    if( isResurrection == false )
                    {
                        GameViewController.GetInstance().GetPlayerView().SetPosition( startDoorPosition );
                        player.status.SetCurrentIndex( i, j );
                    }
                    else
                    {
                        // 復活時は元いた位置の座標と行列にする
                        Vector2 v = currentDragIndexArray[ (int)_currentPlayerDragColum ];
                        // Entries of currentDragIndexArray hold the column in x and the row in y,
                        // so they are swapped into (row, column) here and for SetCurrentIndex. The
                        // entry used is the one at _currentPlayerDragColum.
                        Vector2 position = GameViewController.GetInstance().GetMapView().GetTileRootPosition( (int)v.y, (int)v.x );
                        GameViewController.GetInstance().GetPlayerView().SetPosition( position );
                        player.status.SetCurrentIndex( (int)v.y, (int)v.x );
                    }
                }
                else if( currentMapData[ i, j ].type == TileInfo.eType.Goal )
                {
                    goalDoorPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition( i, j );
                    // Marks the floor as having a goal door, which later shows the goal door view
                    // and decides where the time limit is displayed.
                    isActiveGoalDoor = true;
                }
                else if( currentMapData[ i, j ].type == TileInfo.eType.SelectDoor )
                {
                    // A select door shares goalDoorPosition with the goal tile and, like it, keeps
                    // the goal door view active.
                    goalDoorPosition = GameViewController.GetInstance().GetMapView().GetTileRootPosition( i, j );
                    isActiveSelectDoor = true;
                }
            }
        }

		// RequestInventoryItemが残っていたら削除する
        RemoveLastRequestInventoryItem(false);
        // Clears any temporary item content still shown on the player view, so it is not displayed
        // on the new floor.
        GameViewController.GetInstance().GetPlayerView().GetTempItemView().RemoveItemContent();
		ResetRequestInventoryItem();

		#region プレイヤー情報の更新
        // プレイヤー情報の更新
        GamePlayerStatus status = player.status;
        // Refreshes the player HP display from status, which is also used for the phase-change
        // reset below.
        GameViewController.GetInstance().GetPlayerView().SetHPInfo( status.currentHP, status.GetCurrentMaxHP() );

        // プレイヤー非表示
        if( isReloadFloor == false )
        {
            // The player sprite is hidden on every load except a reload.
            GameViewController.GetInstance().GetPlayerView().SetActiveSprite( false );
        }
        #endregion
        
        #region モンスター配置とUI設定
        // 現在のフロアのモンスター情報を各オブジェクトの生成を行う
        if( isLoadSaveData == false && currentMonsterStatusArray != null && currentMonsterStatusArray.Length > 0 )
        {
            // Runs only when monster statuses were rebuilt above (not on save-data loads), so
            // levels and on-load skills are not applied twice to restored monsters.
            foreach( GameEnemyStatus status_test in currentMonsterStatusArray )
            {
                // ボス以外はダンジョンレベルに応じたレベルに補正する
                if( status_test.type != MonsterMasterData.eType.Boss )
                {
                    // Non-boss level is max(1, truncate(dungeonLevel × 0.6)). Dungeon level 7
                    // gives 4.2, so 4. Dungeon level 1 gives 0.6, so 0, raised to 1. Bosses keep
                    // their level here and are adjusted only on reloads at the end.
                    int setLevel = UnityEngine.Mathf.Max( 1, (int)( _dungeonLevel * 0.6f ) );
                    status_test.UpdateMonsterLevel( setLevel, true );
                }

                // 初期スキルを発動させる
                string onLoadSkillName = status_test.GetOnLoadSkillName();
                if( string.IsNullOrEmpty( onLoadSkillName ) == false )
                {
                    // On a reload, takeover monsters skip their on-load skill. All other monsters
                    // run it, with the monster's floor ID as the target argument.
                    if( isReloadFloor == false || status_test.isTakeoverStatus == false )
                    {
                        GameSkillFunctions.GetInstance().ExecuteSkill( onLoadSkillName, null, status_test.floorMonsterID );
                    }
                }
            }
        }

        // モンスターの配置
        List<MapObjectInfo> monsterInfoList = GameViewController.GetInstance().GetMapView().GetMapMonsterInfoList();
        // Every monster placed by the map view is matched to its tile by row and column. Its
        // status is read from that tile's TileEnemyInfo.
        foreach( MapObjectInfo info in monsterInfoList )
        {
            TileEnemyInfo objectInfo = currentMapData[ info.row, info.col ].objectInfo as TileEnemyInfo;
            GameEnemyStatus status_dt = objectInfo.status;
            // On a reload, takeover monsters keep the views they already have. Every other monster
            // gets a new HP bar, scale, time counter, overlay and idle animation. SetCurrentIndex
            // below still runs for all of them.
            if( isReloadFloor == false || status_dt.isTakeoverStatus == false )
            {
                // 設定に従って変化する
                MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView( info.row, info.col );
                HPBarView hpBarView = GameViewController.GetInstance().GetGameUIView().AddMonsterHPBar( status_dt.floorMonsterID, status_dt.hpBarSize );
                // The second argument is true only for bosses. The third is true for non-bosses
                // and for bosses at level 1 or below.
                monsterView.SetHPBarView( hpBarView, status_dt.type == MonsterMasterData.eType.Boss, status_dt.type != MonsterMasterData.eType.Boss || status_dt.monsterLevel <= 1 );
                monsterView.SetHPInfo( status_dt.currentHP, status_dt.GetCurrentMaxHP(), status_dt.type == MonsterMasterData.eType.Boss );
                // The same product, ssObjectScale × scaleRate, is passed to the HP bar height so
                // the bar uses the same scale as the sprite.
                monsterView.SetScale( status_dt.ssObjectScale * status_dt.scaleRate, 0f );
                monsterView.GetHPBarView().UpdateHPBarHeight( status_dt.monsterSize, status_dt.ssObjectScale * status_dt.scaleRate );

                // モンスターごとの制限時間表示の設定
                if( status_dt.isEndPoint == true )
                {
                    // End-point monsters get their own time counter. When no goal door is active,
                    // the counters of all monsters are updated in place of the door counter.
                    DoorTextView doorTextView = GameViewController.GetInstance().GetGameUIView().AddMonsterTimeCountText( status_dt.floorMonsterID );
                    monsterView.SetTimeCountView( doorTextView );
                }

                // 暗闇籠りの場合には暗闇籠りオーバーレイを有効化する
                if( string.IsNullOrEmpty( status_dt.ssDarknessOverlayPartsName ) == false )
                {
                    monsterView.CreateDarknessOverlayObject( status_dt.ssDarknessOverlayPartsName );
                }

                // モンスターのアイドルアニメーションを設定しておく
                if( string.IsNullOrEmpty( status_dt.idleAnimName ) == false )
                {
                    // Enum.Parse is case-sensitive and throws if idleAnimName is not a member of
                    // MonsterView.eAnim.
                    var animName = (MonsterView.eAnim)Enum.Parse( typeof( MonsterView.eAnim ), status_dt.idleAnimName );
                    monsterView.SetIdleAnimation( animName );
                    monsterView.ResetDefaultAnimation();
                    monsterView.PlayDefaultAnimation();
                }
            }
            status_dt.SetCurrentIndex( info.row, info.col );
        }

        // エンドポイントの非表示
        if( isActiveGoalDoor == true || isActiveSelectDoor == true )
        {
            // With a goal or select door present, the goal door and its text are shown, and the
            // end-point penalty request flag is cleared.
            GameViewController.GetInstance().GetMapView().GetGoalDoorView().gameObject.SetActive( true );
            GameViewController.GetInstance().GetMapView().GetGoalDoorView().GetTextView().gameObject.SetActive( true );
            _isExecuteEndPointPenaltyRequest = false;
        }
        else
        {
            GameViewController.GetInstance().GetMapView().GetGoalDoorView().GetTextView().gameObject.SetActive( false );
            GameViewController.GetInstance().GetMapView().GetGoalDoorView().gameObject.SetActive( false );
            // Without a goal or select door, the goal door and its text are hidden and the
            // end-point penalty request flag is set.
            _isExecuteEndPointPenaltyRequest = true;

            // エンドポイントのモンスターの位置からGoalの・・モード時に表示するモンスターの位置を決定する
            if( currentMonsterStatusArray != null && currentMonsterStatusArray.Length > 0 )
            {
                // goalDoorPosition is moved to an end-point monster's position, so background
                // clipping follows that monster. If several monsters are end points, the last one
                // in the array wins.
                foreach( GameEnemyStatus status_end in currentMonsterStatusArray )
                {
                    if( status_end.isEndPoint == true )
                    {
                        MonsterView monsterView = GameViewController.GetInstance().GetMapView().GetMonsterView( status_end.floorMonsterID );
                        goalDoorPosition = monsterView.GetPosition();
                    }
                }
            }
        }

        // 制限時間の設定
        if( GameViewController.GetInstance().GetMapView().IsActiveGoalDoor() == true )
        {
            // The time limit is shown in white on the goal door when it is active. Otherwise it is
            // shown on every monster time counter.
            GameViewController.GetInstance().GetMapView().GetGoalDoorView().GetTextView().UpdateTimeCount( timeCount );
            GameViewController.GetInstance().GetMapView().GetGoalDoorView().GetTextView().SetTimeCountColor( Color.white );
        }
        else
        {
            GameViewController.GetInstance().GetGameUIView().UpdateAllMonsterTimeCount( timeCount );
            GameViewController.GetInstance().GetGameUIView().SetAllMonsterTimeCountColor( Color.white );
        }
        
        // 上記モンスターの生成の配置の完了
		// プレイヤーのステータス情報と、モンスターのHP情報の再描画
		UpdateStatusUIWindow();        
        #endregion

        #region 状態異常表示
		// 状態異常（禁止アイコン、吹き出し等）の生成
        if( isReloadFloor == false )
        {
            // 戦闘からのリロードか、フロアスキップの時以外はフェイズ変更情報を初期化する
			if( isLoadSaveData == false )
			{
				// Phase changes are reset only on a fresh floor. A save-data load keeps them and
				// rebuilds their icons instead, and a reload skips this block altogether.
				status.ResetPhaseChange();
			}
			else
			{
				// プレイヤーの状態異常表示を変更する
				BasePhaseChangeInfo[] pcInfoArray = player.status.GetPhaseChangeInfoArray();
				if( pcInfoArray != null && pcInfoArray.Length > 0 )
				{
					foreach( BasePhaseChangeInfo info in pcInfoArray )
					{
						// Each stored phase change is redrawn for the "Player" target with its
						// remaining turn count, so restored effects show the same number of turns
						// left.
						AddPhaseChangeEffect( "Player", info.master, info.currentRemainingTurn );
					}
				}
			}

            // プレイヤーのダークネスオーバーレイ
            if( string.IsNullOrEmpty( player.status.ssDarknessOverlayPartsName ) == false )
            {
                // The player's darkness overlay is recreated only when a parts name is stored, and
                // not on a reload.
                GameViewController.GetInstance().GetPlayerView().CreateDarknessOverlayObject( player.status.ssDarknessOverlayPartsName );
            }
		} 

        // モンスターの状態異常表示
		if( currentMonsterStatusArray != null && currentMonsterStatusArray.Length > 0 )
		{
			foreach( GameEnemyStatus status_pc in currentMonsterStatusArray )
			{
                // 乗っ取ったモンスターで新しいモンスターが追加されており、リロードした場合、前回の追加されたモンスターは除外する
				if( isReloadFloor == false || status_pc.isTakeoverStatus == false )
				{
					// Monster effect icons are rebuilt from each status's stored phase changes. On
					// a reload, takeover monsters are skipped, as with their views above.
					BasePhaseChangeInfo[] pcInfoArray = status_pc.GetPhaseChangeInfoArray();
					foreach( BasePhaseChangeInfo info in pcInfoArray )
					{
						AddPhaseChangeEffect( status_pc.floorMonsterID, info.master, info.currentRemainingTurn );
					}
				}
			}
		}
        #endregion

        #region EndPointのドアの見た目変更と背景変更
        if( GameViewController.GetInstance().GetMapView().IsActiveGoalDoor() == true )
        {
			// StartドアとGoalドアの表示変更
			int currentFloorGoalDoorDesign = dMasterData.GetCurrentFloorGoalDoorDesign( player.GetCurrentFloor(), player.floorType, player.specialFloorID );
			// A positive custom design from the master data wins. Otherwise the last regular floor
			// (no special ID) gets a Goal door, and all other floors get a Normal door.
			if( currentFloorGoalDoorDesign > 0 )
			{
				GameViewController.GetInstance().GetMapView().GetGoalDoorView().SetDoorType( DoorView.eDoorType.Custom, currentFloorGoalDoorDesign );
			}
			else if( player.GetCurrentFloor() >= GetCurrentFloorMax() && string.IsNullOrEmpty( player.specialFloorID ) )
			{
				GameViewController.GetInstance().GetMapView().GetGoalDoorView().SetDoorType( DoorView.eDoorType.Goal, 0 );
			}
			else
			{
				GameViewController.GetInstance().GetMapView().GetGoalDoorView().SetDoorType( DoorView.eDoorType.Normal, 0 );
			}
			GameViewController.GetInstance().GetMapView().GetGoalDoorView().PlayAnimation( DoorView.eAnim.Close, null );

			// 特定のテーマではスタートドアもカスタムデザインにする
			if( ( theme == DungeonsMasterData.eTheme.LonelyIsland || theme == DungeonsMasterData.eTheme.Shrine ) && currentFloorGoalDoorDesign > 0 )
			{
				// The start door copies the custom design only for the LonelyIsland and Shrine
				// themes. Otherwise it is reset to Normal.
				GameViewController.GetInstance().GetMapView().GetStartDoorView().SetDoorType( DoorView.eDoorType.Custom, currentFloorGoalDoorDesign );
				GameViewController.GetInstance().GetMapView().GetStartDoorView().PlayAnimation( DoorView.eAnim.Close, null );
			}
			else
			{
				GameViewController.GetInstance().GetMapView().GetStartDoorView().SetDoorType( DoorView.eDoorType.Normal, 0 );
				GameViewController.GetInstance().GetMapView().GetStartDoorView().PlayAnimation( DoorView.eAnim.Close, null );
			}

			// 特殊ドアゴールになるかどうか
			GameViewController.GetInstance().GetMapView().GetGoalDoorView().GetTextView().SetEnabledExitText(
				player.GetCurrentFloor() >= GetCurrentFloorMax() && string.IsNullOrEmpty( player.specialFloorID ) );

			// A select door overrides the type chosen above with SelectDoor and replaces the label
			// with localized text.
			if( isActiveSelectDoor == true )
			{
				GameViewController.GetInstance().GetMapView().GetGoalDoorView().SetDoorType( DoorView.eDoorType.SelectDoor, 0 );
				GameViewController.GetInstance().GetMapView().GetGoalDoorView().PlayAnimation( DoorView.eAnim.Close, null );
				string selectDoorName = LocalizedStringManager.GetInstance().getLocalizedString( "Game_DoorText_003" );
				GameViewController.GetInstance().GetMapView().GetGoalDoorView().GetTextView().SetDoorText( selectDoorName );
				// The same label is written again in a delayed action built from
				// DEFAULT_DAMAGE_RANGE_RATE_4, so the select-door text is what shows after that
				// delay as well.
				QUABERENActionDelay.Action( DEFAULT_DAMAGE_RANGE_RATE_4 ).Play( () => 
				{
                    GameViewController.GetInstance().GetMapView().GetGoalDoorView().GetTextView().SetDoorText( selectDoorName );
				} );
			}
        }
        #endregion

        #region 背景設定準備
        // 背景表示更新
		GameViewController.GetInstance().GetGameBGRoot().UpdateBGCameraSetting( theme );

        // The master-data background name is only a default. A floor-design background name
        // replaces it below.
        string bgName = dMasterData.GetCurrentFloorBottomBG( player.GetCurrentFloor(), player.floorType, player.specialFloorID );
        #endregion

        #region 背景設定
        // The start door is clipped except on reloads. The goal side is clipped when a goal or
        // select door exists.
        bool isClippingStartDoor = ( isReloadFloor == false );
        bool isClippingGoalDoor = ( isActiveGoalDoor == true || isActiveSelectDoor == true );
        // A floor design with a background name replaces the name and both clipping flags at once.
        if( floorDesignSaveData != null && string.IsNullOrEmpty( floorDesignSaveData.bgName ) == false )
        {
            bgName = floorDesignSaveData.bgName;
            isClippingStartDoor = floorDesignSaveData.isClippingStartDoor;
            isClippingGoalDoor = floorDesignSaveData.isClippingGoalDoor;
        }
        GameViewController.GetInstance().UpdateRenderBottomBGObject( 
            bgName,
            startDoorPosition,
            goalDoorPosition,
            isClippingStartDoor,
            isClippingGoalDoor );
        #endregion

		#region 各環境フィールド効果の設定
		// Field-effect slots 0 through 9 are checked. A slot is applied only when the player's
		// unique data holds a non-empty effect name under that slot's key.
		for( int i = 0; i < 10; i++ )
		{
			string effectKey = GameSkillFunctions.GetInstance().GetFieldEffectKey( i );
			string effectName = player.status.GetUniqueDataDictionaryStringValue( effectKey );
			if( string.IsNullOrEmpty( effectName ) == false )
			{
				GameViewController.GetInstance().SetFieldEffect( effectName, effectKey );
			}
		}
		#endregion

        #region 特殊フロア演出設定
        // The floor design can blank the start door label, and both the goal door label and its
        // exit label, by setting them to null.
        if( floorDesignSaveData != null )
        {
            if( floorDesignSaveData.isActiveStartDoor == false )
            {
                DoorTextView doorTextView = GameViewController.GetInstance().GetGameUIView().GetStartDoorTextView();
                if( doorTextView != null ) doorTextView.SetDoorText( null );
            }
            if( floorDesignSaveData.isActiveGoalDoor == false )
            {
                DoorTextView doorTextView = GameViewController.GetInstance().GetGameUIView().GetGoalDoorTextView();
                if( doorTextView != null )
                {
                    doorTextView.SetDoorText( null );
                    doorTextView.SetExitDoorText( null );
                }
            }
        }
        if( floorDesignSaveData != null && floorDesignSaveData.isActiveMapObject == false )
        {
            // Hides regular map objects when the floor design turns them off.
            GameViewController.GetInstance().GetMapView().SetActiveMapObject( false );
        }
        if( floorDesignSaveData != null && floorDesignSaveData.isActiveMapSpecialObject == false )
        {
            // Hides special map objects when the floor design turns them off.
            GameViewController.GetInstance().GetMapView().SetActiveMapSpecialObject( false );
        }
        if( floorDesignSaveData != null )
        {
            // Floor panels may be shown again after the map objects are hidden, when the design
            // wants the panels kept. A design with panels turned off hides them, whatever the map
            // object setting is.
            if( floorDesignSaveData.isActiveMapObject == false && floorDesignSaveData.isActiveFloorPanel == true )
            {
                GameViewController.GetInstance().GetMapView().SetActiveAllFloorPanel( true );
            }
            if( floorDesignSaveData.isActiveFloorPanel == false )
            {
                GameViewController.GetInstance().GetMapView().SetActiveAllFloorPanel( false );
            }
        }
        if( floorDesignSaveData != null && floorDesignSaveData.isActiveStartDoorObject == false ) 
        {
            // Hides the start door object itself when the floor design turns it off, beyond
            // blanking its label.
            GameViewController.GetInstance().GetMapView().GetStartDoorView().gameObject.SetActive( false );
        }
        if( floorDesignSaveData != null && floorDesignSaveData.isResetClipping == true ) 
        {
            // Runs after UpdateRenderBottomBGObject, so it resets the clipping just set for this
            // floor.
            GameViewController.GetInstance().ResetRenderBottomBGParameter();
        }
        if( floorDesignSaveData != null && string.IsNullOrEmpty( floorDesignSaveData.effectPrefabName ) == false ) 
        {
            // A background effect plays only when both the prefab name and the animation name are
            // set.
            if( string.IsNullOrEmpty( floorDesignSaveData.effectAnimName ) == false )
            {
                GameViewController.GetInstance().PlayGameBGEffect(  floorDesignSaveData.effectPrefabName, floorDesignSaveData.effectAnimName, floorDesignSaveData.effectAddRenderQueue );
            }
        }
        #endregion

        #region 特殊フロア演出設定(下の背景サンプル
        if( floorDesignSaveData != null && string.IsNullOrEmpty( floorDesignSaveData.bgName ) == false ) 
        {
            // The bottom background is moved straight to the design's Y position, with 0.0f as the
            // time argument and linear easing.
            GameViewController.GetInstance().MoveToBottomBGObject( floorDesignSaveData.bgPosY, 0.0f, iTween.EaseType.linear );
        }
        #endregion

		#region ドラッグ経路履歴のクリア処理
        // The drag path is cleared unless a charge resume is pending or the floor is reloading.
        // The resurrection placement above has already read the path, so clearing it here does not
        // affect it.
        if( isResumeChargePlayerRequest == false && isReloadFloor == false )
        {
            SetCurrentDragIndexArray( null );
        }
        #endregion

        #region 隠し壁と配管オブジェクトのセッティング
        // 一旦隠す
        DungeonWallView currentDungeonWallView = GameViewController.GetInstance().GetMapView().GetDungeonWallView();
        // Re-applies the stored wall state and wall index to the current wall view, if the map has
        // one.
        if( currentDungeonWallView != null ) currentDungeonWallView.SetActiveWall( _isActiveDungeonWall, false, 0.0f, _dungeonWallIndex );

        // ルーフレイヤーのオブジェクト
        SetActiveSubTypeObjectsWithGroup( TileInfo.eSubType.Pipe, -1, false );
        #endregion

        #region 配置後の処理
        // 無視するタイル情報をクリア
        ClearIgnoreTileIndexList();

        // すでに再生したイベントIDをクリア
        ClearAlreadyPlayedEventID();

		// アイテムを拾ったらはやした状態をなくしていく
		hideItemIndexList.Clear();

        // プレイヤーの戦闘情報をリセットする
        ResetPlayerBattleInfo();

        // トラップピットリストの更新
        UpdateTrapPitfallViewList();

        // 成長モンスターリストの更新
        UpdateGrowUpMonsterList();

        // 成長モンスターのアニメーションを最後にする
        ResetGrowUpMonsterAnimation();

        // 死に戻りで必ず再生しないといけないカウント時間などの調整
        UpdateNecessaryShowGuideUpdateCountdown();

        {
            // 移動済みのタイルのアニメーションを再生する
            if( isResurrection == true )
            {
                // On resurrection, each tile the player already moved over replays its animation.
                // IsMovedTile takes (column, row), while PlayTileAnimation takes (row, column).
                for( int i = 0; i < maxRow; i++ )
                {
                    for( int j = 0; j < maxColum; j++ )
                    {
                        if( IsMovedTile( new Vector2( j, i ) ) == true )
                        {
                            GameViewController.GetInstance().GetMapView().PlayTileAnimation( i, j, true );
                        }
                    }
                }

                // The player index holds the column in x and the row in y, so the tile is read as
                // [y, x].
                Vector2 targetBattleIndex = player.status.GetCurrentIndex();
                TileInfo centerTileInfo = currentMapData[ (int)targetBattleIndex.y, (int)targetBattleIndex.x ];

                // トップオブジェクトの設定
                if( centerTileInfo.subType == TileInfo.eSubType.Roof || centerTileInfo.subType == TileInfo.eSubType.Pipe )
                {
                    // When the player stands under a roof or pipe, that group's top object is
                    // hidden. For pipes, that group's objects are also activated, after all pipes
                    // were hidden above.
                    GameViewController.GetInstance().GetMapView().SetActiveSubTypeTopObjectWithGroup( centerTileInfo.subType, centerTileInfo.subTypeGroupID, false, false );
                    if( centerTileInfo.subType == TileInfo.eSubType.Pipe )
                    {
                        SetActiveSubTypeObjectsWithGroup( centerTileInfo.subType, centerTileInfo.subTypeGroupID, true );
                    }
                }
            }
            
            // Clears per-floor drop animation and dead-monster state so nothing from the previous
            // floor carries over.
            playDropObjectAnimationCounter = 0;
            isPlayBossDropObjectAnimation = false;
            deadMonsterDamageInfo.Clear();
            _metamorphosisEscapeMonsterList.Clear();

            // 宝箱レアアイテム配置
            if( isLoadSaveData == false )
            {
                // Random items are placed on fresh floors and reloads, but not on save-data loads.
                DeployRandomItem();
            }

            // ロードしたらカウントを増やす
            if( isReloadFloor == false )
            {
                // The load count grows for fresh floors and save-data loads, but not for reloads.
                _loadFloorCount++;
            }

            // リロード時限定でボスのレベルを変更する
            if( isReloadFloor == true && currentMonsterStatusArray != null && currentMonsterStatusArray.Length > 0 )
            {
                // Only on a reload, each boss that is not a takeover monster is set to
                // bossMonsterLevel (1 by default) and plays the expand animation with 0.0f as its
                // time argument.
                foreach( GameEnemyStatus status_lv in currentMonsterStatusArray )
                {
                    if( status_lv.type == MonsterMasterData.eType.Boss && status_lv.isTakeoverStatus == false )
                    {
                        status_lv.UpdateMonsterLevel( bossMonsterLevel, true );
                        GameSkillFunctions.GetInstance().PlayBossExpandAnimation( status_lv.floorMonsterID, 0.0f );
                    }
                }
            }

        }
        #endregion
	}
}
