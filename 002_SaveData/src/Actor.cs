/*
 * Builds and drives one scripted on-screen actor, either an NGUI prefab (when the first
 * underscore-separated token of its file name is "ng") or a SpriteStudio prefab. Init picks the
 * kind and the parent layer, then LoadAndCeateObject builds the object tree and fills _obj,
 * _ssObj, _ssView and _ssPartsRoot, which every later command reads. Commands take their numbers
 * as strings and parse them on each call. When hasComplete is "true", a command registers a wait
 * under its event name on MultiEventManager and releases it after a delay equal to the tween time.
 * Dispose destroys the object and gives back the asset-bundle reference taken at load.
 */
using UnityEngine;

public class Actor : MonoBehaviour {
	//プレハブパス
	private const string _ngPrefPath = "Prefabs/Room/AlrelinRoom/";
	private const string _ssPrefPath = "SpriteStudioFiles/Prefab/";
	private const string _playerPrefPath = "Prefabs/Game/Player";

	//制御する実体
	private GameObject		_obj;
	/// <summary>
	/// Added to _obj on the first JumpToWithScale and reused afterwards; iTween sends the jump
	/// update and complete messages to _obj, where this component receives them.
	/// </summary>
	private ActorCallbackForJump _callbackForJump;

	//深度値(to_push_2014/03/20マージ:ランドマーク等のZソートで必要なメンバ)
	private int				_depth;

	//viewの種類
	private bool			_isNGUI = false;
	/// <summary>
	/// Init sets at most one of these two flags. Before Init both are false, so SS-only commands
	/// (animations) and NGUI-only commands (fades) do nothing.
	/// </summary>
	private bool			_isSS = false;

	//SpriteStudio参照
	private GameObject										_ssObj = null;
	private Script_SpriteStudio_DrawManagerView				_ssView = null;
	private Script_SpriteStudio_PartsRoot					_ssPartsRoot = null;
	private Vector3			_initPosition;
	/// <summary>
	/// Stays null for the player and NGUI actors, because they are loaded from Resources; Dispose
	/// decrements the bundle counter only when this path is set.
	/// </summary>
	private string _referenceSSObjectPath = null; //SSプレハブにアクセス出来ない為、プレハブのパスを保存する。

	//プレイヤー専用
	private PlayerView										_playerView; //ここからプレイヤーGameObjectにアクセス
	/// <summary>
	/// Both flags come from the equipped weapon's master data at load time, and
	/// ConvertPlayerAnimName uses them to pick attack and guard variants.
	/// </summary>
	private bool											_isTwoHanded;
	private bool											_isLance;

	private	string			_name = string.Empty;
	private string			_eventname = string.Empty;

	/// <summary>
	/// depth must be an integer string; int.Parse throws on anything else, including an empty
	/// string.
	/// </summary>
	public void Init( string name, string fname, string depth = "0")
	{
		_name = name;
		int depthNum = int.Parse(depth);

		//タイプの分別を行う
		var fileTypes = fname.Split('_');
		
		// The dialog's player panel is the parent of the NGUI room layers and the default parent
		// for SpriteStudio actors.
		GameObject dialogUI = DialogController.GetInstance().dialogUI.playerPannelPref;

		if (fileTypes[0] == "ng")	//NGUIの場合
		{
			_isNGUI = true;
			
			//生成先のオブジェクトを取得し、ソートしたレイヤーのリストを作成
			var dialogLayers = new System.Collections.Generic.List<GameObject>();
			// Each Insert uses a fixed index, so this relies on the layer children appearing in
			// transform order 00 to 04; a layer met before a lower-numbered one makes Insert run
			// past the list's end.
			foreach (Transform child in dialogUI.transform) {
				if( child.gameObject.name == "room_layer_00" ) dialogLayers.Insert( 0, child.gameObject );
				if( child.gameObject.name == "room_layer_01" ) dialogLayers.Insert( 1, child.gameObject );
				if( child.gameObject.name == "room_layer_02" ) dialogLayers.Insert( 2, child.gameObject );
				if( child.gameObject.name == "room_layer_03" ) dialogLayers.Insert( 3, child.gameObject );
				if( child.gameObject.name == "room_layer_04" ) dialogLayers.Insert( 4, child.gameObject );
			}
			
			//デプス値によってレイヤーを振り分ける
			if( depthNum < 100 ) LoadAndCeateObject( fname, dialogLayers[0], depthNum );
			if( depthNum >= 100 && depthNum < 200 ) LoadAndCeateObject( fname, dialogLayers[1], depthNum - 100 );
			if( depthNum >= 200 && depthNum < 300 ) LoadAndCeateObject( fname, dialogLayers[2], depthNum - 200 );
			if( depthNum >= 300 && depthNum < 400 ) LoadAndCeateObject( fname, dialogLayers[3], depthNum - 300 );
			if( depthNum >= 400 ) LoadAndCeateObject( fname, dialogLayers[4], depthNum - 400 );
		}
		else	//SpriteStudioの場合
		{
			_isSS = true;
			// The parent passed here is only a default, since LoadAndCeateObject may replace it
			// while in GameState.
			LoadAndCeateObject(fname,dialogUI,depthNum);			//Actorを生成。

		}

		// The raw depth is stored, not the per-layer remainder, so GetDepth returns 250 for the
		// example above.
		_depth = depthNum;
	}
	
