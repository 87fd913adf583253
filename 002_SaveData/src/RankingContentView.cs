using UnityEngine;
using System;

/*
* @memo class    : ランキングビュー
* @memo function : RankingContentViewを 継承したページを作って,  cell3 cell2 cell2で UpdateView
                 :  UIButtonmessageのメソッドを作って AddContentView
*/


/// <summary>
/// ランキング ViewCell
/// </summary>
public class RankingContentView : MonoBehaviour {
	// --------------------------------------------------------------------------------
	// Editer 上
	// -------------------------------------------------------------------------------
	public UITexture icon;
	public UILabel rankLb;
	public UILabel nameLb;
	public UILabel scoreLb;
	public RankingItemInfo info;

	void Awake () {}

	/// <summary>
	/// icon更新
	/// </summary>
	public void UpdateIconView ( string base64string )
	{
		// An empty string keeps the current icon.
		if(base64string != string.Empty){
			byte[] _bytes = Convert.FromBase64String( base64string );
			// The 10x14 size is only a placeholder, because LoadImage resizes the texture to the
			// decoded image.
			var texture = new Texture2D ( 10,14 ) ;
			texture.LoadImage ( _bytes ) ;
			icon.mainTexture = texture ;
		}

	}

	/// <summary>
	/// 詳細ボタン
	/// </summary>
	public void OnDetail () {
		// Requires info to be assigned before the detail button is pressed.
		RoomViewController.GetInstance().AddRankingDetailView( info.name, info.score, info.icon, info.context );

		// se再生
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
	}

		void Start () {
		}

		void Update () {
		}
}
