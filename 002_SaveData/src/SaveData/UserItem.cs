/*
 * Holds the saved fields of one owned equipment item and converts them to and from a StringData
 * stream, tagging each field with its eId number. Write skips any field still at its default, and
 * Read fills fields over the defaults that Reset sets first. The static helpers build history keys
 * of the form "id|type|from", where from is an eLogFrom code that may carry "_" plus a dungeon or
 * haraheri ID. They also test keys for reserve or init codes, map reserve codes to their normal
 * codes, and turn the from part into a localized display string using master data.
 */
namespace SaveData {
using System;
using UnityEngine;

	[Serializable]
	public class UserItem {
		/// <summary>
		/// These numbers are the field tags that Write stores and Read matches. Because invalid is
		/// -1, id is tag 0, equiped 1, and so on in order, so inserting or reordering members
		/// changes the tags and data written earlier no longer maps to the right fields.
		/// </summary>
		protected enum eId {
			invalid = -1,

			id,
			equiped,
			/* 強化レベル */
			EnhanceLevel,
			/* 強化経験値 */
			EnhanceExp,
			/* 神格化に利用可能かどうか */
			isBase,
			/* 神格化素材に利用可能かどうか */
			isMaterial,
			/* 獲得直後の状態 */
			isNew,
			/* 神格化進化演出を見たかどうか */
			evoSignDemo,
			time,
			logFrom,
			isLock,
			isFavorite,
			
			max
		};

		/// <summary>
		/// Each member's name, taken through ToString(), is the code stored in the from part of a
		/// history key and compared as text by the helpers below. Renaming a member changes the
		/// stored text and how existing keys are matched.
		/// </summary>
		public enum eLogFrom {
			Unk,	/* 不明 */
			Dng,	/* ダンジョン周回報酬 */
			DnD,	/* ダンジョン超級クリア報酬 */
			DnR,	/* ダンジョン超級クリア報酬（未獲得時の再配布分） */
			Rwd,	/* ダンジョンランキング報酬 */
			Con,	/* ダンジョンコンティニュー演出 */
			Hrh,	/* ハラヘリ冒険者 */
			Shp,	/* ショップ購入 */
			Enh,	/* 強化 */
			Evo,	/* 進化 */
			Sel,	/* 売却 */
			Brk,	/* 壊れやすい装備の破壊 */
			Evt,	/* イベント */
			Swp,	/* 一掃 */
			Prs,	/* プレゼント (一部災厄防衛の報酬で利用) */
			Sup,	/* サポート */
			Spl,	/* チートコマンド */
			Rst,	/* リストア */
			Dbg,	/* デバッグ */
			Int,	/* 初期化 */
			BrR,	/* 壊れやすい装備の破壊（未破壊時の再配布分） */
			SSS,	/* スタンプシート一掃 */
			TwB,	/* ツイート記念プレゼント */
			MER,	/* 対戦装備報酬 */
			BUY,	/* アイテムショップ購入 */
			Set,	/* 宝箱ルーレット */
			Exc,	/* 交換 */
		};

		public enum eLogType {
			G,	 /* Get */
			L,	 /* Lose */
			E,	 /* Enhance */
			I,	 /* Information */
		};

		[SerializeField]
		protected string	m_strId				= null;
		[SerializeField]
		protected int		m_nEquiped			= 0;
		[SerializeField]
		protected int		m_nEnhanceLevel		= 0;
		[SerializeField]
		protected int		m_nEnhanceExp		= 0;
		[SerializeField]
		protected int		m_nIsBase			= 0;
		[SerializeField]
		protected int		m_nIsMaterial		= 0;
		[SerializeField]
		protected int		m_nIsNew			= 0;
		[SerializeField]
		protected int		m_nEvoSignDemo		= 0;
		[SerializeField]
		protected int		m_nTime				= 0;
		[SerializeField]
		protected string	m_strLogFrom		= null;
		[SerializeField]
		protected bool		m_bIsLock			= false;
		[SerializeField]
		protected bool		m_bIsFavorite		= false;

		/// <summary>
		/// Copies every field through its property. Passing null throws a NullReferenceException on
		/// the first access.
		/// </summary>
		public UserItem(UserItem userItem){
			id						= userItem.id;
			equiped					= userItem.equiped;
			EnhanceLevel			= userItem.EnhanceLevel;
			EnhanceExp				= userItem.EnhanceExp;
			isBase					= userItem.isBase;
			isMaterial				= userItem.isMaterial;
			isNew					= userItem.isNew;
			evoSignDemo				= userItem.evoSignDemo;
			time					= userItem.time;
			logFrom					= userItem.logFrom;
			isLock					= userItem.isLock;
			isFavorite				= userItem.isFavorite;
		}
			
		public UserItem() {
			Reset();
		}