	//ダイアログ上にActorを生成
	//NGUIは原則ダイアログ上に生成する方針
	private void LoadAndCeateObject(string name, GameObject layer ,int depth )
	{
		//NGUIなら、UIDepthを変更できる。
		if (	_isNGUI	)
		{
			//テンプレート生成
			GameObject tmp_Object = FileUtility.LoadResource( _ngPrefPath + name ) as GameObject;
			
			//対象のレイヤーに生成 NGUIの場合はゲームオブジェクトを2重にするだけ
			_obj = NGUITools.AddChild( layer, tmp_Object );

			// Only direct children are offset, so sprites nested deeper keep their prefab depth.
			foreach( Transform child in _obj.transform) {
				var childObject = child.gameObject;
				var sprite = childObject.GetComponent<UISprite>();
				if( sprite != null ) {
					sprite.depth = sprite.depth + depth;
				}
			}
		}
		//NGUI以外は原則GameViewに生成する方針(ゲーム画面にダイアログ中の描画を持ち込む)
		else
		{
			//GameStateを直に取りに行くと、DialogState中に読み込む場合がうまくいかないので
			//App.GetCurrentSubState()経由で取りに行くように変更
			string subStateName = string.Empty;
			// Outside an active sub-state, subStateName stays empty and the actor is treated as a
			// dialog actor.
			if( (App.GetInstance() != null) && ( App.GetInstance().GetCurrentSubState() != null) )
			{
				subStateName = App.GetInstance().GetCurrentSubState().name;
			}

			if( subStateName == "GameState" )
			{
				// In GameState the actor goes under the game view, or under its direct child named
				// "Camera" if there is one.
				layer = GameViewController.GetInstance().gameObject;
				foreach( Transform child in layer.transform) {
					var childObject = child.gameObject;
					if( childObject.name == "Camera" ) layer = childObject;
				}

				//部屋の専用のカメラに追加(yamadaroom.ngのprefabを使用するのは部屋だけ)
				if( name == "yamadaroom" )
				{
					// This name is sent back to the dialog panel even in GameState, and below it
					// keeps scale 1 and uses the GEOMETRY queue.
					layer = DialogController.GetInstance().dialogUI.playerPannelPref;
				}
			}

			//ssdeployの親オブジェクトを作成（親オブジェクトは毎回生成する）
			GameObject parentSSObj = new GameObject(name+"_base");
			_obj = NGUITools.AddChild( layer, parentSSObj ); //Actor
			
			//SSDrawManagerViewを追加
			_ssView = _obj.AddComponent<Script_SpriteStudio_DrawManagerView>();
			//MeshFilterを追加
			_obj.AddComponent<MeshFilter>();
			//MeshRendererを登録する
			_obj.AddComponent<MeshRenderer>();

			//テンプレート生成
			GameObject tmp_Object = null;

			if (	subStateName == "GameState") {
				// Non-room actors in GameState are scaled by 5 in x and y, which also affects how
				// their tween targets appear on screen.
				if( name != "yamadaroom" ) _obj.transform.localScale = new Vector3 ( 5f, 5f, 1f );
				//SpriteStudioファイルを開く(プレハブ化したモノを取得する)
				if( name == "player" ){
					// The player prefab comes from Resources and is not reference-counted, so
					// _referenceSSObjectPath stays null for it.
					tmp_Object = FileUtility.LoadResource( _playerPrefPath ) as GameObject;
				} else {
					_referenceSSObjectPath = _ssPrefPath + name;
					// The bundle manager counts references per key "Actor_" plus the path, and
					// Dispose must pass the same key, for example
					// "Actor_SpriteStudioFiles/Prefab/cat" for name "cat".
					tmp_Object = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject( _ssPrefPath + name, "Actor_" + _referenceSSObjectPath );
				}
			} else if( name == "player" ){
				tmp_Object = FileUtility.LoadResource( _playerPrefPath ) as GameObject;
			} else {
				_referenceSSObjectPath = _ssPrefPath + name;
				tmp_Object = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject( _ssPrefPath + name, "Actor_" + _referenceSSObjectPath );
			}

			//対象のレイヤーに生成（追加）
			_ssObj = NGUITools.AddChild( _obj, tmp_Object );		//node
			
			// A depth of 0 means "not given", so a real depth of 0 can't be requested and the
			// manager's automatic value is used instead.
			if(depth == 0) depth =  ActorManager.GetInstance().autoDepth;			//未入力なら自動デプス値を受け取る

			if( name != "player" )
			{
				_ssPartsRoot = _ssObj.GetComponent<Script_SpriteStudio_PartsRoot>();
				// Collider setup runs 0.1 seconds later. The null check skips it if Dispose has
				// cleared _ssObj in the meantime, and only a direct child named "Collider" is
				// changed.
				QUABERENActionDelay.Action( 0.1f ).Play (() => {
					if(_ssObj!=null)
					{
						foreach( Transform child in _ssObj.transform) {
							var childObject = child.gameObject;
							if( childObject.name == "Collider" )
							{
								var thisCollider = childObject.GetComponent<BoxCollider>();
								thisCollider.isTrigger = true;
								// The box is made a trigger and stretched to 300 along z, while x
								// and y keep their prefab size.
								thisCollider.size = new Vector3( thisCollider.size.x, thisCollider.size.y, 300f);
							}
						}
					}
				});
			}
			else	//for player.
			{
				// The player view is built from the saved equipment names, and GetMasterData is
				// given the weapon name to set the two-handed and lance flags.
				_playerView = _ssObj.GetComponent<PlayerView>();
				_playerView.InitPlayerView();

				//装備変更
				string wepon = SaveDataManager.GetInstance().PlayerParams.weapon;
				string shiled = SaveDataManager.GetInstance().PlayerParams.shield;
				string armor = SaveDataManager.GetInstance().PlayerParams.armor;
				string helmet = SaveDataManager.GetInstance().PlayerParams.helmet;
				EquipmentsMasterData masterEquipData = EquipmentsMasterManager.GetInstance().GetMasterData( wepon );
				_isTwoHanded = masterEquipData.isTwoHanded;
				_isLance = (masterEquipData.sort=="lance");
				
				//装備アニメ情報選択のために、装備情報を文字列から取得
				GamePlayer gameplayer = new GamePlayer();
				gameplayer.UpdatePlayerEquipments( wepon, shiled, armor, helmet );
				PlayerEquipments playerEquipments = gameplayer.playerEquipments;
				
				_playerView.ChangePlayerEquipment( playerEquipments );
				var sSParts = _playerView.GetComponentsInChildren<Script_SpriteStudio_PartsRoot>();
				// The first SpriteStudio parts root under the player view drives the player's
				// animations, so the equipment must be applied before this lookup.
				_ssPartsRoot = sSParts[0];
				// The search starts at PlayerView's own object and walks upward, so it finds the
				// draw manager added to _obj above unless the player prefab carries its own.
				_ssView = _playerView.GetComponentInParent<Script_SpriteStudio_DrawManagerView>();
			}

			//言語情報を取得
			string lang = LangInfo.Lang;
			
			//日本語以外なら、設定済みのアニメを言語別のアニメとして再生し直す
			if( !string.IsNullOrEmpty(lang) &&
			   lang != "JP" &&
			   _ssPartsRoot != null &&
			   _ssPartsRoot.SpriteStudioDataReferenced != null &&
			   _ssPartsRoot.SpriteStudioDataReferenced.ListInformationAnimation != null &&
			   _ssPartsRoot.AnimationNo >= 0 &&
			   _ssPartsRoot.AnimationNo < _ssPartsRoot.SpriteStudioDataReferenced.ListInformationAnimation.Length )
			{
				// The animation that is already set is replayed by name, so PlaySSAnimation can
				// switch it to the current language's variant while keeping its play count.
				string animName = _ssPartsRoot.SpriteStudioDataReferenced.ListInformationAnimation[ _ssPartsRoot.AnimationNo ].Name;
				PlaySSAnimation( animName, _ssPartsRoot.PlayTimes );
			}
			
			//描画をゲームビューで行うように変更
			if( subStateName == "GameState" )
			{
				// GameState actors draw in the transparent queue except the room, which draws as
				// geometry, the same queue dialog actors use.
				_ssView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;
				if( name == "yamadaroom"  )
				{
					_ssView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.GEOMETRY;
				}
			}
			else
			{
				_ssView.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.GEOMETRY;
			}
			
			//もう使わないので、削除。
			//これをしておかないと、GetComponentInChildren<Script_SpriteStudio_PartsRoot>()で拾われてしまう
			if( parentSSObj != null ) {
				// The template would otherwise stay in the scene as a separate object.
				Destroy( parentSSObj );
				parentSSObj = null;
			}
			
			//描画深度をセット
			_ssView.OffsetDrawQueue = depth; //(to_push_2014/03/20マージ:SSアクターへのデプス付与)
		}
	}

