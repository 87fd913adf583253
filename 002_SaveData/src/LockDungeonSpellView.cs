/*
 * Shows one locked dungeon: it fills in the title, level, rarity icon, floor map and up to two
 * gold-chest rewards, and offers confirm, delete, copy and share actions. If the entry's spell is
 * unlocked, it also reads the spell text and a timestamp out of the '|'-separated data string.
 * Initialize must run first, because it copies the item data into private fields that every button
 * handler and share routine reads later. Results go out only through the assignable callbacks,
 * which receive small info objects built from those fields. The _isTweeting and
 * _isSocialBtnEnabled flags block handlers while a share is running, and Update animates the
 * reward rarity icons and counts down a short tap delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LockDungeonSpellView : MonoBehaviour
{
	public UILabel spelLb;
	public UILabel titleLb;
	public UILabel levelLb;
	public UISprite rareSpr;

	public UILabel titleLbForOTHER;
	public GameObject logo1ObjForOTHER;
	public GameObject logo2ObjForOTHER;
	public UISprite rareSprForOTHER;

	public UITexture bg;
	public GameObject bgParent;
	public GameObject map;

	public UISprite rewardBox1Spr;
	public UISprite rewardItem1Spr;
	public UISprite rewardRare1Spr;

	public UISprite rewardBox2Spr;
	public UISprite rewardItem2Spr;
	public UISprite rewardRare2Spr;

	public GameObject yesnoView;
	public GameObject spellView;
	public GameObject closeBtn;
	public GameObject twitterBtn;
	public GameObject copyBtn;
	public GameObject playerContainer;
	public GameObject treasureBox1;
	public GameObject treasureBox2;
	public GameObject treasureBtn1;
	public GameObject treasureBtn2;
	public GameObject twitterablePopUp;
	private string _dungeonID;
	private string _dungeonName;
	private string _dungeonNameForTwitter;
	private string _spell;
	private string _strdata;
	private string _createdDate = string.Empty;
	private string _createdSnsDateForJP = string.Empty;
	private string _timeLimit = string.Empty;
	/// <summary>
	/// Starts true and is cleared by the first DoScreenCapture, so the capture component is added
	/// at most once per view.
	/// </summary>
	private bool _isCaptured = true;
	private int _dataIndex;
	private int _deleteIndex;
	private int _level;
	private int _rare;
	private int _dungeonExpireDate;
	/// <summary>
	/// Set only when the spell is unlocked; OnCopy, OnTwitter and OnFaceBook refuse to run while it
	/// is false, and the share handlers clear it until their flow ends.
	/// </summary>
	private bool _isSocialBtnEnabled;
	private bool _isSpellUnlock;
	/// <summary>
	/// Seconds elapsed in the first reward's rarity animation; UpdateSprite advances it and resets
	/// it to zero when the frames run out.
	/// </summary>
	private float _rareSpriteTimer1;
	private int _rareSpriteRare1 = 1;
	private float _rareSpriteTimer2;
	private int _rareSpriteRare2 = 1;
	private string _itemID1;
	private string _itemID2;
	/// <summary>
	/// True from the start of a share until its completion callback fires; OnNo and OnGarbage do
	/// nothing while it is set.
	/// </summary>
	private bool _isTweeting;
	/// <summary>
	/// Counts down from 0.75 in Update; reward taps only open item details once it reaches zero or
	/// below.
	/// </summary>
	private float _treasureBoxEnableTimer;

	private Action<SelectedLockDungeonInfo> _onPressYesCallback;
	public Action<SelectedLockDungeonInfo> onPressYesCallback
	{
		get
		{
			return _onPressYesCallback;
		}
		set
		{
			_onPressYesCallback = value;
		}
	}

	private Action _onPressNoCallback;
	public Action onPressNoCallback
	{
		get
		{
			return _onPressNoCallback;
		}
		set
		{
			_onPressNoCallback = value;
		}
	}

	private Action<SelectedLockDungeonDeleteInfo> _onPressGarbageCallback;
	public Action<SelectedLockDungeonDeleteInfo> onPressGarbageCallback
	{
		get
		{
			return _onPressGarbageCallback;
		}
		set
		{
			_onPressGarbageCallback = value;
		}
	}

	private Action<string> _onPressCopyCallback;
	public Action<string> onPressCopyCallback
	{
		get
		{
			return _onPressCopyCallback;
		}
		set
		{
			_onPressCopyCallback = value;
		}
    }

	/// <summary>
	/// Receives _dataIndex after a share is confirmed as posted, so the owner can record this entry
	/// as already shared.
	/// </summary>
	private Action<int> _onUpdateTweetCallback;
	public Action<int> onUpdateTweetCallback
	{
		get
		{
			return _onUpdateTweetCallback;
		}
		set
		{
			_onUpdateTweetCallback = value;
		}
	}

	public bool isTweeting
	{
		get
		{
			return _isTweeting;
		}
	}

	/// <summary>
	/// Copies the item data into fields, builds the unlocked spell text, then resets and fills
	/// every widget; the Set* calls depend on the fields copied here.
	/// </summary>
	public void Initialize(LockDungeonItemData lddata, string demoID)
	{
		_dungeonID 			= lddata.dungeonID;
		_dungeonName 		= lddata.name;
		_dungeonNameForTwitter = lddata.nameForTwitter;
		_level 				= lddata.level;
		_rare 				= lddata.rare;
		_dataIndex			= lddata.index;
		_deleteIndex 		= lddata.deleteIndex;
		_strdata 			= lddata.strdata;
		_isSpellUnlock 		= lddata.isSpellUnlock;
		_dungeonExpireDate 	= lddata.dungeonExpireDate;

		// Empty fields are dropped, so the indexes used below count only non-empty fields; the
		// unlocked branch needs at least eight of them.
		string[] strData = _strdata.Split(new string[] {"|"},StringSplitOptions.RemoveEmptyEntries);

		if (_isSpellUnlock)
		{
			_isSocialBtnEnabled = true;

			yesnoView.SetActive(false);
			spellView.SetActive(true);
			closeBtn.SetActive(true);

			// Field 7 is treated as the expiry moment in Unix seconds, and field 6 as the spell
			// text.
			string	unixtimestampStr = strData[7];
			_spell				= strData[6];

			var ldata = new LockDungeonData();
			var hour = ldata.GetExpirationHour(_rare, _dungeonExpireDate);
			// Subtracts the lifetime in hours from the expiry moment; for example, with an expiry
			// date of 24, the shown date is 86400 seconds before the timestamp.
			long endTime = (long)(double.Parse(unixtimestampStr) - _dungeonExpireDate * 3600);
			_createdDate = LocaleTimeInfo.GetUnixTimeStamp(endTime);

			// Seconds left before expiry, split into whole hours and leftover minutes; for
			// example, 7500 seconds gives 2 and 5, which is shown as "02h05m".
			long remain		= (long)(double.Parse(unixtimestampStr) - PlayerParamsManager.GetInstance().GetServerTime());
			int remainHour	= (int)(remain / 3600L);
			int remainMin	= (int)((remain % 3600L) / 60L);
			// Clamping keeps the two-digit format: an expired entry shows 00h00m, and hours above
			// 99 show as 99.
			if (remainHour < 0) remainHour = 0;
			if (remainHour > 99) remainHour = 99;
			if (remainMin  < 0) remainMin = 0;

			_timeLimit = string.Format("{0:00}h{1:00}m", remainHour, remainMin);

			long unixtimestamp = (long)double.Parse(unixtimestampStr);
			_createdSnsDateForJP = LocaleTimeInfo.GetUnixTimeStampForJP(unixtimestamp);

			string strMsg1 = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_007", true), _createdDate, hour.ToString());

			spelLb.text = EventSequenceFunctions.GetInstance().FormatSpell(_spell)
						  + "\n"
						  + strMsg1;
		}
		else
		{
			closeBtn.SetActive(false);
		}

		// Screens taller than 1024 pixels get the larger map scale.
		if (ScreenUtility.OriginalScreenHeight > 1024)
			map.transform.localScale = new Vector3(0.250f, 0.250f);
		else
			map.transform.localScale = new Vector3(0.211f, 0.211f);

		// Every title and rarity widget starts hidden, so that the region-specific Set* calls
		// below turn on only the ones that apply.
		titleLb						.gameObject.SetActive(false);
		rareSpr						.gameObject.SetActive(false);
		titleLbForOTHER				.gameObject.SetActive(false);
		logo1ObjForOTHER			.SetActive(false);
		logo2ObjForOTHER			.SetActive(false);
		rareSprForOTHER				.gameObject.SetActive(false);

		// The map controller must receive this dungeon's data before LoadFloor, which draws the
		// floor into the map.
		MapViewController.GetInstance().SetLockedDungeonInfo(lddata);
		MapViewController.GetInstance().LoadFloor();

		SetGameLogo();
		SetLockDungeonName();
		SetLockDungeonLevel();
		SetLockDungeonRare();
		SetTreasureInfo(lddata);

		// With sharing on, the copy button sits 33 units to the right of the share button; without
		// it, the copy button is centred at x = 0.
		if (App.GetInstance().IsSpellTweetEnable())
		{
			twitterBtn.SetActive(true);
			UpdateTwitterablePopUp(false);
			UpdateTwitterButtonSprite();

			var p = copyBtn.transform.localPosition;
			p.x = twitterBtn.transform.localPosition.x + 33f;
			copyBtn.transform.localPosition = p;
		}
		else
		{
			twitterBtn.SetActive(false);

			var p = copyBtn.transform.localPosition;
			p.x = 0f;
			copyBtn.transform.localPosition = p;
		}

		_treasureBoxEnableTimer = 0.750f;
	}

	private void SetLockDungeonLevel()
	{
		levelLb.text = LocalizedStringManager.GetInstance().getLocalizedString("UI_DungeonStatus_000", true) + _level.ToString();
    }

	/// <summary>
	/// Outside Japan, a save-data flag picks which of the two logo objects is shown.
	/// </summary>
	private void SetGameLogo() {
		if (RegionInfo.IsRegionJP) {
			// 日本ではアイコン表示で対応
		} else {
			if (SaveDataManager.GetInstance().Flag.IsAlrelinII()) {
				logo2ObjForOTHER.SetActive(true);
			} else {
				logo1ObjForOTHER.SetActive(true);
			}
		}
	}

	private void SetLockDungeonRare()
	{
		// Rarity 3 and above uses the first frame of an animated set; for example, rarity 4 gives
		// "Icon_Rarity4_00", and rarity 2 gives "Icon_Rarity2".
		string spriteName = string.Format("Icon_Rarity{0}", _rare);

		if (_rare >= 3)
			spriteName = string.Format("Icon_Rarity{0}", _rare) + "_00";

		// 日本
		if (RegionInfo.IsRegionJP)
		{
			rareSpr.spriteName = spriteName;
			rareSpr.gameObject.SetActive(true);
		}
		// 海外
		else
		{
			rareSprForOTHER.spriteName = spriteName;
			rareSprForOTHER.gameObject.SetActive(true);
		}
	}

	private void SetLockDungeonName()
	{
		// 日本
		if (RegionInfo.IsRegionJP)
		{
			titleLb.text = _dungeonNameForTwitter;
			titleLb.gameObject.SetActive(true);
		}
		// 海外
		else
		{
			titleLbForOTHER.text = _dungeonNameForTwitter;
			titleLbForOTHER.gameObject.SetActive(true);
		}

		// When unlocked, Initialize has already written the spell into spelLb, so returning here
		// keeps it; otherwise the label shows the localized prompt with the dungeon name.
		if (_isSpellUnlock)
			return;

		var strMsg = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_006", true), _dungeonName);

		spelLb.text = strMsg;
    }

	/// <summary>
	/// The part of the ID before the first '_' picks the master table: Weapon, Shield, Armor and
	/// Helmet IDs use the equipment master, and all others use the item master.
	/// </summary>
	private string ConvItemIconName(string itemID)
	{
		string[] items = itemID.Split(new char[] { '_' });

		string dstItemIconName = string.Empty;

		if(items[0] != "Weapon" && items[0] != "Shield" && items[0] != "Armor" && items[0] != "Helmet") {
			dstItemIconName = ItemMasterManager.GetInstance().GetMasterData(itemID).icon;
		}
		else {
			dstItemIconName = EquipmentsMasterManager.GetInstance().GetMasterData(itemID).icon;
		}

		return dstItemIconName;
	}

	/// <summary>
	/// Uses the same prefix rule as ConvItemIconName; the starting value of 1 is always replaced by
	/// the master's rarity.
	/// </summary>
	private int ConvItemRarity(string itemID)
	{
		string[] items = itemID.Split(new char[] { '_' });

		int itemRarity = 1;

		if(items[0] != "Weapon" && items[0] != "Shield" && items[0] != "Armor" && items[0] != "Helmet") {
			itemRarity = ItemMasterManager.GetInstance().GetMasterData(itemID).rare;
		}
		else {
			itemRarity = EquipmentsMasterManager.GetInstance().GetMasterData(itemID).rare;
		}

		return itemRarity;
	}

	private void SetTreasureInfo(LockDungeonItemData lddata)
	{
		string dungeonMasterID = lddata.dungeonMasterID;
		DungeonsMasterData dData = DungeonsMasterManager.GetInstance().GetMasterData(dungeonMasterID, true, 0);

		// -1 means no slot found; the first two detail entries whose treasure box is "Gold" fill
		// slots 1 and 2, and any later gold entries are ignored.
		int index1 = -1;
		int index2 = -1;

		List<DungeonsDetailItem> dList = dData.GetDetailItemList(0, null);
		for (int i = 0; i < dList.Count; i++)
		{
			if (dList[i].treasurebox == "Gold")
			{
				if (index1 < 0)
				{
					index1 = i;
				}
				else if (index2 < 0)
				{
					index2 = i;
				}
			}
		}

		if (index1 >= 0)
		{
			var data = dList[index1];
			// The detail entry holds a treasure-contents ID, which is converted to the main item
			// ID before its icon and rarity are looked up.
			string itemID = TreasureContentsMasterManager.GetInstance().GetMainContentsID(data.itemID);

			rewardItem1Spr.spriteName = ConvItemIconName(itemID);
			_rareSpriteRare1 = ConvItemRarity(itemID);
			// Called once here so that the rarity icon is correct before the first Update.
			_rareSpriteTimer1 = UpdateSprite(rewardRare1Spr, _rareSpriteRare1, _rareSpriteTimer1);

			treasureBox1.SetActive(true);
			treasureBtn1.SetActive(true);

			_itemID1 = itemID;
		}
		else
		{
			treasureBox1.SetActive(false);
			treasureBtn1.SetActive(false);
			_itemID1 = string.Empty;
		}

		if (index2 >= 0)
		{
			var data = dList[index2];
			string itemID = TreasureContentsMasterManager.GetInstance().GetMainContentsID(data.itemID);

			rewardItem2Spr.spriteName = ConvItemIconName(itemID);
			_rareSpriteRare2 = ConvItemRarity(itemID);
			_rareSpriteTimer2 = UpdateSprite(rewardRare2Spr, _rareSpriteRare2, _rareSpriteTimer2);

			treasureBox2.SetActive(true);
			treasureBtn2.SetActive(true);

			_itemID2 = itemID;
		}
		else
		{
			treasureBox2.SetActive(false);
			treasureBtn2.SetActive(false);
			_itemID2 = string.Empty;
		}

		// With two boxes, box 1 mirrors box 2's x position; with one box, it is centred at x = 0.
		if (treasureBox2.activeSelf)
		{
			Vector3 vSrc = treasureBox2.transform.localPosition;
			vSrc.x = -vSrc.x;
			treasureBox1.transform.localPosition = vSrc;
			treasureBtn1.transform.localPosition = vSrc;
		}
		else
		{
			Vector3 vSrc = treasureBox1.transform.localPosition;
			vSrc.x = 0f;
			treasureBox1.transform.localPosition = vSrc;
			treasureBtn1.transform.localPosition = vSrc;
		}
	}

	/// <summary>
	/// Packs the copied fields into a SelectedLockDungeonInfo; nothing happens if no callback is
	/// assigned.
	/// </summary>
	public void OnYes()
	{
		if (_onPressYesCallback != null)
		{
			SelectedLockDungeonInfo data = new SelectedLockDungeonInfo();
			data.dungeonID					= _dungeonID;
			data.name 						= _dungeonName;
			data.strdata 					= _strdata;
			data.level 						= _level;
			data.rare 						= _rare;
			data.dungeonExpireDate			= _dungeonExpireDate;
			data.dataIndex					= _dataIndex;

			_onPressYesCallback(data);
		}
	}

	public void OnNo()
	{
		if (_isTweeting) return;

		if (_onPressNoCallback != null)
		{
			_onPressNoCallback();
		}
	}

	/// <summary>
	/// Plays the confirm sound only when a callback exists, then sends both the data index and the
	/// delete index.
	/// </summary>
	public void OnGarbage()
	{
		if (_isTweeting) return;

		if (_onPressGarbageCallback != null)
		{
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");

			SelectedLockDungeonDeleteInfo data = new SelectedLockDungeonDeleteInfo();
			data.name = _dungeonName;
			data.level = _level;
			data.dataIndex = _dataIndex;
			data.deleteIndex = _deleteIndex;
			_onPressGarbageCallback(data);
		}
	}

	public void OnCopy()
	{
		if (!_isSocialBtnEnabled) return;

		if (_onPressCopyCallback != null)
		{
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
			_onPressCopyCallback(_spell);
		}
	}

	/// <summary>
	/// Does nothing if the spell form is already open. Otherwise, it raises the reward dialog
	/// panel's render queue to start at 5000 before adding the form, which then gets the formatted
	/// spell.
	/// </summary>
	public void OnSpell()
	{
		if (RoomViewController.GetInstance().IsLockDungeonSpellFormViewOpen())
			return;

		GameObject layer2 = DialogController.GetInstance().dialogUI.bigrewardPannelPref;
		layer2.GetComponent<UIPanel>().renderQueue 				= UIPanel.RenderQueue.StartAt;
		layer2.GetComponent<UIPanel>().startingRenderQueue 		= 5000;

		RoomViewController.GetInstance().AddLockDungeonSpellFormView();
		
		LockDungeonSpellFormView lockDungeonSpellFormView = RoomViewController.GetInstance().GetLockDungeonSpellFormView();
		if (lockDungeonSpellFormView != null)
		{
			lockDungeonSpellFormView.viewState = LockDungeonSpellFormView.eLockDungeonViewState.Debug;
			lockDungeonSpellFormView.SetSpell(EventSequenceFunctions.GetInstance().FormatSpell(_spell));
		}
	}

	string GetTypeParamName(){
	    return "t";
	}

	string GetSpellParamName() {
	    return "s";
	}
	
	/// <summary>
	/// Japan uses star marks for rarity and a trimmed creation date; other regions leave the stars
	/// empty and use the remaining-time string.
	/// </summary>
	private string SnsShareText(string type = "tw")
	{
		string strMsg = string.Empty;
		string strMsgRare = string.Empty;
		string strMsgTime = string.Empty;

		// 日本のツイート
		if (RegionInfo.IsRegionJP)
		{
			strMsg = LocalizedStringManager.GetInstance().getLocalizedString("LockDungeon_ShareText_REGION_JP", true);

			// Rarity 2 to 5 maps to that many stars; any other value, including 0 or above 5, gets
			// one star.
			switch (_rare)
			{
				case 5: strMsgRare = "★★★★★"; break;
				case 4: strMsgRare = "★★★★"; break;
				case 3: strMsgRare = "★★★"; break;
				case 2: strMsgRare = "★★"; break;
				default: strMsgRare = "★";break;
			}

			// 秒数削除
			strMsgTime = this._createdSnsDateForJP.Substring(2);
			int indexTime = strMsgTime.LastIndexOf(':');
			if (indexTime >= 0) {
				strMsgTime = strMsgTime.Substring(0, indexTime);
			}

		}
		// 海外のツイート
		else
		{
			strMsg = LocalizedStringManager.GetInstance().getLocalizedString("LockDungeon_ShareText_REGION_OTHER", true);
			strMsgTime = this._timeLimit;
		}

		// Placeholders: {0} name, {1} stars, {2} time text, {3} spell; the localized template
		// decides which ones appear.
		return string.Format(strMsg, _dungeonNameForTwitter, strMsgRare, strMsgTime, _spell);
	}

	private void DoScreenCapture(bool isTwitter = false)
	{
		if (_isCaptured)
		{
			gameObject.AddComponent<ScreenCpaturedSpriteForLockedDungen>();
			_isCaptured = false;
		}
	}

	/// <summary>
	/// Blocks repeat presses and the back or delete buttons, then hooks an iOS completion action,
	/// captures the screen and opens the post view after 0.2 seconds.
	/// </summary>
	public void OnTwitter()
	{
		if (RoomViewController.GetInstance().IsLockDungeonSpellFormViewOpen()) return;
		if (!_isSocialBtnEnabled) return;

		_isSocialBtnEnabled = false;
		_isTweeting = true;

		DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		UpdateTwitterablePopUp(true);

		PlayerParamsManager.GetInstance().SetSnsShareTagForMetaps(createStrTarget());
		PlayerParamsManager.GetInstance().ResetTwitterDoneActionForIOS();
		// This path clears _isTweeting but leaves _isSocialBtnEnabled false; only the post view's
		// close action below turns sharing back on.
		PlayerParamsManager.GetInstance().SetTwitterDoneActionForIOS(delegate (bool isPoted) {
			_isTweeting = false;
			if (isPoted)
			{
				UpdateTweetsAlreadyLockDungeons();
				TweetBonusPresent();
			}
			UpdateTwitterablePopUp(isPoted);
			UpdateTwitterButtonSprite();
		});
		string baseURL = createBaseURLForTwitter();

		// The capture runs before the delayed post view opens, so the image file exists when Setup
		// attaches it.
		DoScreenCapture();

		QUABERENActionDelay.Action(0.2f).Play(() =>
		{
			PostTwitterView twitterView = RoomViewController.GetInstance().AddPostToTwitterView();
			twitterView.OnCloseAction = delegate (bool isPosted) {
				_isTweeting = false;
				if (isPosted)
				{
					UpdateTweetsAlreadyLockDungeons();
					TweetBonusPresent();
				}
				UpdateTwitterablePopUp(isPosted);
				_isSocialBtnEnabled = true;
				UpdateTwitterButtonSprite();
			};
			string sendText = SnsShareText("tw");
			twitterView.Setup(sendText, baseURL, FileUtility.GetScreenCaptureFilePathForShared("screen.png"));
		});
	}

	/// <summary>
	/// While the bonus flow runs, its callbacks set and clear _isTweeting, and the last one waits
	/// one second before unblocking the buttons.
	/// </summary>
	private void TweetBonusPresent()
	{
		TweetBonusPresentUtility.TweetBonusPresent(TweetBonusPresentCategory.DungeonSpell, () => {
			_isTweeting = true;
		}, () => {
			_isTweeting = false;
		}, () => {
			UpdateTwitterablePopUp();

			QUABERENActionDelay.Action(1f).Play(() => {
				_isTweeting = false;
			});
		});
	}

	private void UpdateTweetsAlreadyLockDungeons()
	{
		if (_onUpdateTweetCallback != null)
		{
			_onUpdateTweetCallback(_dataIndex);
		}
	}

	/// <summary>
	/// Returns false if the bonus is disabled or too few seconds have passed; for example, with an
	/// interval of 3600, a last present at 1000 and a server time of 4000, 3000 &lt; 3600 gives
	/// false.
	/// </summary>
	private bool CheckTweerBonusPresentInterval()
	{
		bool isEnableTweetBonus = DRMasterManager.GetInstance().GetMasterData().isEnabledTweetBonusPresent;
		if (isEnableTweetBonus == false)
		{
			return false;
		}

		long lastTweetUnixTime = SaveDataManager.GetInstance().PlayerParams.lastTweetPresentUnixTime;
		long intervalTweetSecond = DRMasterManager.GetInstance().GetMasterData().tweetBonusPresentInterval;
		long serverTime = (long)PlayerParamsManager.GetInstance().GetServerTime();
		if (serverTime - lastTweetUnixTime < intervalTweetSecond)
		{
			return false;
		}

		return true;
	}

    private void UpdateTwitterablePopUp(bool isForceHide=false)
	{
		// Shown only when not forced hidden and a share bonus can currently be received.
		twitterablePopUp.SetActive(!isForceHide && TweetBonusPresentUtility.CanReciveTweerBonusPresent(TweetBonusPresentCategory.DungeonSpell));
	}

	private void UpdateTwitterButtonSprite()
	{
		if (twitterBtn.activeSelf)
		{
			// Looks up this entry's spell ID by _dataIndex and greys the button if that ID is
			// already in the shared list.
			var spellID = SaveDataManager.GetInstance().PlayerParams.lockDungeonList[_dataIndex];
			bool isTweeted = SaveDataManager.GetInstance().PlayerParams.tweetsAlreadyLockDungeons.Contains(spellID);
			var spriteName = isTweeted ? "SnsButton_Gray" : "SnsButton";
			var uiSprite = twitterBtn.GetComponentInChildren<UISprite>();
			if (uiSprite != null)
			{
				uiSprite.spriteName = spriteName;
			}
		}
	}

	private string createStrTarget(){
        string urlEnStr 	= "呪文(★"+_rare+")";
		return urlEnStr;
	}

	/// <summary>
	/// Builds the share link: SpellURL?t=tw&amp;s=&lt;id&gt;.
	/// </summary>
	private string createBaseURLForTwitter()
	{
		string id = string.Empty;

		if(RegionInfo.IsRegionJP) {
			// base64で日本語をエンコードする
			string base64 = System.Convert.ToBase64String(System.Text.Encoding.GetEncoding("UTF-8").GetBytes(_spell));

			// base64の4文字ごとに2文字ずつ、24回分を取り出してURLに埋め込む
			if (base64.Length >= 24*4)
			{
				// Takes characters 2 and 3 of each of the first 24 four-character groups, giving a
				// 48-character id; this needs at least 96 base64 characters, which means a spell
				// of at least 70 UTF-8 bytes.
				for (int i=0; i<24; i++) {
					id += base64.Substring(i * 4 + 2, 2);
				}
			}
			else 
			{
				Debug.LogWarning("@@@ INVALID [JP] SPELL: _spell = " + _spell);
				id = _spell;
			}
		} else {
			// 海外はいままでどおり
			id = _spell;
		}
		string url = ServerInfo.SpellURL + "?" + GetTypeParamName() + "=tw&" + GetSpellParamName() + "=" + id;
		return url;
	}

    /// <summary>
    /// Shows a modal localized message; the alert panel's queue at 9402 sits just above the overlay
    /// at 9401, and the close action restores automatic ordering and removes the modal.
    /// </summary>
    private void ShowDialogForSpellTwitter(string stringId)
    {
        DialogController.GetInstance().dialogUI.AddModal();
        RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition = new Vector3(0, 0, RoomViewController.GetInstance().roomAlertPannelPref.transform.localPosition.z);
        string[] strWindowInfoArr = new string[] { string.Empty };
        strWindowInfoArr[0] = LocalizedStringManager.GetInstance().getLocalizedString(stringId, true);
        GameObject layer = RoomViewController.GetInstance().roomAlertPannelPref;
        layer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
        layer.GetComponent<UIPanel>().startingRenderQueue = 9402;
        GameObject layer2 = RoomViewController.GetInstance().GetOverlayPannelPref();
        layer2.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.StartAt;
        layer2.GetComponent<UIPanel>().startingRenderQueue = 9401;
        DialogController.GetInstance().ShowCommonWindow(
            layer,
            strWindowInfoArr,
            "center",
            0,
            false,
            0f,
            delegate() {
                DialogController.GetInstance().dialogUI.RemoveModal();
                layer.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
                layer2.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
            }
        );
        DialogController.GetInstance().dialogUI.SetPivotCenter();
    }

	/// <summary>
	/// Captures the screen after 0.1 seconds and shares after 0.3 seconds, so the image exists
	/// first; sharing is re-enabled even if Facebook sharing is unavailable.
	/// </summary>
	public void OnFaceBook()
	{
		if (RoomViewController.GetInstance().IsLockDungeonSpellFormViewOpen()) return;
		if (!_isSocialBtnEnabled) return;

		_isSocialBtnEnabled = false;
		QUABERENActionDelay.Action(0.1f).Play(() => {
			DoScreenCapture(false);
		});

		QUABERENActionDelay.Action(0.3f).Play(() =>
		{
		    if (QUABERENSocial.CanShareWithFacebook())
		    {
				QUABERENSocial.ShareWithFacebook(SnsShareText("fb"), FileUtility.GetScreenCaptureFilePathForShared("screenfb.png"));
		    }
			_isSocialBtnEnabled = true;
		});
	}

	public void OnLine()
	{
		if (RoomViewController.GetInstance().IsLockDungeonSpellFormViewOpen()) return;
	}

	/// <summary>
	/// Matches the equipment kind by a substring anywhere in the ID; anything else opens the plain
	/// item window.
	/// </summary>
	private void ShowItemDetail(string itemID)
	{
		InventoryItemViewBtns.eItemType type = InventoryItemViewBtns.eItemType.Item;
		if (itemID.Contains("Weapon_")){
			type = InventoryItemViewBtns.eItemType.Weapon;
		}else if(itemID.Contains("Shield_")){
			type = InventoryItemViewBtns.eItemType.Shield;
		}else if(itemID.Contains("Armor_")){
			type = InventoryItemViewBtns.eItemType.Armor;
		}else if(itemID.Contains("Helmet_")){
			type = InventoryItemViewBtns.eItemType.Helmet;
		}

		string strMasterName = string.Empty;
		if (type == InventoryItemViewBtns.eItemType.Item) {
			RoomViewController.GetInstance().AddItemDetailWindow(itemID, strMasterName, type, 0, null);
		}
		else {
			RoomViewController.GetInstance().AddEquipmentDetailWindow(itemID, strMasterName, type, 0, null);
		}
	}

	public void OnRewardBtnTapped1()
	{
		if (_treasureBoxEnableTimer <= 0f)
		{
			ShowItemDetail(_itemID1);
		}
	}

	public void OnRewardBtnTapped2()
	{
		if (_treasureBoxEnableTimer <= 0f)
		{
			ShowItemDetail(_itemID2);
		}
	}

	/// <summary>
	/// Animates only the visible reward rarity icons; the tap-delay timer keeps decreasing every
	/// frame.
	/// </summary>
	void Update()
	{
		if (treasureBox1.activeSelf)
		{
			_rareSpriteTimer1 = UpdateSprite(rewardRare1Spr, _rareSpriteRare1, _rareSpriteTimer1);
		}
		if (treasureBox2.activeSelf)
		{
			_rareSpriteTimer2 = UpdateSprite(rewardRare2Spr, _rareSpriteRare2, _rareSpriteTimer2);
		}
		_treasureBoxEnableTimer -= Time.deltaTime;
	}

	/// <summary>
	/// Rarity below 3 gets a static icon. Rarity 3 or above steps through numbered frames and
	/// returns the updated timer for the caller to store.
	/// </summary>
	private float UpdateSprite(UISprite spr, int rare, float timer)
	{
		if (rare >= 3)
		{
			// Runs at 30 frames per second with two-digit numbering; for example, a timer of 0.25
			// gives frame 7 and the name "Icon_Rarity4_07".
			int x = (int)(30.0f * timer);
			string str = (x >= 10 ? x.ToString() : "0" + x.ToString());
			string name = string.Format("Icon_Rarity{0}_{1}", rare, str);
			UISpriteData data = spr.atlas.GetSprite(name);
			if (data != null)
			{
				spr.spriteName = name;
				timer += Time.deltaTime;
			}
			else
			{
				// When the atlas has no sprite for the computed frame, the timer resets, so the
				// animation loops from frame 00 on the next call.
				timer = 0.0f;
			}
		}
		else
		{
			string name = string.Format("Icon_Rarity{0}", rare);
			spr.spriteName = name;
		}
		return timer;
	}

	/// <summary>
	/// Places the guide prefab next to the share button with a (15, 20) offset and points its
	/// button message at OnPressShareDungeonSpellGuideButton.
	/// </summary>
	public void ShowShareDungeonSpellGuide() {
		Vector3 offset = new Vector3(15f, 20f, 0f);

		RoomViewController rvc = RoomViewController.GetInstance();

		GameObject o = rvc.ShowInteractiveGuide("Prefabs/Room/MenuGuide08_ShareDungeonSpell2", twitterBtn, offset);
		UIButtonMessage btn = o.GetComponent<UIButtonMessage>();
		if (btn != null) {
			btn.functionName = "OnPressShareDungeonSpellGuideButton";
		}
	}

	/// <summary>
	/// Removes the guide first, then runs the normal share flow, so all of OnTwitter's checks still
	/// apply.
	/// </summary>
	public void OnPressShareDungeonSpellGuideButton() {
		RoomViewController.GetInstance().RemoveGuide();
		OnTwitter();
	}

}