		/// <summary>
		/// Reset runs before Read because Write omits default-valued fields, so any field missing
		/// from the stream must already hold its default.
		/// </summary>
		public UserItem( StringData sd ) {
			Reset();
			Read( sd );
		}

		/// <summary>
		/// The values are stored as given, with no Reset. A null id or logFrom stays null and
		/// differs from string.Empty in Write's checks.
		/// </summary>
		public UserItem (
			string id,
			int equiped,
			int EnhanceLevel,
			int EnhanceExp,
			int isBase,
			int isMaterial,
			int isNew,
			int evoSignDemo,
			int time,
			string logFrom,
			bool isLock,
			bool isFavorite
		) {
			this.id						= id;
			this.equiped				= equiped;
			this.EnhanceLevel			= EnhanceLevel;
			this.EnhanceExp				= EnhanceExp;
			this.isBase					= isBase;
			this.isMaterial				= isMaterial;
			this.isNew					= isNew;
			this.evoSignDemo			= evoSignDemo;
			this.time					= time;
			this.logFrom				= logFrom;
			this.isLock					= isLock;
			this.isFavorite				= isFavorite;

		}

		/// <summary>
		/// Splits the key on '|' and needs at least three parts, the third being the from code. For
		/// example, "eq01|G|Int" gives false, "eq01|G|Dng_12" gives true, and "eq01|G" gives false.
		/// </summary>
		public static bool CheckRegistKey(string key){
			if(string.IsNullOrEmpty(key) == true){
				return false;
			}

			char[] delimiter = {'|'};
			string[] str = key.Split( delimiter );

			if( str.Length < 3 ){
				return false;
			}

			string logFrom = str[2];
			/* 予約ステータスは除外 */
			if(logFrom.Contains(eLogFrom.Int.ToString())){
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns true only when the third '|' part contains DnR or BrR. For example,
		/// "eq01|G|DnR_12" gives true and "eq01|G|Dng_12" gives false.
		/// </summary>
		public static bool CheckReserveKey(string key){
			if(string.IsNullOrEmpty(key) == true){
				return false;
			}
			
			char[] delimiter = {'|'};
			string[] str = key.Split( delimiter );
			
			if( str.Length < 3 ){
				return false;
			}
			
			string logFrom = str[2];

			if(logFrom.Contains(eLogFrom.DnR.ToString()) == true){
				return true;
			}

			if(logFrom.Contains(eLogFrom.BrR.ToString()) == true){
				return true;
			}

			return false;
		}

		/// <summary>
		/// Replace acts on the whole key, not only the from part. For example, "eq01|G|DnR_12"
		/// becomes "eq01|G|Dng_12". A null key throws.
		/// </summary>
		public static string ConvReserveKey(string key){
			key = key.Replace(eLogFrom.DnR.ToString(), eLogFrom.Dng.ToString());
			key = key.Replace(eLogFrom.BrR.ToString(), eLogFrom.Brk.ToString());

			return key;
		}

		/// <summary>
		/// Compares from by exact equality, unlike the key checks above. For example, id "eq01",
		/// type "G", from "Dng" with a dungeonID of 12 yields "eq01|G|Dng_12".
		/// </summary>
		public static string FormatLogInfo(string id, string type, string from){
			/* ダンジョン超級クリア報酬とダンジョン周回（できれば情報取得周回を含む）報酬だけは入手した敵情報を添えておきたいので */
			/* from の文字列にダンジョンIDを付加しておく */
			bool bLogDungeon = false;
			bool bLogHaraheri = false;
			if(from == eLogFrom.DnD.ToString()){
				bLogDungeon = true;
			}else if(from == eLogFrom.Dng.ToString() || from == eLogFrom.DnR.ToString()){
				bLogDungeon = true;
			/* ランキング報酬も入手される時点で特殊なタイミングになるのでログにダンジョンIDを添える */
			}else if(from == eLogFrom.Rwd.ToString()){
				bLogDungeon = true;
			/* 周回演出付きダンジョンの場合もダンジョンIDを添えておく */
			}else if(from == eLogFrom.Con.ToString()){
				bLogDungeon = true;
			/* 未初見ハラヘリはハラヘリIDをログに添える */
			}else if(from == eLogFrom.Hrh.ToString()){
				bLogHaraheri = true;
			}
			// DnD, Dng, DnR, Rwd and Con get the current dungeon ID, and Hrh gets the current
			// haraheri ID. Every other code is joined unchanged.
			if(bLogDungeon){
				from += "_" + PlayerParamsManager.GetInstance().dungeonID;
			}else if(bLogHaraheri){
				from += "_" + PlayerParamsManager.GetInstance().haraheriId;
			}

			string str = string.Concat(id, '|', type, '|', from);
			return str;
		}
		/// <summary>
		/// Reverses FormatLogInfo's suffix: "Dng_12" splits into from "Dng" and targetID "12".
		/// Codes without a branch, such as Unk or Exc, get the unknown text.
		/// </summary>
		public static string FormatLogFromForDisp(string fromAndTargetID){
			string from = string.Empty;
			string targetID = string.Empty;
			// Only the first '_' splits, so any later underscores stay inside targetID. With no
			// '_', targetID stays empty.
			int pos = fromAndTargetID.IndexOf('_');
			if(0<=pos){
				from = fromAndTargetID.Substring(0, pos);
				targetID = fromAndTargetID.Substring(pos+1);
			}else{
				from = fromAndTargetID;
			}
			// For dungeon codes strFormat stays empty, so the result is just the dungeon name. It
			// is an empty string if no dungeon master data is found.
			bool bDng = false;
			bool bHrh = false;
			string strFormat = string.Empty;
			if(from == eLogFrom.DnD.ToString()){
				bDng = true;
			}else if(from == eLogFrom.Dng.ToString() || from == eLogFrom.DnR.ToString()){
				bDng = true;
			}else if(from == eLogFrom.Rwd.ToString()){
				bDng = true;
			}else if(from == eLogFrom.Con.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromContinue" );
			}else if(from == eLogFrom.Hrh.ToString()){
				bHrh = true;
			}else if(from == eLogFrom.Shp.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromShop" );
			}else if(from == eLogFrom.Enh.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromEnhance" );
			}else if(from == eLogFrom.Evo.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromEvolution" );
			}else if(from == eLogFrom.Sel.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromSell" );
			}else if(from == eLogFrom.Brk.ToString() || from == eLogFrom.BrR.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromBroken" );
			}else if(from == eLogFrom.Evt.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromEvent" );
			}else if(from == eLogFrom.Swp.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromSweep" );
			}else if(from == eLogFrom.Prs.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromPresent" );
			}else if(from == eLogFrom.Sup.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromSupport" );
			}else if(from == eLogFrom.Spl.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromSpell" );
			}else if(from == eLogFrom.Rst.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromRestore" );
			}else if(from == eLogFrom.Dbg.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromDebug" );
			}else if(from == eLogFrom.Int.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromInit" );
			}else if(from == eLogFrom.SSS.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromSweepStampSheet" );
			}else if(from == eLogFrom.TwB.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromTweetBonusPresent" );
			}else if(from == eLogFrom.MER.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_MatchEquipmentReward" );
			}else if(from == eLogFrom.BUY.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromItemShop" );
			}else if(from == eLogFrom.Set.ToString()){
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromShopSet" );
			}else{
				strFormat = LocalizedStringManager.GetInstance().getLocalizedString("ItemHistory_FromUnknown" );
			}
			if(bDng){
				DungeonsMasterData dungeonMasterData = DungeonsMasterManager.GetInstance().GetMasterData(targetID, true);
				if(dungeonMasterData!=null){
					strFormat = dungeonMasterData.name + strFormat;
				}
			}else if(bHrh){
				HaraheriAdventurerMasterData haraheriMasterData = HaraheriAdventurerMasterManager.GetInstance().GetMasterData(targetID);
				if(haraheriMasterData!=null){
					string adventurerName = LocalizedStringManager.GetInstance().getLocalizedString(haraheriMasterData.name);
					strFormat = adventurerName;
				}
			}
			return strFormat;
		}

		public string id {
			get { return m_strId; }
			set{ m_strId = value; }
		}
		public int equiped {
			get { return m_nEquiped; }
			set{ m_nEquiped = value; }
		}
		public int EnhanceLevel {
			get { return m_nEnhanceLevel; }
			set{ m_nEnhanceLevel = value; }
		}
		public int EnhanceExp {
			get { return m_nEnhanceExp; }
			set{ m_nEnhanceExp = value; }
		}
		public int isBase {
			get { return m_nIsBase; }
			set{ m_nIsBase = value; }
		}
		public int isMaterial {
			get { return m_nIsMaterial; }
			set{ m_nIsMaterial = value; }
		}
		public int isNew {
			get { return m_nIsNew; }
			set{ m_nIsNew = value; }
		}
		public int evoSignDemo {
			get { return m_nEvoSignDemo; }
			set{ m_nEvoSignDemo = value; }
		}
		public int time {
			get { return m_nTime; }
			set{ m_nTime = value; }
		}
		public string logFrom {
			get { return m_strLogFrom; }
			set{ m_strLogFrom = value; }
		}
		public bool isLock {
			get { return m_bIsLock; }
			set{ m_bIsLock = value; }
		}
		public bool isFavorite {
			get { return m_bIsFavorite; }
			set{ m_bIsFavorite = value; }
		}

		/// <summary>
		/// These defaults are the same values Write skips, so a reset item writes only the "Unk"
		/// logFrom.
		/// </summary>
		public void Reset() {
			id					= string.Empty;
			equiped				= 0;
			EnhanceLevel		= 0;
			EnhanceExp			= 0;
			isBase				= 0;
			isMaterial			= 0;
			isNew				= 0;
			evoSignDemo			= 0;
			time				= 0;
			m_strLogFrom		= eLogFrom.Unk.ToString();
			m_bIsLock			= false;
			m_bIsFavorite		= false;
		}

		/// <summary>
		/// If the next keyword is not OBJECT_START, nothing is read and the fields keep their
		/// current values. Otherwise tags are read until OBJECT_END.
		/// </summary>
		public void Read( StringData sd ) {
			if( sd.CheckNextKeyWord( StringData.eKeyWord.OBJECT_START ) == true ) {
				while( sd.CheckNextKeyWord( StringData.eKeyWord.OBJECT_END ) == false ) {
					eId eid = (eId)sd.ReadNextId();
					switch( eid ) {
						case eId.id:				id					= sd.ReadNextDataString();		break;
						case eId.equiped:			equiped				= sd.ReadNextDataInt();			break;
						case eId.EnhanceLevel:		EnhanceLevel		= sd.ReadNextDataInt();			break;
						case eId.EnhanceExp:		EnhanceExp			= sd.ReadNextDataInt();			break;
						case eId.isBase:			isBase				= sd.ReadNextDataInt();			break;
						case eId.isMaterial:		isMaterial			= sd.ReadNextDataInt();			break;
						case eId.isNew:				isNew				= sd.ReadNextDataInt();			break;
						case eId.evoSignDemo:		evoSignDemo			= sd.ReadNextDataInt();			break;
						case eId.time:				time				= sd.ReadNextDataInt();			break;
						case eId.logFrom:			logFrom				= sd.ReadNextDataString();		break;
						case eId.isLock:			isLock				= sd.ReadNextDataBool();		break;
						case eId.isFavorite:		isFavorite			= sd.ReadNextDataBool();		break;
						// The default case reads no value, so any tag that Write emits needs a
						// matching case here.
						default:
							break;
					}
				}
			}
		}

		/// <summary>
		/// Each field is written as a tag followed by its value only when it differs from its Reset
		/// default. Read pairs with this by resetting first and then overlaying whatever tags are
		/// present.
		/// </summary>
		public void Write( StringData sd ) {
			sd.WriteKeyWord( StringData.eKeyWord.OBJECT_START );
			if( id != string.Empty ) {
				sd.WriteId((int)eId.id);
				sd.WriteDataString(id);
			}
			if( equiped != 0 ) {
				sd.WriteId((int)eId.equiped);
				sd.WriteDataInt(equiped);
			}
			if( EnhanceLevel != 0 ) {
				sd.WriteId((int)eId.EnhanceLevel);
				sd.WriteDataInt(EnhanceLevel);
			}
			if( EnhanceExp != 0 ) {
				sd.WriteId((int)eId.EnhanceExp);
				sd.WriteDataInt(EnhanceExp);
			}
			if( isBase != 0 ) {
				sd.WriteId((int)eId.isBase);
				sd.WriteDataInt(isBase);
			}
			if( isMaterial != 0 ) {
				sd.WriteId((int)eId.isMaterial);
				sd.WriteDataInt(isMaterial);
			}
			if( isNew != 0 ) {
				sd.WriteId((int)eId.isNew);
				sd.WriteDataInt(isNew);
			}
			if( evoSignDemo != 0 ) {
				sd.WriteId((int)eId.evoSignDemo);
				sd.WriteDataInt(evoSignDemo);
			}
			if( time != 0 ) {
				sd.WriteId((int)eId.time);
				sd.WriteDataInt(time);
			}
			if(logFrom != string.Empty){
				sd.WriteId((int)eId.logFrom);
				sd.WriteDataString(logFrom);
			}
			if (isLock != false){
				sd.WriteId((int)eId.isLock);
				sd.WriteDataBool(isLock);
			}
			if (isFavorite != false){
				sd.WriteId((int)eId.isFavorite);
				sd.WriteDataBool(isFavorite);
			}

			sd.WriteKeyWord( StringData.eKeyWord.OBJECT_END );
		}

		/// <summary>
		/// Looks up the item's equipment master data by id. Returns true only if that data exists
		/// and its material is set to something other than "none"; a missing entry gives false.
		/// </summary>
		public bool IsMaterialForWeapon(){
			EquipmentsMasterData emd = EquipmentsMasterManager.GetInstance().GetMasterData(id);
			if( emd != null && emd.material != null && emd.material != "none" ){
				return true;
			}
			return false;
		}
	}
}