	/// <summary>
	/// Changes the first UISprite found in _obj or its children and resizes it to the new sprite's
	/// pixel size; an actor with no UISprite throws here.
	/// </summary>
	public void SetItemImage( string icon)
	{
		if( _obj != null )
		{
			var iSprites		= _obj.GetComponentsInChildren<UISprite>();
			iSprites[0].spriteName = icon;
			iSprites[0].MakePixelPerfect();
		}
	}

	public void SetPosition( string x, string y)
	{
		if( _obj != null )
		{
			// Running tweens are stopped first, otherwise a move in progress would overwrite the
			// new position on its next update.
			iTween.Stop( _obj );
			_obj.transform.localPosition = new Vector3( float.Parse(x), float.Parse(y), 0f );
		}
	}

	public void SetScale( string x, string y)
	{
		if( _obj != null )
		{
			iTween.Stop( _obj );
			_obj.transform.localScale = new Vector3( float.Parse(x), float.Parse(y), 1f );
		}
	}

	public void SetRotation( string z )
	{
		if( _obj != null )
		{
			// Only z is replaced, so any x and y rotation the actor already has is kept.
			iTween.Stop( _obj );
			// The given number is the angle about z in degrees, as RotateTo takes it.
			_obj.transform.localRotation = Quaternion.Euler( _obj.transform.localEulerAngles.x, _obj.transform.localEulerAngles.y, float.Parse(z) );
		}
	}

