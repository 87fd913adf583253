/*
 * Keeps app state that has to survive a restart, and converts it to and from a tagged StringData
 * stream. Each field has a number in eId. Write emits OBJECT_START, then an id/value pair for each
 * field holding a non-default value, then OBJECT_END. Read walks those pairs until OBJECT_END and
 * uses each id to pick the matching typed reader and field. Reset fills null references so that
 * Write's Count and string checks work, and the StringData constructor runs Reset before Read so
 * fields missing from the stream keep defaults. ResetDataDownloadDate and
 * ResetForAssetBundleNotFound blank cached version dates so those downloads compare as never
 * fetched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SaveData
{
	/// <summary>
	/// 永続化データ.
	/// <para>アプリを再起動しても状態を保持しておく方法が必要となったデータ用のクラス.</para>
	/// </summary>
	[Serializable]
	public class PersistentData
	{
		/// <summary>
		/// Numeric tags that Write puts before each value and Read switches on. The values are
		/// implicit positions counted from userID = 0 (DownloadLuaFileDate = 1,
		/// _____downloadEventItemInfoDate = 8). Inserting, removing or reordering a member
		/// therefore shifts every later number, and existing saves would load into the wrong
		/// fields. Adding members just before max keeps the earlier numbers unchanged.
		/// </summary>
		protected enum eId
		{
			/// <summary>
			/// Set explicitly to -1 so that userID starts at 0; neither Read nor Write has a case
			/// for it.
			/// </summary>
			invalid = -1,

			userID,

			DownloadLuaFileDate,
			downloadLuaFileListDate,
			downloadSupportUserListDate,
			downloadFraudUserListDate,
			updateEventAnnouncementDate,
			updateAssetBundleFileListDate,
			updateAssetBundleFileDate,
			/// <summary>
			/// Read still accepts this id: it reads the string value and drops it, so the stream
			/// stays aligned on the next id. Write never emits it. Keeping the slot holds the
			/// number of every later member.
			/// </summary>
			_____downloadEventItemInfoDate,
			updateLockDungeonInfoDate,
			/// <summary>
			/// Like the slot at 8, this one (10) is read and thrown away and never written.
			/// </summary>
			_____updateSpecialDungeonInfoDate,
			updateShopItemsDate,
			updatePrivilegedUserDate,
			openShopItemsAll,
			recievedSupportID,
			recievedUserSupportID,
			newsUnchecked,
			isShowAgreement,
			downloadPresentListDate,
			recievedPresentID,
			unixtime,
			unixtimeForOnigiriBonus,
			downloadUdidResetUserListDate,
			updateTweetAccountBanListDate,
			updateEventAnnouncementUnixTime,
			updateSoundListDate,
			isCompleteUnpackScriptableObject,
			invitedUserID,						// 自身を紹介してくれた人のUserID
			invitedUnixTime,					// 紹介者にアイテムを当選させてもらったことに対して、サンクスメールを送った時刻
			thanksSpells,						// 自分が呪文を入力した人のユーザーID群
			thanksSpellLastInputUnixTime,		// 最後に呪文を入力した時刻
			currentTermThanksSpellInputCount,	// にっこりクラブ入退会間での呪文入力回数
			isFirstBootEnabledSSAssetBundleVersion,	// アプリケーション起動後最初にSSバンドルが有効になり、Presentアイテムの呪文コード図形を更新したかどうか.
			currentAssetBundleFileListDate,			// 現在にっこり浜が利用しているAssetBundleFileListのdate.
													// Server側が持つ"AssetBundleFileListAggregate"内での"date"を記録.
			isMetapsEventDone_REGION,				// Metapsへのリージョン情報送信を完了したかどうか.
			isUpdatePlayerParamsDungeonSelected,	// 最後に自動選択されたダンジョンを、ログイン等でUpdatePlayerParamsした後でServerへ記憶したかどうか.
			isEnabledDownloadAssetBundle,			// AssetBundleのダウンロードを試みるかどうか.
			updatePriceTableDate,					// [強化素材交換所]にて使用する【品物】【素材】の購入価格テーブルの最終更新時刻.
			gameStartUnixTime,						// ゲーム開始時刻（Unix時刻）
			isRestoredItem,							// アイテム補填完了時はtrue
			updatePresentItemSpellZipDate,			// 当選アイテムの呪文コード図形が格納されているアセットバンドル更新日時.

			/// <summary>
			/// Ends the list, and its value equals the number of ids from userID onward. Neither
			/// Read nor Write handles it.
			/// </summary>
			max,
		}

		// ユーザー識別ID
		[SerializeField]
		protected string m_strUserID;

		// LuaFileのそれぞれのDownload時のバージョン(date).
		[SerializeField]
		protected Dictionary<string, string> m_strDictDownloadLuaFileDate;

		// LuaFileのリストのDownload時のバージョン(date).
		[SerializeField]
		protected string m_strDownloadLuaFileListDate;

		// 救済
		[SerializeField]
		protected string m_strDownloadSupportUserListDate;

		// 不正
		[SerializeField]
		protected string m_strDownloadFraudUserListDate;
	
		// EventAnnouncementの最終更新日.
		[SerializeField]
		protected string m_strUpdateEventAnnouncementDate;

		// AssetBundleFileListのDownload時のバージョン(date).
		[SerializeField]
		protected string m_strUpdateAssetBundleFileListDate;
		
		// AssetBundleのそれぞれのDownload時のバージョン(date).
		[SerializeField]
		protected Dictionary<string, string> m_strDictUpdateAssetBundleFileDate;

		// ロックされたダンジョンのリストのDownload時のバージョン(date).
		[SerializeField]
		protected string m_strUpdateLockDungeonInfoDate;

		// 商品リストのDownload時のバージョン(date).
		[SerializeField]
		protected string m_strUpdateShopItemsDate;

		// 特権ユーザーリストのDownload時のバージョン(date).
		[SerializeField]
		protected string m_strUpdatePrivilegedUserDate;

		// 全ての商品を開放しているかどうか.
		[SerializeField]
		protected bool m_bOpenShopItemsAll;

		// 最後に受け取ったサポートのID.
		[SerializeField]
		protected int m_nRecievedSupportID;

		// 最後に受け取ったユーザーサポートのID.
		[SerializeField]
		protected int m_nRecievedUserSupportID;

		// ニュースの未確認状態.
		[SerializeField]
		protected bool m_bNewsUnchecked;

		// 規約同意ダイアログを表示済みかどうか
		[SerializeField]
		protected bool m_bIsShowAgreement;
	
		// Presentリストのバージョン(date).
		[SerializeField]
		protected string m_strDownloadPresentListDate;

		// 最後に受け取ったPresentのID.
		[SerializeField]
		protected int m_nRecievedPresentID;

		// 最後の通信に成功した時刻.(Unix time)
		[SerializeField]
		protected long m_nUnixtime;
	
		// 最後の通信に成功した時刻(初期値はSignup時刻).(Unix time)
		[SerializeField]
		protected long m_nUnixtime0;

		// オニギリボーナス用のローカルにおけるunix時刻.
		[SerializeField]
		protected long m_nUnixtimeForOnigiriBonus;
	
		// UDID再発行ユーザーリストのDownload時のバージョン(date).
		[SerializeField]
		protected string m_strDownloadUdidResetUserListDate;

		// ツイート禁止ユーザーリストのDownload時のバージョン(date).
		[SerializeField]
		protected string m_strUpdateTweetAccountBanListDate;
	
		// イベントお知らせの情報を更新した時刻.(Unix time)
		[SerializeField]
		protected long m_nUpdateEventAnnouncementUnixTime;

		/// <summary>
		/// Version date of the sound list. Reset fills it with an empty string when null, and Write
		/// stores it only when non-empty.
		/// </summary>
		[SerializeField]
		protected string m_strUpdateSoundListDate;

		// ScriptableObject解凍完了したかどうか
		[SerializeField]
		protected bool m_bIsCompleteUnpackScriptableObject;

		// 自身を招待してくれた人のユーザーID.
		[SerializeField]
		protected string m_strInvitedUserID;

		// 自身を招待してくれた人が招待完了報酬を当選した時刻.
		[SerializeField]
		protected long m_nInvitedUnixTime;

		/// <summary>感謝の呪文を入力した人のユーザーIDを記録するリスト.</summary>
		[SerializeField]
		protected List<string> m_strListThanksSpells;

		/// <summary>感謝の呪文の最後の入力時刻.</summary>
		[SerializeField]
		protected long m_nThanksSpellLastInputUnixTime;

		/// <summary>にっこりクラブの入退会間での感謝の呪文の入力回数</summary>
		[SerializeField]
		protected int m_nCurrentTermThanksSpellInputCount;

		/// <summary>[コード図形]をSSAssetBundleから再構成が完了しているかどうか.</summary>
		[SerializeField]
		protected bool m_bIsFirstBootEnabledSSAssetBundleVersion;

		/// <summary>
		/// Server側が返却した"AssetBundleFileListAggregate"内での"AssetBundleFileList"の"date"を記録.
		/// </summary>
		[SerializeField]
		protected string m_strCurrentAssetBundleFileListDate;

		/// <summary>メタップスへのリージョン送信完了済みかどうか.</summary>
		[SerializeField]
		protected bool m_bIsMetapsEventDone_REGION;

		/// <summary>自動選択ダンジョン情報のServerへの送信が成功したかどうか.</summary>
		[SerializeField]
		protected bool m_bIsUpdatePlayerParamsDungeonSelected;

		/// <summary>AssetBundleのダウンロードを試みるかどうか.</summary>
		[SerializeField]
		protected bool m_bIsEnabledDownloadAssetBundle;

		/// <summary>強化素材交換所にて使用する 品物/素材 価格テーブルの最終更新日時.</summary>
		[SerializeField]
		protected string m_strUpdatePriceTableDate;

		/// <summary>ゲーム開始時刻（Unixtime）</summary>
		[SerializeField]
		protected long m_nGameStartUnixTime;

		/// <summary>
		/// アイテム補填完了時はtrue.
		/// </summary>
		[SerializeField]
		protected bool m_bIsRestoredItem;

		/// <summary>
		/// 当選アイテムの呪文コード図形が格納されているアセットバンドル更新日時.
		/// </summary>
		[SerializeField]
		protected string m_strUpdatePresentItemSpellZipDate;

		/// <summary>構築子.</summary>
		public PersistentData()
		{
			// Reset replaces each null reference it covers, so the strings and collections that
			// Write tests with != string.Empty or Count are usable on a fresh object.
			Reset();
		}

		/// <summary>構築子.</summary>
		public PersistentData(StringData sd)
		{
			// Reset runs first so that any field absent from the stream keeps a non-null default;
			// Write leaves out default values, so absent fields are common.
			Reset();
			// Read fills only the fields whose ids appear in sd; all others keep what Reset or the
			// field initial values left.
			Read(sd);
		}

		/// <summary>ユーザー識別ID.</summary>
		public string userID { get { return m_strUserID; } set { m_strUserID = value; } }

		/// <summary>
		/// Holds one date string per Lua file key. The setter and Read replace the whole dictionary
		/// rather than merging entries, and Write stores it only when it has at least one entry.
		/// </summary>
		public Dictionary<string, string> DownloadLuaFileDate { get { return m_strDictDownloadLuaFileDate; } set { m_strDictDownloadLuaFileDate = value; } }
		
		public string downloadLuaFileListDate { get { return m_strDownloadLuaFileListDate; } set { m_strDownloadLuaFileListDate = value; } }

		public string downloadSupportUserListDate { get { return m_strDownloadSupportUserListDate; } set { m_strDownloadSupportUserListDate = value; } }

		public string downloadFraudUserListDate { get { return m_strDownloadFraudUserListDate; } set { m_strDownloadFraudUserListDate = value; } }

		public string updateEventAnnouncementDate { get { return m_strUpdateEventAnnouncementDate; } set { m_strUpdateEventAnnouncementDate = value; } }

		public string updateAssetBundleFileListDate { get { return m_strUpdateAssetBundleFileListDate; } set { m_strUpdateAssetBundleFileListDate = value; } }

		/// <summary>
		/// Same shape and rules as DownloadLuaFileDate, for asset bundle files;
		/// ResetDataDownloadDate and ResetForAssetBundleNotFound both swap in a new empty
		/// dictionary.
		/// </summary>
		public Dictionary<string, string> updateAssetBundleFileDate { get { return m_strDictUpdateAssetBundleFileDate; } set { m_strDictUpdateAssetBundleFileDate = value; } }

		public string updateLockDungeonInfoDate { get { return m_strUpdateLockDungeonInfoDate; } set { m_strUpdateLockDungeonInfoDate = value; } }

		public string updateShopItemsDate { get { return m_strUpdateShopItemsDate; } set { m_strUpdateShopItemsDate = value; } }

		public string updatePrivilegedUserDate { get { return m_strUpdatePrivilegedUserDate; } set { m_strUpdatePrivilegedUserDate = value; } }

		public bool openShopItemsAll { get { return m_bOpenShopItemsAll; } set { m_bOpenShopItemsAll = value; } }

		/// <summary>
		/// Write omits a value of 0, and a new object loaded without this id leaves it at 0, so 0
		/// and absent read back the same; the same holds for the other int and long fields.
		/// </summary>
		public int recievedSupportID { get { return m_nRecievedSupportID; } set { m_nRecievedSupportID = value; } }

		public int recievedUserSupportID { get { return m_nRecievedUserSupportID; } set { m_nRecievedUserSupportID = value; } }

		public bool newsUnchecked { get { return m_bNewsUnchecked; } set { m_bNewsUnchecked = value; } }

		public bool isShowAgreement { get { return m_bIsShowAgreement; } set { m_bIsShowAgreement = value; } }

		public string downloadPresentListDate { get { return m_strDownloadPresentListDate; } set { m_strDownloadPresentListDate = value; } }

		public int recievedPresentID { get { return m_nRecievedPresentID; } set { m_nRecievedPresentID = value; } }

		/// <summary>[最後の通信に成功した時刻](Unix time).</summary>
		public long unixtime { get { return m_nUnixtime; } set { m_nUnixtime = value; } }
	
		/// <summary>[最後の通信に成功した時刻](初期時刻はサインアップ時刻).(Unix time).</summary>
		public long unixtime0 { get { return m_nUnixtime0; } }

		/// <summary>オニギリボーナス購入時刻(Unix time).</summary>
		public long unixtimeForOnigiriBonus { get { return m_nUnixtimeForOnigiriBonus; } set { m_nUnixtimeForOnigiriBonus = value; } }
	
		public string downloadUdidResetUserListDate { get { return m_strDownloadUdidResetUserListDate; } set { m_strDownloadUdidResetUserListDate = value; } }

		public string updateTweetAccountBanListDate { get { return m_strUpdateTweetAccountBanListDate; } set { m_strUpdateTweetAccountBanListDate = value; } }

		public long updateEventAnnouncementUnixTime { get { return m_nUpdateEventAnnouncementUnixTime; } set { m_nUpdateEventAnnouncementUnixTime = value; } }


		/// <summary>
		/// Unlike most string dates, Write tests this one with string.IsNullOrEmpty, so a null
		/// value is skipped rather than written.
		/// </summary>
		public string updateSoundListDate { get { return m_strUpdateSoundListDate; } set { m_strUpdateSoundListDate = value; } }

		public bool isCompleteUnpackScriptableObject { get { return m_bIsCompleteUnpackScriptableObject; } set { m_bIsCompleteUnpackScriptableObject = value; } }

		/// <summary>
		/// 自身を招待してくれた人のユーザーID.
		/// </summary>
		public string invitedUserID { get { return m_strInvitedUserID; } set { m_strInvitedUserID = value; } }

		/// <summary>
		/// 自身を招待してくれた人が招待完了報酬を当選した時刻.
		/// </summary>
		public long invitedUnixTime { get { return m_nInvitedUnixTime; } set { m_nInvitedUnixTime = value; } }

		/// <summary>
		/// SS用の自身が呪文を入力したことがあるユーザーIDのリスト.
		/// </summary>
		public List<string> thanksSpells { get { return m_strListThanksSpells; } set { m_strListThanksSpells = value; } }

		/// <summary>
		/// 感謝の呪文の最後の入力時刻.
		/// </summary>
		public long thanksSpellLastInputUnixTime { get { return m_nThanksSpellLastInputUnixTime; } set { m_nThanksSpellLastInputUnixTime = value; } }

		/// <summary>
		/// にっこりクラブの入退会間での感謝の呪文の入力回数.
		/// </summary>
		public int currentTermThanksSpellInputCount { get { return m_nCurrentTermThanksSpellInputCount; } set { m_nCurrentTermThanksSpellInputCount = value; } }

		/// <summary>
		/// Write stores this flag only when true, so false and absent load the same.
		/// </summary>
		public bool isFirstBootEnabledSSAssetBundleVersion { get { return m_bIsFirstBootEnabledSSAssetBundleVersion; } set { m_bIsFirstBootEnabledSSAssetBundleVersion = value; } }

		/// <summary>
		/// 現在にっこり浜が利用しているAssetBundleFileListAggregate内部に存在するAssetBundleFileListの"date".
		/// Server側が持つ"AssetBundleFileListAggregate"内での"AssetBundleFileList"の"date"そのもの.
		/// </summary>
		public string currentAssetBundleFileListDate { get { return m_strCurrentAssetBundleFileListDate; } set { m_strCurrentAssetBundleFileListDate = value; } }

		/// <summary>
		/// AssetBundleのダウンロードを試みるかどうか.
		/// </summary>
		public bool isEnabledDownloadAssetBundle { get { return m_bIsEnabledDownloadAssetBundle; } set { m_bIsEnabledDownloadAssetBundle = value; } }

		/// <summary>メタップスへのリージョン情報送信完了済みかどうか.</summary>
		public bool isMetapsEventDone_REGION { get { return m_bIsMetapsEventDone_REGION; } set { m_bIsMetapsEventDone_REGION = value; } }

		/// <summary>自動選択ダンジョン情報がServerへの送信成功したかどうか.</summary>
		public bool isUpdatePlayerParamsDungeonSelected { get { return m_bIsUpdatePlayerParamsDungeonSelected; } set { m_bIsUpdatePlayerParamsDungeonSelected = value; } }

		/// <summary>品物/素材 購入価格テーブルの最終更新日時.</summary>
		public string updatePriceTableDate { get { return m_strUpdatePriceTableDate; } set { m_strUpdatePriceTableDate = value; } }

		/// <summary>
		/// ゲーム開始時刻（Unixtime）.
		/// </summary>
		public long gameStartUnixTime { get { return m_nGameStartUnixTime; } set { m_nGameStartUnixTime = value; } }

		/// <summary>
		/// アイテム補填完了したかどうか.
		/// </summary>
		public bool isRestoredItem { get { return m_bIsRestoredItem; } set { m_bIsRestoredItem = value; } }

		/// <summary>当選アイテムの呪文コード図形が格納されているアセットバンドル更新日時.</summary>
		public string updatePresentItemSpellZipDate { get { return m_strUpdatePresentItemSpellZipDate; } set { m_strUpdatePresentItemSpellZipDate = value; } }

		/// <summary>リセット関数.</summary>
		public void Reset()
		{
			// Only null references are replaced. A value already present, for example one just
			// read, is kept, so calling Reset on a loaded object does not clear these dates.
			if (userID == null) { userID = string.Empty; }
			if (DownloadLuaFileDate == null) { DownloadLuaFileDate = new Dictionary<string, string>(); }
			if (downloadLuaFileListDate == null) { downloadLuaFileListDate = string.Empty; }
			if (downloadSupportUserListDate == null) { downloadSupportUserListDate = string.Empty; }
			if (downloadFraudUserListDate == null) { downloadFraudUserListDate = string.Empty; }
			if (updateEventAnnouncementDate == null) { updateEventAnnouncementDate = string.Empty; }
			if (updateAssetBundleFileListDate == null) { updateAssetBundleFileListDate = string.Empty; }
			if (updateAssetBundleFileDate == null) { updateAssetBundleFileDate = new Dictionary<string, string>(); }
			if (updateLockDungeonInfoDate == null) { updateLockDungeonInfoDate = string.Empty; }
			if (updateShopItemsDate == null) { updateShopItemsDate = string.Empty; }
			if (updatePrivilegedUserDate == null) { updatePrivilegedUserDate = string.Empty; }
			if (downloadPresentListDate == null) { downloadPresentListDate = string.Empty; }
			if (downloadUdidResetUserListDate == null) { downloadUdidResetUserListDate = string.Empty; }
			if (updateTweetAccountBanListDate == null) { updateTweetAccountBanListDate = string.Empty; }
			if (updateSoundListDate == null) { updateSoundListDate = string.Empty; }
			if (invitedUserID == null) { invitedUserID = string.Empty; }
			// Write reads thanksSpells.Count, so this list must be non-null before any Write.
			if (thanksSpells == null) { thanksSpells = new List<string>(); }
			if (currentAssetBundleFileListDate == null) { currentAssetBundleFileListDate = string.Empty; }
			// Unlike the lines above, these two are set unconditionally, so Reset always zeroes
			// the game start time and clears the restored flag. The other bool, int and long
			// fields are not touched here. updatePriceTableDate and updatePresentItemSpellZipDate
			// are not null-filled either; Write checks both with IsNullOrEmpty.
			gameStartUnixTime = 0;
			isRestoredItem = false;
		}

		/// <summary>
		/// 最新データ情報のリセット.
		/// </summary>
		public void ResetDataDownloadDate()
		{
			// Empties every download and version date so each list or file compares as never
			// fetched. userID, received IDs, times, flags other than the Metaps one, and the
			// price-table and spell-zip dates are left as they are. Fresh dictionaries are
			// assigned rather than cleared, so a reference obtained earlier through the property
			// keeps its old entries and no longer matches the stored one.
			DownloadLuaFileDate = new Dictionary<string, string>();
			downloadLuaFileListDate = string.Empty;
			downloadSupportUserListDate = string.Empty;
			downloadFraudUserListDate = string.Empty;
			updateEventAnnouncementDate = string.Empty;
			updateAssetBundleFileListDate = string.Empty;
			updateAssetBundleFileDate = new Dictionary<string, string>();
			updateLockDungeonInfoDate = string.Empty;
			updateShopItemsDate = string.Empty;
			updatePrivilegedUserDate = string.Empty;
			downloadPresentListDate = string.Empty;
			downloadUdidResetUserListDate = string.Empty;
			updateTweetAccountBanListDate = string.Empty;
			updateSoundListDate = string.Empty;
			currentAssetBundleFileListDate = string.Empty;
			// The Metaps region flag is cleared here as well, so Write then omits it and a fresh
			// load reads it as false.
			isMetapsEventDone_REGION = false;
		}

		/// <summary>
		/// A narrower reset than ResetDataDownloadDate. It clears only the three asset-bundle
		/// version markers (the list date, the per-file dates and the current aggregate list date)
		/// and leaves the Lua, shop and other dates intact.
		/// </summary>
		public void  ResetForAssetBundleNotFound()
		{
			updateAssetBundleFileListDate = string.Empty;
			updateAssetBundleFileDate = new Dictionary<string, string>();
			currentAssetBundleFileListDate = string.Empty;
		}

		/// <summary>
		/// Parses one object in the layout Write produces. When the next keyword is OBJECT_START,
		/// it loops until OBJECT_END, reading an id and then the value whose type that id's case
		/// selects; otherwise no field changes. Each case calls exactly one typed reader, so the
		/// stream position lands on the next id.
		/// </summary>
		public void Read(StringData sd)
		{
			if(sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_START))
			{
				while(!sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_END))
				{
					// The id is the number Write emitted with (int)eId, cast back to the enum.
					PersistentData.eId id = (PersistentData.eId)sd.ReadNextId();
					switch (id)
					{
					case eId.userID:									userID							= sd.ReadNextDataString();			break;
					// The loaded dictionary replaces the current one outright, so entries not in
					// the stream are dropped.
					case eId.DownloadLuaFileDate:						DownloadLuaFileDate				= sd.ReadNextDataStringDictionary();break;
					case eId.downloadLuaFileListDate:					downloadLuaFileListDate			= sd.ReadNextDataString();			break;
					case eId.downloadSupportUserListDate:				downloadSupportUserListDate		= sd.ReadNextDataString();			break;
					case eId.downloadFraudUserListDate:					downloadFraudUserListDate		= sd.ReadNextDataString();			break;
					case eId.updateEventAnnouncementDate:				updateEventAnnouncementDate		= sd.ReadNextDataString();			break;
					case eId.updateAssetBundleFileListDate:				updateAssetBundleFileListDate	= sd.ReadNextDataString();			break;
					case eId.updateAssetBundleFileDate:					updateAssetBundleFileDate		= sd.ReadNextDataStringDictionary();break;
					case eId._____downloadEventItemInfoDate:			sd.ReadNextDataString();										break;
					case eId.updateLockDungeonInfoDate:					updateLockDungeonInfoDate		= sd.ReadNextDataString();			break;
					case eId._____updateSpecialDungeonInfoDate:			sd.ReadNextDataString();										break;
					case eId.updateShopItemsDate:						updateShopItemsDate				= sd.ReadNextDataString();			break;
					case eId.updatePrivilegedUserDate:					updatePrivilegedUserDate		= sd.ReadNextDataString();			break;
					case eId.openShopItemsAll:							openShopItemsAll				= sd.ReadNextDataBool();			break;
					case eId.recievedSupportID:							recievedSupportID				= sd.ReadNextDataInt();				break;
					case eId.recievedUserSupportID:						recievedUserSupportID			= sd.ReadNextDataInt();				break;
					case eId.newsUnchecked:								newsUnchecked					= sd.ReadNextDataBool();			break;
					case eId.isShowAgreement:							isShowAgreement					= sd.ReadNextDataBool();			break;
					case eId.downloadPresentListDate:					downloadPresentListDate			= sd.ReadNextDataString();			break;
					case eId.recievedPresentID:							recievedPresentID				= sd.ReadNextDataInt();				break;
					// Also copies the loaded value to m_nUnixtime0, which has no setter. For
					// example, a save with unixtime 1000 gives unixtime0 = 1000; a later unixtime
					// = 2000 leaves unixtime0 at 1000 until the next Read. Write never stores
					// unixtime0 itself.
					case eId.unixtime:									unixtime						= sd.ReadNextDataLong(); m_nUnixtime0 = unixtime;			break;
					case eId.unixtimeForOnigiriBonus:					unixtimeForOnigiriBonus			= sd.ReadNextDataLong();			break;
					case eId.downloadUdidResetUserListDate:				downloadUdidResetUserListDate	= sd.ReadNextDataString();			break;
					case eId.updateTweetAccountBanListDate:				updateTweetAccountBanListDate	= sd.ReadNextDataString();			break;
					case eId.updateEventAnnouncementUnixTime:			updateEventAnnouncementUnixTime	= sd.ReadNextDataLong();			break;
					case eId.updateSoundListDate:						updateSoundListDate				= sd.ReadNextDataString();			break;
					case eId.isCompleteUnpackScriptableObject:			isCompleteUnpackScriptableObject = sd.ReadNextDataBool();			break;
					case eId.invitedUserID:								invitedUserID					= sd.ReadNextDataString();			break;
					case eId.invitedUnixTime:							invitedUnixTime					= sd.ReadNextDataLong();			break;
					// Replaces the list, so the ids loaded here are the whole set.
					case eId.thanksSpells:								thanksSpells					= sd.ReadNextDataStringList();		break;
					case eId.thanksSpellLastInputUnixTime:				thanksSpellLastInputUnixTime	= sd.ReadNextDataLong();			break;
					case eId.currentTermThanksSpellInputCount:			currentTermThanksSpellInputCount = sd.ReadNextDataInt();			break;
					case eId.isFirstBootEnabledSSAssetBundleVersion:	isFirstBootEnabledSSAssetBundleVersion = sd.ReadNextDataBool();		break;
					case eId.currentAssetBundleFileListDate:			currentAssetBundleFileListDate	= sd.ReadNextDataString();			break;
					case eId.isMetapsEventDone_REGION:					isMetapsEventDone_REGION		= sd.ReadNextDataBool();			break;
					case eId.isUpdatePlayerParamsDungeonSelected:		isUpdatePlayerParamsDungeonSelected = sd.ReadNextDataBool();		break;
					case eId.isEnabledDownloadAssetBundle:				isEnabledDownloadAssetBundle	= sd.ReadNextDataBool();			break;
					case eId.updatePriceTableDate:						updatePriceTableDate			= sd.ReadNextDataString();			break;
					// When present, this overrides the zero that Reset set in the StringData
					// constructor.
					case eId.gameStartUnixTime:							gameStartUnixTime				= sd.ReadNextDataLong();			break;
					case eId.isRestoredItem:							isRestoredItem					= sd.ReadNextDataBool();			break;
					case eId.updatePresentItemSpellZipDate:				updatePresentItemSpellZipDate	= sd.ReadNextDataString();			break;
					}
				}
			}
		}

		/// <summary>
		/// Emits OBJECT_START, then an id/value pair for each field that differs from its default
		/// (non-empty string or collection, non-zero number, true flag), then OBJECT_END. Omitted
		/// fields come back as defaults when read into a new PersistentData(sd). Pairs follow enum
		/// order here, but Read does not depend on order because each value is tagged.
		/// </summary>
		public void Write(StringData sd)
		{
			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_START);

			// != string.Empty is true for null, so these string checks and the Count checks below
			// depend on Reset having replaced nulls.
			if(userID != string.Empty)											{ sd.WriteId((int)eId.userID							); sd.WriteDataString(userID); }
			if(DownloadLuaFileDate.Count > 0)									{ sd.WriteId((int)eId.DownloadLuaFileDate				); sd.WriteDataStringDictionary(DownloadLuaFileDate); }
			if(downloadLuaFileListDate != string.Empty)							{ sd.WriteId((int)eId.downloadLuaFileListDate			); sd.WriteDataString(downloadLuaFileListDate); }
			if(downloadSupportUserListDate != string.Empty)						{ sd.WriteId((int)eId.downloadSupportUserListDate		); sd.WriteDataString(downloadSupportUserListDate);	}
			if(downloadFraudUserListDate != string.Empty)						{ sd.WriteId((int)eId.downloadFraudUserListDate			); sd.WriteDataString(downloadFraudUserListDate); }
			if(updateEventAnnouncementDate != string.Empty)						{ sd.WriteId((int)eId.updateEventAnnouncementDate		); sd.WriteDataString(updateEventAnnouncementDate); }
			if(updateAssetBundleFileListDate != string.Empty)					{ sd.WriteId((int)eId.updateAssetBundleFileListDate		); sd.WriteDataString(updateAssetBundleFileListDate); }
			if(updateAssetBundleFileDate.Count > 0)								{ sd.WriteId((int)eId.updateAssetBundleFileDate			); sd.WriteDataStringDictionary(updateAssetBundleFileDate); }
			if(updateLockDungeonInfoDate != string.Empty)						{ sd.WriteId((int)eId.updateLockDungeonInfoDate			); sd.WriteDataString(updateLockDungeonInfoDate); }
			if(updateShopItemsDate != string.Empty)								{ sd.WriteId((int)eId.updateShopItemsDate				); sd.WriteDataString(updateShopItemsDate); }
			if(updatePrivilegedUserDate != string.Empty)						{ sd.WriteId((int)eId.updatePrivilegedUserDate			); sd.WriteDataString(updatePrivilegedUserDate); }
			// Flags are written only when true, so a saved false and a missing entry load the
			// same.
			if(openShopItemsAll == true)										{ sd.WriteId((int)eId.openShopItemsAll					); sd.WriteDataBool(openShopItemsAll); }
			if(recievedSupportID != 0)											{ sd.WriteId((int)eId.recievedSupportID					); sd.WriteDataInt(recievedSupportID); }
			if(recievedUserSupportID != 0)										{ sd.WriteId((int)eId.recievedUserSupportID				); sd.WriteDataInt(recievedUserSupportID); }
			if(newsUnchecked == true)											{ sd.WriteId((int)eId.newsUnchecked						); sd.WriteDataBool(newsUnchecked); }
			if(	isShowAgreement == true )											{ sd.WriteId((int)eId.isShowAgreement					); sd.WriteDataBool(isShowAgreement); }
			if(downloadPresentListDate != string.Empty)							{ sd.WriteId((int)eId.downloadPresentListDate			); sd.WriteDataString(downloadPresentListDate); }
			if(recievedPresentID != 0)											{ sd.WriteId((int)eId.recievedPresentID					); sd.WriteDataInt(recievedPresentID); }
			// Written only when non-zero; on load Read also copies it into unixtime0.
			if(unixtime != 0)													{ sd.WriteId((int)eId.unixtime							); sd.WriteDataLong(unixtime); }
			if(unixtimeForOnigiriBonus != 0)									{ sd.WriteId((int)eId.unixtimeForOnigiriBonus			); sd.WriteDataLong(unixtimeForOnigiriBonus); }
			if(downloadUdidResetUserListDate != string.Empty)					{ sd.WriteId((int)eId.downloadUdidResetUserListDate		); sd.WriteDataString(downloadUdidResetUserListDate); }
			if(updateTweetAccountBanListDate != string.Empty)					{ sd.WriteId((int)eId.updateTweetAccountBanListDate		); sd.WriteDataString(updateTweetAccountBanListDate); }
			if(updateEventAnnouncementUnixTime != 0)							{ sd.WriteId((int)eId.updateEventAnnouncementUnixTime	); sd.WriteDataLong(updateEventAnnouncementUnixTime); }
			if(string.IsNullOrEmpty(updateSoundListDate) == false)				{ sd.WriteId((int)eId.updateSoundListDate				); sd.WriteDataString(updateSoundListDate); }
			if(isCompleteUnpackScriptableObject == true)						{ sd.WriteId((int)eId.isCompleteUnpackScriptableObject	); sd.WriteDataBool(isCompleteUnpackScriptableObject); }
			if(string.IsNullOrEmpty(invitedUserID) == false)					{ sd.WriteId((int)eId.invitedUserID						); sd.WriteDataString(invitedUserID); }
			if(invitedUnixTime != 0)											{ sd.WriteId((int)eId.invitedUnixTime					); sd.WriteDataLong(invitedUnixTime); }
			if(thanksSpells.Count > 0)											{ sd.WriteId((int)eId.thanksSpells						); sd.WriteDataStringList(thanksSpells); }
			if(thanksSpellLastInputUnixTime != 0)								{ sd.WriteId((int)eId.thanksSpellLastInputUnixTime		); sd.WriteDataLong(thanksSpellLastInputUnixTime); }
			if(currentTermThanksSpellInputCount != 0)							{ sd.WriteId((int)eId.currentTermThanksSpellInputCount	); sd.WriteDataLong(currentTermThanksSpellInputCount); }
			// != false is the same test as the == true used for the other flags.
			if(isFirstBootEnabledSSAssetBundleVersion != false)					{ sd.WriteId((int)eId.isFirstBootEnabledSSAssetBundleVersion); sd.WriteDataBool(isFirstBootEnabledSSAssetBundleVersion); }
			if(currentAssetBundleFileListDate != string.Empty)					{ sd.WriteId((int)eId.currentAssetBundleFileListDate	); sd.WriteDataString(currentAssetBundleFileListDate); }
			if(isMetapsEventDone_REGION == true)								{ sd.WriteId((int)eId.isMetapsEventDone_REGION			); sd.WriteDataBool(isMetapsEventDone_REGION); }
			if(isUpdatePlayerParamsDungeonSelected == true)						{ sd.WriteId((int)eId.isUpdatePlayerParamsDungeonSelected); sd.WriteDataBool(isUpdatePlayerParamsDungeonSelected); }
			if(isEnabledDownloadAssetBundle == true)							{ sd.WriteId((int)eId.isEnabledDownloadAssetBundle		); sd.WriteDataBool(isEnabledDownloadAssetBundle); }
			if(string.IsNullOrEmpty(updatePriceTableDate) == false )			{ sd.WriteId((int)eId.updatePriceTableDate				); sd.WriteDataString(updatePriceTableDate); }
			if(gameStartUnixTime != 0)											{ sd.WriteId((int)eId.gameStartUnixTime					); sd.WriteDataLong(gameStartUnixTime); }
			if(isRestoredItem == true)											{ sd.WriteId((int)eId.isRestoredItem					); sd.WriteDataBool(isRestoredItem); }
			if(string.IsNullOrEmpty(updatePresentItemSpellZipDate) == false)	{ sd.WriteId((int)eId.updatePresentItemSpellZipDate		); sd.WriteDataString(updatePresentItemSpellZipDate); }

			// Read's loop stops only when this keyword comes next.
			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_END);
		}



	}
}
