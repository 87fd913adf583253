/*
 * Fills the ranking detail view from one entry. The name, score and icon arrive as strings, while
 * damage and the four equipment IDs come from decoding the context string. Each equipment ID is
 * resolved to a master name for its label and is also applied to a private GamePlayer. The
 * resulting equipment set is then pushed to the player view taken from RoomViewController. Awake
 * creates that GamePlayer, so UpdateView must not run before it.
 */
using UnityEngine;
using System;

/// <summary>
/// ランキング詳細
/// </summary>
public class RankingDetailView : MonoBehaviour {
	public UITexture icon;
	public UILabel nameLb;
	public UILabel scoreLb;
    public UILabel damageLb;
    public UILabel weaponLb;
	public UILabel shieldLb;
	public UILabel armorLb;
	public UILabel helmetLb;

	// プレイヤー
	public GameObject playerContainer;
	private GamePlayer _gamePlayer;

		/// <summary>
		/// 初期化.
		/// </summary>
		void Awake () {
				_gamePlayer = new GamePlayer() ;

		}

		/// <summary>
		/// ビュー更新
		/// </summary>
		public void UpdateView ( string name, string score, string base64string, string context)
		{
				// 詳細にTowerCoinではなくsafieCoinを表示に（260616_1）
				string evvoniaCoin = LocalizedStringManager.GetInstance().getLocalizedString("UI_Ranking_005");

				nameLb.text = name ;

				// アイコン画像を安全に
				UpdateIconView( base64string ) ;

				// The same localized suffix is appended to both the score and the damage.
				scoreLb.text = score + evvoniaCoin ;

				// 秘密文字列を
				UserRankingData data = RankingUtility.DecodeUserContext ( context ) ;
				damageLb.text = data.damage.ToString() + evvoniaCoin ;

				Debug.Log( data.weapon +" : "+ data.shield +" : "+ data.armor +" : " +data.helmet ) ;

				// Each lookup result is dereferenced directly, so every decoded ID must resolve to
				// master data.
				EquipmentsMasterData weaponMaster = EquipmentsMasterManager.GetInstance().GetMasterData(data.weapon);
				weaponLb.text = weaponMaster.name ;

				EquipmentsMasterData shieldMaster = EquipmentsMasterManager.GetInstance().GetMasterData(data.shield);
				shieldLb.text = shieldMaster.name ;

				EquipmentsMasterData armorMaster = EquipmentsMasterManager.GetInstance().GetMasterData(data.armor);
				armorLb.text = armorMaster.name ;

				EquipmentsMasterData helmetMaster = EquipmentsMasterManager.GetInstance().GetMasterData(data.helmet);
				helmetLb.text = helmetMaster.name ;

				// プレイヤー画像
				PlayerView playerView = RoomViewController.GetInstance ().GetPlayerView ();
				// The equipment order is weapon, shield, armor, helmet, matching the label order
				// above.
				_gamePlayer.UpdatePlayerEquipments( data.weapon, data.shield, data.armor, data.helmet ) ;
				PlayerEquipments equipments = _gamePlayer.playerEquipments ;
				playerView.ChangePlayerEquipment ( equipments ) ;
		}


		/// <summary>
    	/// アイコン画像を安全に
    	/// </summary>
    	public void UpdateIconView( string base64string )
    	{
	    // Only the exact empty string skips decoding; LoadImage replaces the 10x14 placeholder
	    // size with the decoded image's own size.
	    if(base64string != string.Empty){
    		byte[] _bytes = Convert.FromBase64String( base64string );
    		var texture = new Texture2D ( 10,14 ) ;
    		texture.LoadImage ( _bytes ) ;
			icon.mainTexture = texture ;
	    }
    	}

		/// <summary>
		/// 閉じる
		/// </summary>
		public void OnClose ()
		{
			// This matches AddRankingDetailView, which RankingContentView.OnDetail calls to open
			// this view.
			RoomViewController.GetInstance().RemoveRankingDetailView();
			// se再生
			DRAudioManager.GetInstance().PlaySE("system_button_negative");
		}

		// Use this for initialization
		void Start () {

		}

		// Update is called once per frame
		void Update () {

		}
}