	public void SetActorActive( bool active )
	{
		if( _obj != null )
		{
			_obj.SetActive( active );
		}
	}
	
	/// <summary>
	/// Returns "0" once the actor is disposed or never loaded; the number is formatted with the
	/// current culture, like the float.Parse calls that read such values back.
	/// </summary>
	public string GetPositionX()
	{
		if( _obj != null )
		{
			Vector3 pos = _obj.transform.localPosition;
			return pos.x.ToString(); 	
		}
		return "0";
	}

	public string GetPositionY()
	{
		if( _obj != null )
		{
			Vector3 pos = _obj.transform.localPosition;
			return pos.y.ToString();		
		}
		return "0";
	}

	/// <summary>
	/// speed is the tween time in seconds. An animation started here uses play count 0, the same
	/// value PlayAnimation passes for looping.
	/// </summary>
	public void MoveTo( string eventname, string x, string y, string animeID, string speed, string hasComplete = "false" )
	{
		_eventname = eventname;
		if( animeID != string.Empty && _isSS == true )
		{
			PlaySSAnimation( animeID, 0 );
		}

		float scale = 1f;
		
		if( hasComplete == "true" )
		{
			MultiEventManager.GetInstance().AddWait( _eventname );
			// The event name is copied so that a later command that changes _eventname still
			// releases this wait.
			string waitName = _eventname;
			// The wait is released by a separate timer of the same length, not by the tween
			// itself, so it is released even when there is no object to move.
			QUABERENActionDelay.Action( float.Parse(speed) ).Play (() => {
				MultiEventManager.GetInstance().ResetWait( waitName );
			});
		}

		if( _obj != null )
		{
			iTween.MoveTo( _obj , iTween.Hash ( "x" , float.Parse(x) * scale,
		                                  "y" , float.Parse(y) * scale,
		                                  "time" , float.Parse(speed),
		                                  "islocal", true,
		                                  "easetype", iTween.EaseType.linear)      );
		}
	}

