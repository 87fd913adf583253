using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class RankingView : MonoBehaviour
{
	private const string rankingContentPrefName = "Prefabs/Room/RankingContent";
	private const string rankingContentSpacePrefName = "Prefabs/Room/RankingContent_Space";

	public GameObject itemContainer;
	public GameObject worldBtn;
	public GameObject friendBtn;
	public GameObject error;
	public UISprite worldBg;
	public UISprite friendBg;
	public UILabel totalUserLb;
	public UISprite winbg1;
	public UISprite winbg2;
	public GameObject clipPannel;

	private List<RankingItemInfo> _itemList = new List<RankingItemInfo>();

	private string _st;
	private string _nd;
	private string _rd;
	private string _th;
	private string _pt;

	private int _maxRank = 50;

	private Action _onCloseButtonCallback;

	public Action onCloseButtonCallback {
		get { return this._onCloseButtonCallback; }
		set { this._onCloseButtonCallback = value; }
	}

	private void Awake()
	{
		_st = LocalizedStringManager.GetInstance().getLocalizedString ("UI_Ranking_001", true);
		_nd = LocalizedStringManager.GetInstance().getLocalizedString ("UI_Ranking_002", true);
		_rd = LocalizedStringManager.GetInstance().getLocalizedString ("UI_Ranking_003", true);
		_th = LocalizedStringManager.GetInstance().getLocalizedString ("UI_Ranking_004", true);
		_pt = LocalizedStringManager.GetInstance().getLocalizedString ("UI_Ranking_005", true);
		if (Screen.height >= 1130 && Screen.width <= 640) {
			float plHeight = (Screen.height / 3f) - 320f;

			winbg1.height = Screen.height / 3;
			winbg2.height = 234 + (int)plHeight;

			{
				UIAnchor ua = gameObject.GetComponent<UIAnchor> ();
				ua.pixelOffset = new Vector2 (0, ua.pixelOffset.y - (plHeight + 36));
			}

			// cp
			{
				var cp = clipPannel.GetComponent<UIPanel> ();
				var rect = cp.baseClipRegion;
				rect.w = rect.w + (plHeight*3);
				rect.y = -(plHeight*3)/2;
				cp.baseClipRegion = rect;
			}
		} else {
			UIAnchor ua = gameObject.GetComponent<UIAnchor>();
			ua.enabled = false;
			ua.pixelOffset = new Vector2 (0, 0);
			gameObject.transform.localPosition = new Vector3 (0f, 0f, gameObject.transform.localPosition.z);
		} 
	}

	void Start () 
	{
		// ログインされていなかったらログインを行う
		if (PlayerParamsManager.GetInstance().gameCenterState != GameCenterState.LOGIN)
		{
			int isUserCertCode = 0;
			#if UNITY_ANDROID
			isUserCertCode = 1;
			#endif
			GameCenterPlugin.LoginUser(isUserCertCode);
		}
		
		// ランキングを取得
		GetWorldRanking();

		SetBtnDisplayState(worldBg, true);
		SetBtnDisplayState(friendBg, false);
		object totalUserObj = MelteRen.GetInstance().luaContext["Ranking_TotalUser"];
		string totalUserSrt = totalUserObj == null ? null : totalUserObj.ToString();
		totalUserLb.text = string.Format( LocalizedStringManager.GetInstance().getLocalizedString("UI_Ranking_006", true) , totalUserSrt );
	}
	
	private void GetWorldRanking()
	{
		GameCenterPlugin.GetGlobalRanking();
		if (! GameCenterPlugin.isAvailable) {
			string jsonString = "[{'name':'sampleuser','icon':'','score':100,'rank':1,'userType':'other','context':'000a003004004005'},{'name':'sampleuser2','icon':'','score':1,'rank':2,'userType':'me','context':'0064005004004009'},{'name':'sampleuser2','icon':'','score':1,'rank':3,'userType':'other','context':'0064005004004009'},{'name':'sampleuser2','icon':'','score':1,'rank':4,'userType':'other','context':'0064005004004009'},{'name':'sampleuser2','icon':'','score':1,'rank':5,'userType':'other','context':'0064005004004009'},{'name':'sampleuser2','icon':'','score':1,'rank':6,'userType':'me','context':'0064005004004009'},{'name':'sampleuser2','icon':'','score':1,'rank':7,'userType':'other','context':'0064005004004009'},{'name':'sampleuser2','icon':'','score':1,'rank':8,'userType':'other','context':'0064005004004009'},{'name':'sampleuser2','icon':'','score':1,'rank':9,'userType':'other','context':'0064005004004009'},{'name':'sampleuser2','icon':'','score':1,'rank':10,'userType':'other','context':'0064005004004009'},{'name':'sampleuser2','icon':'','score':1,'rank':11,'userType':'other','context':'0064005004004009'},{'name':'sampleuser2','icon':'','score':1,'rank':12,'userType':'other','context':'0064005004004009'},{'name':'sampleuser2','icon':'','score':1,'rank':13,'userType':'other','context':'0064005004004009'}]";
			RankingDataReceived(jsonString);
		}
	}

	private void GetFriendRanking()
	{
		GameCenterPlugin.GetFriendRanking();
		if (! GameCenterPlugin.isAvailable) {
			string jsonString = "[{'name':'sampleuser','icon':'','score':100,'rank':1,'userType':'other','context':'000a003004004005'},{'name':'sampleuser2','icon':'','score':1,'rank':2,'userType':'me','context':'0064005004004009'}]";
			RankingDataReceived(jsonString);
		}
	}

	public void OnWorld() {
		SetBtnDisplayState(worldBg, true);
		SetBtnDisplayState(friendBg, false);
		GetWorldRanking();
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
	}
	
	public void OnFriend() {
		SetBtnDisplayState(worldBg, false);
		SetBtnDisplayState(friendBg, true);
		GetFriendRanking();
		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
	}

	public void OnClose() {
		if (this._onCloseButtonCallback != null) {
			this._onCloseButtonCallback();
		}
		DRAudioManager.GetInstance().PlaySE("system_button_negative");
	}
	
	public void RankingDataReceived(string bytesString)
	{
		// 表示しているアイテムを削除する
		if (_itemList.Count != 0) {
			for(int i = 0; i < _itemList.Count; i++){
				GameObject.Destroy(_itemList[i].item);
				_itemList[i] = null;
			}
			_itemList.Clear();
		}
		
		// ランキング　スペース表示
		bool isSpaceViewed = true;
		
		// アイテムを生成する
		_itemList = new List<RankingItemInfo>();
		
		JsonData rankingJsonData = JsonMapper.ToObject(bytesString);
		
		for (int i = 0; i < rankingJsonData.Count; i++)
		{
			Debug.Log(rankingJsonData[i]["context"].ToString());
			RankingItemInfo data =  new RankingItemInfo();
			data.rank = int.Parse(rankingJsonData[i]["rank"].ToString());
			data.name = rankingJsonData[i]["name"].ToString();
			data.score = rankingJsonData[i]["score"].ToString();
			data.type = rankingJsonData[i]["userType"].ToString();
			data.icon = rankingJsonData[i]["icon"].ToString();
			data.context = rankingJsonData[i]["context"].ToString();
			
			// 自身のランキングを取得
			if (data.type == "me"){
				SaveDataManager.GetInstance().PlayerParams.gameCenterRank = data.rank;
			}
			
			// 表示は50位までになっている
			if (i < _maxRank)
			{
				data.index = data.rank - 1;
				AddRankingContents(data);
			}
			else
			{
				if (isSpaceViewed) {
					RankingItemInfo spaceData =  new RankingItemInfo();
					spaceData.index = i;
					AddSpace(spaceData);
					isSpaceViewed = false;
				}
				data.index = data.rank;
				AddRankingContents(data);
			}
		}
	}
	
	private void AddRankingContents(RankingItemInfo data)
	{
		GameObject prefab = FileUtility.LoadResource(rankingContentPrefName) as GameObject;
		GameObject obj = NGUITools.AddChild(itemContainer, prefab);
		obj.transform.localScale = new Vector3(1, 1, 1);
		obj.transform.localPosition = new Vector3(0, -20 * data.index, 0);
		data.item = obj;
		_itemList.Add(data);
		
		RankingContentView contentView = obj.GetComponent<RankingContentView>();
		string rankingOrder = _th;
		if (data.rank == 1) {
			rankingOrder = _st;
		} else if (data.rank == 2) {
			rankingOrder = _nd;
		} else if (data.rank == 3) {
			rankingOrder = _rd;
		}
		string colorText = string.Empty;
		if (data.type == "me") {
			colorText = "[FFFF00]";
		}
		contentView.rankLb.text = colorText + data.rank.ToString() + rankingOrder;
		contentView.nameLb.text = colorText + data.name;
		contentView.scoreLb.text = colorText + data.score + _pt;
		contentView.UpdateIconView(data.icon);
		contentView.info = data;
	}

	public void AddSpace(RankingItemInfo data)
	{
		GameObject prefab = FileUtility.LoadResource(rankingContentSpacePrefName) as GameObject;
		GameObject obj = NGUITools.AddChild(itemContainer, prefab);
		obj.transform.localScale = new Vector3(1, 1, 1);
		obj.transform.localPosition = new Vector3(0, -20 * data.index, 0);
		data.item = obj;
		_itemList.Add(data);
	}

	public void SetBtnDisplayState(UISprite target, bool isEnabled = true)
	{
		if (! isEnabled) {
			target.spriteName = "Window00_Ranking2";
		} else {
			target.spriteName = "Window00_Ranking1";
		}
	}
}

public class RankingItemInfo
{
	public int index;
	public int rank;
	public string name;
	public string score;
	public string type;
	public string icon;
	public string context;
	public GameObject item;
}