	/// <summary>
	/// Moves along a jump arc by driving a 0-to-1 value over speed seconds and letting the callback
	/// component on _obj turn it into a position, with an optional scale tween running alongside.
	/// </summary>
	public void JumpToWithScale( string eventname, string x, string y, string sX, string sY, string h, string animeID, string speed, string hasComplete = "false" )
	{
		_eventname = eventname;
		if( animeID != string.Empty && _isSS == true )
		{
			PlaySSAnimation( animeID, 0 );
		}
		
		float scale = 1f;
		
		if( hasComplete == "true" )
		{
			MultiEventManager.GetInstance().AddWait( _eventname );
			QUABERENActionDelay.Action( float.Parse(speed) ).Play (() => {
				OnCompleteMove( eventname );
			});
		}
		
		if( _obj != null )
		{
			// The scale tween starts only when both sX and sY are given; otherwise the current
			// scale is kept.
			if( !string.IsNullOrEmpty( sX ) && !string.IsNullOrEmpty( sY ) )
			{
				iTween.ScaleTo( _obj , iTween.Hash ( "x" , float.Parse(sX) * scale,
					                                  "y" , float.Parse(sY) * scale,
					                                  "time" , float.Parse(speed),
					                                  "islocal", true,
					                                  "easetype", iTween.EaseType.linear)      );
			}
			// The start point is read from the current local position, so a jump issued during
			// another move starts from wherever the actor is at that moment.
			if ( _callbackForJump == null )
			{
				_callbackForJump = _obj.AddComponent<ActorCallbackForJump>();
			}
			_callbackForJump.targetGameObject = _obj;
			_callbackForJump.jumpStartX = _obj.transform.localPosition.x;
			_callbackForJump.jumpEndX = float.Parse(x) * scale;
			_callbackForJump.jumpStartY = _obj.transform.localPosition.y;
			_callbackForJump.jumpEndY = float.Parse(y) * scale;
			_callbackForJump.jumpHeight = float.Parse(h) * scale;
			iTween.ValueTo( _obj, iTween.Hash( "from" , 0f,
			                                   "to" , 1f,
			                                   "time" , float.Parse(speed),
			                                   "onupdatetarget" , _obj,
			                                   "onupdate", "tweenOnUpdateForJumpMove",
			                                   "oncompletetarget" , _obj,
			                                   "oncomplete", "tweenOnCompleteForJumpMove",
			                                   "easetype", iTween.EaseType.linear ) );
		}
	}

	private void OnCompleteMove( string eventname )
	{
		MultiEventManager.GetInstance().ResetWait( eventname );
	}

	/// <summary>
	/// When a wait is requested, the delayed callback snaps to the exact target scale through
	/// SetScale, which also stops the tween, before it releases the wait.
	/// </summary>
	public void ScaleTo( string eventname, string x, string y, string animeID, string speed, string hasComplete = "false" )
	{
		_eventname = eventname;
		if( animeID != string.Empty  && _isSS == true )
		{
			PlaySSAnimation( animeID, 0 );
		}
		
		float scale = 1f;

		if( hasComplete == "true" )
		{
			MultiEventManager.GetInstance().AddWait( _eventname );
			QUABERENActionDelay.Action( float.Parse(speed) ).Play (() => {
				SetScale( x , y );
				OnCompleteScale( eventname );
			});
		}

		if( _obj != null )
		{
			iTween.ScaleTo( _obj , iTween.Hash ( "x" , float.Parse(x) * scale,
		                                      "y" , float.Parse(y) * scale,
		                                      "time" , float.Parse(speed),
		                                      "islocal", true,
		                                      "easetype", iTween.EaseType.linear)      );
		}
	}

	private void OnCompleteScale( string eventname )
	{
		MultiEventManager.GetInstance().ResetWait( eventname );
	}

	/// <summary>
	/// With loop "true" iTween keeps repeating the rotation; neither form registers a wait, so
	/// events can't block on a rotation.
	/// </summary>
	public void RotateTo( string eventname, string z, string speed, string loop )
	{
		_eventname = eventname;
		if( _obj != null )
		{
			if ( loop == "true" )
			{
				iTween.RotateTo( _obj , iTween.Hash ( "z" , float.Parse(z),
				                                  "time" , float.Parse(speed),
				                                  "islocal", true,
				                                  "looptype" , iTween.LoopType.loop,
				                                  "easetype", iTween.EaseType.linear)      );
			}
			else
			{
				iTween.RotateTo( _obj , iTween.Hash ( "z" , float.Parse(z),
				                                  "time" , float.Parse(speed),
				                                  "islocal", true,
				                                  "easetype", iTween.EaseType.linear)      );
			}
		}
	}

	public void FadeIn( string eventname, string speed, string hasComplete = "false" )
	{
		// The check comes before the wait is registered, so a fade on a SpriteStudio actor never
		// blocks its event.
		if ( _isNGUI == false )
		{
			return;
		}
		
		_eventname = eventname;
		if( hasComplete == "true" )
		{
			MultiEventManager.GetInstance().AddWait( _eventname );
			QUABERENActionDelay.Action( float.Parse(speed) ).Play (() => {
				OnCompleteFadeIn( eventname );
			});
		}

		if( _obj != null )
		{
			foreach( Transform child in _obj.transform) {
				var childObject = child.gameObject;
				var sprite = childObject.GetComponent<UISprite>();
				if( sprite != null ) {
					// Each sprite is set fully transparent first, so a fade-in always runs from 0
					// to 1, whatever alpha it had before.
					sprite.alpha = 0f;
					TweenAlpha.Begin( childObject, float.Parse(speed), 1f );
				}
			}
		}
	}

	private void OnCompleteFadeIn( string eventname )
	{
		MultiEventManager.GetInstance().ResetWait( eventname );
	}

	public void FadeOut( string eventname, string speed, string hasComplete = "false" )
	{
		if ( _isNGUI == false )
		{
			return;
		}
		
		_eventname = eventname;
		if( hasComplete == "true" )
		{
			MultiEventManager.GetInstance().AddWait( _eventname );
			QUABERENActionDelay.Action( float.Parse(speed) ).Play (() => {
				OnCompleteFadeOut( eventname );
			});
		}

		if( _obj != null )
		{
			foreach( Transform child in _obj.transform) {
				var childObject = child.gameObject;
				var sprite = childObject.GetComponent<UISprite>();
				if( sprite != null ) {
					// Unlike FadeIn, the alpha is not reset, so the fade runs from each sprite's
					// current alpha to 0.
					TweenAlpha.Begin( childObject , float.Parse(speed), 0f );
				}
			}
		}
	}

	private void OnCompleteFadeOut( string eventname )
	{
		MultiEventManager.GetInstance().ResetWait( eventname );
	}

	/// <summary>
	/// A loop of "true" maps to play count 0 and anything else to 1; the player's names are first
	/// remapped to match the equipped weapon.
	/// </summary>
	public void PlayAnimation( string animeID, string loop)
	{
		if( animeID != string.Empty && _isSS == true )
		{
			int playTime = 1;
			if( loop == "true" )
			{
				playTime = 0;
			}
			if ( _playerView != null ) animeID = ConvertPlayerAnimName( animeID );
			PlaySSAnimation( animeID, playTime );
		}
	}
	
	public void SetAnimationSpeed( string speed )
	{
		if( _ssPartsRoot != null )
		{
			_ssPartsRoot.RateTimeAnimation = float.Parse(speed);
		}
	}
	
	public void PauseAnimation()
	{
		if( _ssPartsRoot != null )
		{
			_ssPartsRoot.AnimationPause( true );
		}
	}
	
	public void ResumeAnimation()
	{
		if( _ssPartsRoot != null )
		{
			_ssPartsRoot.AnimationPause( false );
		}
	}
	
	public void SetDepth( string depth )//to_push_2014/03/20:Actorのデプス付与部分。
	{
		// Only SpriteStudio actors have a parts root, so NGUI actors ignore SetDepth and their
		// stored depth stays as given to Init.
		if( _ssPartsRoot != null && _ssView != null ){
			
			if(_ssView.ArrayListMeshDraw != null){
				//すでに存在するアクターはRenderQueueを再加算
				_ssView.RenderQueueSet(	_ssView.KindRenderQueueBase , int.Parse(depth) );
			}else{
				//データ生成前だったら、今後のRenderQueueGet呼び出し時に自動で読まれる
				_ssView.OffsetDrawQueue = int.Parse(depth);
			}
			
			// The parsed value replaces the stored one, so GetDepth now returns the depth last set
			// here.
			_depth = int.Parse( depth);
			
			if( _name == "yusha" )
			{
				// For this actor name, the player view's own render queue is also set to the base
				// queue value for the current kind plus depth, but only when the kind is a valid
				// index into the value table.
				PlayerView playerView = _ssView.gameObject.GetComponentInChildren<PlayerView>();
				if( playerView != null )
				{
					if( (int)(_ssView.KindRenderQueueBase) < Library_SpriteStudio.DrawManager.ValueKindDrawQueue.Length )
					{
						playerView.SetRenderQueue( Library_SpriteStudio.DrawManager.ValueKindDrawQueue[(int)(_ssView.KindRenderQueueBase)] + int.Parse( depth ) );
					}
				}
			}
		}
	}
	
	//to_push_2014/03/20マージ:デプス取得（Actorの落下で必要）
	public int GetDepth(){
		return _depth;
	}

	//DrawManagerViewを取得
	public Script_SpriteStudio_DrawManagerView GetSSView()
	{
		return _ssView;
	}

	//パーツルートを取得
	public Script_SpriteStudio_PartsRoot GetSsPartsRoot()
	{
		return _ssPartsRoot;
	}
	
	//Actorのゲームオブジェクトを返す
	public GameObject GetActorObj()
	{
		return _obj;
	}

	public GameObject GetActorSsObj()
	{
		return _ssObj;
	}

	public void WaitAnimation()
	{
	}

	//アニメを再生(animeNameはアニメ名、再生回数を引数に渡す。)
	private void PlaySSAnimation( string name, int playTimes )
	{
		if( _ssPartsRoot != null )
		{
			// The name is resolved to a language-specific animation index before playing, so
			// callers always pass the base animation name.
			string lang = LangInfo.Lang;
			int langNo = _ssPartsRoot.AnimationGetLocalizedIndexNo( name, lang );
			
			_ssPartsRoot.AnimationPlay( langNo, playTimes );
		}
	}

	private string ConvertPlayerAnimName( string animName )
	{
		// Two-handed takes precedence in each case: Attack1 with a two-handed lance becomes
		// "AttackSpear_Big_Down", with a one-handed lance "AttackSpear_Down", and with a plain
		// weapon it stays "Attack1".
		if ( animName == PlayerView.eAnim.Attack1.ToString() )
		{
			if ( _isTwoHanded && _isLance )
			{
				return PlayerView.eAnim.AttackSpear_Big.ToString() + "_Down";
			}
			else if ( _isTwoHanded )
			{
				return PlayerView.eAnim.AttackBig.ToString() + "_Down";
			}
			else if ( _isLance )
			{
				return PlayerView.eAnim.AttackSpear.ToString() + "_Down";
			}
			else
			{
				return animName;
			}
		}
		else if ( animName == PlayerView.eAnim.Attack2.ToString() && _isTwoHanded )
		{
			return PlayerView.eAnim.Attack2_Big.ToString();
		}
		else if( animName == PlayerView.eAnim.Defense.ToString() && _isTwoHanded )
		{
				return PlayerView.eAnim.Guard.ToString();
		}
		else
		{
			return animName;
		}
	}

	public void SetSSAnimationLoop( int playTimes )
	{
		// Only the stored play count changes; the current animation is not restarted.
		if( _ssPartsRoot != null )
		{
			_ssPartsRoot.PlayTimes = playTimes;
		}
	}

	//actorの破棄
	public void Dispose()
	{
		if( _obj != null )
		{
			// Tweens are stopped before the object is destroyed, so no iTween callback runs
			// against the destroyed actor.
			iTween.Stop( _obj );
			GameObject.Destroy( _obj );
		}
		_obj = null;
		GameObject.Destroy( _callbackForJump );
		_callbackForJump = null;
		
		_ssObj = null;
		_ssView = null;
		_ssPartsRoot = null;
		_playerView = null;
		
		//SSPrefabへの参照カウンタを減らす。
		if( string.IsNullOrEmpty( _referenceSSObjectPath ) == false )
		{
			// The path is cleared after decrementing, so a second Dispose does not decrement the
			// counter again.
			DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter( _referenceSSObjectPath, "Actor_" + _referenceSSObjectPath );
			_referenceSSObjectPath = null;
		}
	}
}
