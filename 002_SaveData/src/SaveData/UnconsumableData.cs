/*
 * Keeps per-player flags and counters that persist between sessions: ducks and their events,
 * one-time bonus claims, store-related markers, a purchase total and a timestamp. Read and Write
 * move them through StringData as id/value pairs keyed by eId numbers. Write emits only
 * non-default values, so Read relies on Reset to restore the rest. CheckEventIdForMamazon picks
 * the next room event by priority. For bonus events it calls ReserveBonus, which computes rewards
 * into instance fields and pushes a Lua table. FixBonusThenSave must later be called with the same
 * bonus id to grant those reserved rewards and save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace SaveData {
	/// <summary>
	/// Unity serialization covers only the m_ fields marked SerializeField; the id-based Read/Write
	/// text format below is a separate path over the same values.
	/// </summary>
	[System.Serializable]
	public class UnConsumableData {
		#region 消耗しないデータの定義

		/// <summary>
		/// The numeric values are the keys stored in save text. invalid is -1, so hasDuck1 is 0 and
		/// each later member's id is its position. Inserting or reordering members shifts the id of
		/// every later entry, and old saves would then load into the wrong fields.
		/// </summary>
		protected enum eId {
			invalid = -1,

			hasDuck1,
			hasDuck2,
			hasDuck3,

			doneEvent1,
			doneEvent2,
			doneEvent3,

			hasMemory,

			doneMemory,
			doneDuckBonus,
			donePakoBonus,
			doneMemoryBonus,
			donePurchaseSoko240Compensation,
			doneSoko100Bonus,
			doneSoko200Bonus,
			doneSoko300Bonus,
			checkSoko240Purchased,
			numSoko240Purchased,
			doneSoko400Bonus,
			doneSoko500Bonus,
			doneSoko600Bonus,
			doneSoko700Bonus,
			hasSatoQuest,
			doneSatoQuest,
			doneCalcTotalPurchasedPrice,
			totalPurchasedPrice,
			doneUpdateTotalPurchasedPriceApology,
			hasKamenoyuGold,
			doneKamenoyuGold,
			hasJalnotorMusic,
			doneJalnotorMusic,
			hasSuperPharaoh,
			doneSuperPharaoh,
			hasBeginnerSet,
			doneBeginnerSet,
			beginnerSetPurchasedServerTime,
			hasPremiumSet,
			donePremiumSet,

			max	// このmaxの意味は「このケース以外だったら」の意味の判定なので、最後に入れる所は変更しないで下さい
		}

		/// <summary>
		/// Member names, turned into strings with ToString, serve as the bonus ids. They are passed
		/// to IsMamazonBonusEnable, ReserveBonus and FixBonusThenSave and are built into event
		/// names such as "RoomEvent.RoomEventBonus_Pako_INIT". Renaming a member changes all of
		/// these strings.
		/// </summary>
		protected enum eBonusId
		{
			Invalid,
			Soko240Compensation,
			Duck,
			Pako,
			Memory,
			SokoTotal100,
			SokoTotal200,
			SokoTotal300,
			SokoTotal400,
			SokoTotal500,
			SokoTotal600,
			SokoTotal700,
		}
		#endregion

		#region セーブパラメータ(読み込み時にチェックされます)

		// アヒルその１
		[UnityEngine.SerializeField]
		protected bool m_bHasDuck1;

		// アヒルその２
		[UnityEngine.SerializeField]
		protected bool m_bHasDuck2;

		// アヒルその３
		[UnityEngine.SerializeField]
		protected bool m_bHasDuck3;

		// アヒルその１の会話を見た
		[UnityEngine.SerializeField]
		protected bool m_bDoneEvent1;

		// アヒルその２の会話を見た
		[UnityEngine.SerializeField]
		protected bool m_bDoneEvent2;

		// アヒルその３の会話を見た
		[UnityEngine.SerializeField]
		protected bool m_bDoneEvent3;

		// データCDを持ってる
		[UnityEngine.SerializeField]
		protected bool m_bHasMemory;

		// データCDの会話を見た
		[UnityEngine.SerializeField]
		protected bool m_bDoneMemory;

		// アヒルバナーボタンのボーナスを受け取った
		[UnityEngine.SerializeField]
		protected bool m_bDoneDuckBonus;

		// パコと遊ぶボタンのボーナスを受け取った
		[UnityEngine.SerializeField]
		protected bool m_bDonePakoBonus;

		// メモリバナーボタンのボーナスを受け取った
		[UnityEngine.SerializeField]
		protected bool m_bDoneMemoryBonus;

		// 倉庫が240まで増えた場合の補償 購入した場合 地下からに販促
		[UnityEngine.SerializeField]
		protected bool m_bDonePurchaseSoko240Compensation;

		// 総アイテム数100の販促
		[UnityEngine.SerializeField]
		protected bool m_bDoneSoko100Bonus;

		// 総アイテム数200の販促
		[UnityEngine.SerializeField]
		protected bool m_bDoneSoko200Bonus;

		// 総アイテム数300の販促
		[UnityEngine.SerializeField]
		protected bool m_bDoneSoko300Bonus;

		// 倉庫240補償の購入履歴チェック
		[UnityEngine.SerializeField]
		protected bool m_bCheckSoko240Purchased;

		// 倉庫240の購入した数
		[UnityEngine.SerializeField]
		protected int m_nNumSoko240Purchased;

		// 総アイテム数400の販促
		[UnityEngine.SerializeField]
		protected bool m_bDoneSoko400Bonus;

		// 総アイテム数500の販促
		[UnityEngine.SerializeField]
		protected bool m_bDoneSoko500Bonus;

		// 総アイテム数600の販促
		[UnityEngine.SerializeField]
		protected bool m_bDoneSoko600Bonus;

		// 総アイテム数700の販促
		[UnityEngine.SerializeField]
		protected bool m_bDoneSoko700Bonus;

		// サトールイベントがある
		[UnityEngine.SerializeField]
		protected bool m_bHasSatoQuest;

		// サトールイベントを見た
		[UnityEngine.SerializeField]
		protected bool m_bDoneSatoQuest;

		// 課金履歴から総購入金額を計算
		[UnityEngine.SerializeField]
		protected bool m_bDoneCalcTotalPurchasedPrice;

		// 総購入金額
		[UnityEngine.SerializeField]
		protected int m_nTotalPurchasedPrice;

		// 総購入金額のお詫び済み
		[UnityEngine.SerializeField]
		protected bool m_bDoneUpdateTotalPurchasedPriceApology;

		// 亀能湯の金の能力
		[UnityEngine.SerializeField]
		protected bool m_bHasKamenoyuGold;
		
		// 亀能湯の金の能力の会話を見た
		[UnityEngine.SerializeField]
		protected bool m_bDoneKamenoyuGold;

		// 坊主の音楽
		[UnityEngine.SerializeField]
		protected bool m_bHasJalnotorMusic;
		
		// 坊主の音楽の能力の会話を見た
		[UnityEngine.SerializeField]
		protected bool m_bDoneJalnotorMusic;

		// スーパーファラオ獲得
		[UnityEngine.SerializeField]
		protected bool m_bHasSuperPharaoh;
		
		// スーパーファラオ獲得の会話を見た
		[UnityEngine.SerializeField]
		protected bool m_bDoneSuperPharaoh;

		// 初回ボーナスを獲得できる
		[UnityEngine.SerializeField]
		protected bool m_bHasBeginnerSet;
		
		// 初回ボーナスの会話を見た
		[UnityEngine.SerializeField]
		protected bool m_bDoneBeginnerSet;

		// 初回ボーナスの購入タイムスタンプ
		[UnityEngine.SerializeField]
		protected long m_nBeginnerSetPurchasedServerTime;

		// プレミアムセットを購入している
		[UnityEngine.SerializeField]
		protected bool m_bHasPremiumSet;

		// プレミアムセットの会話を見た
		[UnityEngine.SerializeField]
		protected bool m_bDonePremiumSet;
		#endregion

		#region セーブパラメータのアクセッサの定義

		// アヒルその１
		public bool hasDuck1 {
			get { return m_bHasDuck1; }
			set { m_bHasDuck1 = value; }
		}

		// アヒルその２
		public bool hasDuck2 {
			get { return m_bHasDuck2; }
			set { m_bHasDuck2 = value; }
		}

		// アヒルその３
		public bool hasDuck3 {
			get { return m_bHasDuck3; }
			set { m_bHasDuck3 = value; }
		}

		// アヒルの数
		public int numDuckTotal
		{
			// Counts only ducks that are both owned and whose event has been seen. For example,
			// hasDuck1 and hasDuck2 with only doneEvent1 set gives 1. checkEscapeFromOtherEvent
			// uses this count to decide how many actors, Duck1 up to DuckN, it moves.
			get {
				int num = 0;
				if (hasDuck1 && doneEvent1) { num++; }
				if (hasDuck2 && doneEvent2) { num++; }
				if (hasDuck3 && doneEvent3) { num++; }
				return num;
			}
		}

		// アヒルその１の会話を見てる
		public bool doneEvent1 {
			get { return m_bDoneEvent1; }
			set { m_bDoneEvent1 = value; }
		}

		// アヒルその２の会話を見てる
		public bool doneEvent2 {
			get { return m_bDoneEvent2; }
			set { m_bDoneEvent2 = value; }
		}

		// アヒルその３の会話を見てる
		public bool doneEvent3 {
			get { return m_bDoneEvent3; }
			set { m_bDoneEvent3 = value; }
		}

		// データCD
		public bool hasMemory {
			get { return m_bHasMemory; }
			set { m_bHasMemory = value; }
		}

		// データCDの会話を見てる
		public bool doneMemory {
			get { return m_bDoneMemory; }
			set { m_bDoneMemory = value; }
		}

		// アヒルバナーボタンのボーナスを受け取った
		public bool doneDuckBonus {
			get { return m_bDoneDuckBonus; }
			set { m_bDoneDuckBonus = value; }
		}

		// パコと遊ぶボタンのボーナスを受け取った
		public bool donePakoBonus {
			get { return m_bDonePakoBonus; }
			set { m_bDonePakoBonus = value; }
		}

		// メモリバナーボタンのボーナスを受け取った
		public bool doneMemoryBonus {
			get { return m_bDoneMemoryBonus; }
			set { m_bDoneMemoryBonus = value; }
		}

		// 倉庫が240まで増えた場合の補償 購入した場合 地下からに販促
		public bool donePurchaseSoko240Compensation {
			get { return m_bDonePurchaseSoko240Compensation; }
			set { m_bDonePurchaseSoko240Compensation = value; }
		}

		// 総アイテム数100の販促
		public bool doneSoko100Bonus {
			get { return m_bDoneSoko100Bonus; }
			set { m_bDoneSoko100Bonus = value; }
		}

		// 総アイテム数200の販促
		public bool doneSoko200Bonus {
			get { return m_bDoneSoko200Bonus; }
			set { m_bDoneSoko200Bonus = value; }
		}

		// 総アイテム数300の販促
		public bool doneSoko300Bonus {
			get { return m_bDoneSoko300Bonus; }
			set { m_bDoneSoko300Bonus = value; }
		}

		// 倉庫240補償の購入履歴チェック
		public bool checkSoko240Purchased {
			get { return m_bCheckSoko240Purchased; }
			set { m_bCheckSoko240Purchased = value; }
		}

		// 倉庫240の購入した数
		public int numSoko240Purchased {
			get { return m_nNumSoko240Purchased; }
			set { m_nNumSoko240Purchased = value; }
		}

		// 総アイテム数400の販促
		public bool doneSoko400Bonus {
			get { return m_bDoneSoko400Bonus; }
			set { m_bDoneSoko400Bonus = value; }
		}

		// 総アイテム数500の販促
		public bool doneSoko500Bonus {
			get { return m_bDoneSoko500Bonus; }
			set { m_bDoneSoko500Bonus = value; }
		}

		// 総アイテム数600の販促
		public bool doneSoko600Bonus {
			get { return m_bDoneSoko600Bonus; }
			set { m_bDoneSoko600Bonus = value; }
		}

		// 総アイテム数700の販促
		public bool doneSoko700Bonus {
			get { return m_bDoneSoko700Bonus; }
			set { m_bDoneSoko700Bonus = value; }
		}

		// サトールイベントがある
		public bool hasSatoQuest {
			get { return m_bHasSatoQuest; }
			set { m_bHasSatoQuest = value; }
		}

		// サトールイベントを見た
		public bool doneSatoQuest {
			get { return m_bDoneSatoQuest; }
			set { m_bDoneSatoQuest = value; }
		}

		// 課金履歴から総購入金額を計算
		public bool doneCalcTotalPurchasedPrice {
			get { return m_bDoneCalcTotalPurchasedPrice; }
			set { m_bDoneCalcTotalPurchasedPrice = value; }
		}

		// 総購入金額
		public int totalPurchasedPrice {
			get { return m_nTotalPurchasedPrice; }
			set { m_nTotalPurchasedPrice = value; }
		}

		// 総購入金額のお詫び済み
		public bool doneUpdateTotalPurchasedPriceApology {
			get { return m_bDoneUpdateTotalPurchasedPriceApology; }
			set { m_bDoneUpdateTotalPurchasedPriceApology = value; }
		}

		// 亀能湯の金の能力
		public bool hasKamenoyuGold
		{
			get { return m_bHasKamenoyuGold; }
			set { m_bHasKamenoyuGold = value; }
		}
		
		// 亀能湯の金の能力の会話を見てる
		public bool doneKamenoyuGold
		{
			get { return m_bDoneKamenoyuGold; }
			set { m_bDoneKamenoyuGold = value; }
		}

		// 坊主の音楽
		public bool hasJalnotorMusic
		{
			get { return m_bHasJalnotorMusic; }
			set { m_bHasJalnotorMusic = value; }
		}
		
		// 坊主の音楽の能力の会話を見てる
		public bool doneJalnotorMusic
		{
			get { return m_bDoneJalnotorMusic; }
			set { m_bDoneJalnotorMusic = value; }
		}

		// スーパーファラオ獲得
		public bool hasSuperPharaoh
		{
			get { return m_bHasSuperPharaoh; }
			set { m_bHasSuperPharaoh = value; }
		}
		
		// スーパーファラオ獲得の会話を見てる
		public bool doneSuperPharaoh
		{
			get { return m_bDoneSuperPharaoh; }
			set { m_bDoneSuperPharaoh = value; }
		}

		// 初回ボーナスを獲得できる
		public bool hasBeginnerSet
		{
			get { return m_bHasBeginnerSet; }
			set { m_bHasBeginnerSet = value; }
		}
		
		// 初回ボーナスの会話を見てる
		public bool doneBeginnerSet
		{
			get { return m_bDoneBeginnerSet; }
			set { m_bDoneBeginnerSet = value; }
		}

		// 初回ボーナスの購入タイムスタンプ
		public long beginnerSetPurchasedServerTime
		{
			get { return m_nBeginnerSetPurchasedServerTime; }
			set { m_nBeginnerSetPurchasedServerTime = value; }
		}

		// プレミアムセットを購入している
		public bool hasPremiumSet
		{
			get { return m_bHasPremiumSet; }
			set { m_bHasPremiumSet = value; }
		}
		
		// プレミアムセットの会話を見てる
		public bool donePremiumSet
		{
			get { return m_bDonePremiumSet; }
			set { m_bDonePremiumSet = value; }
		}
		#endregion

		/// <summary>
		/// Starts from the same defaults that Write treats as "nothing to store".
		/// </summary>
		public UnConsumableData() {
			Reset();
		}

		public UnConsumableData(StringData sd) {
			// Reset must run before Read: Write omits false and zero values, so any id missing
			// from sd keeps the default set here.
			Reset();
			Read(sd); 
		}

		/// <summary>
		/// Reward state held between ReserveBonus and FixBonusThenSave. These fields are neither
		/// SerializeField nor written by Write, so they last only for this instance's lifetime. The
		/// lists stay null until ReserveBonus creates them, and FixBonusThenSave iterates
		/// listItemId, so a reservation must come first.
		/// </summary>
		int bonusSokoAdd10 = 0;
		int bonusSokoAdd10Done = 0;
		int beforeSokoMax = 0;
		int afterSokoMax = 0;
		bool isSokoOverflow = false;
		int onigiriForSokoOverflow = 0;
		int bonusOnigiri = 0;
		int beforeOnigiri = 0;
		int afterOnigiri = 0;
		List<string> listItemId = null;
		List<int> listItemNum = null;

		/// <summary>
		/// Sets every persisted value to false or 0, the same values Write skips. It does not touch
		/// the bonus reservation fields or the escape-timer state.
		/// </summary>
		public void Reset() {

			hasDuck1 = false;
			hasDuck2 = false;
			hasDuck3 = false;
	
			doneEvent1 = false;
			doneEvent2 = false;
			doneEvent3 = false;
	
			hasMemory = false;
	
			doneMemory = false;

			doneDuckBonus = false;
			donePakoBonus = false;
			doneMemoryBonus = false;
			donePurchaseSoko240Compensation = false;
			doneSoko100Bonus = false;
			doneSoko200Bonus = false;
			doneSoko300Bonus = false;
			checkSoko240Purchased = false;
			numSoko240Purchased = 0;
			doneSoko400Bonus = false;
			doneSoko500Bonus = false;
			doneSoko600Bonus = false;
			doneSoko700Bonus = false;
			hasSatoQuest = false;
			doneSatoQuest = false;
			doneCalcTotalPurchasedPrice = false;
			totalPurchasedPrice = 0;
			doneUpdateTotalPurchasedPriceApology = false;
			hasKamenoyuGold = false;
			doneKamenoyuGold = false;
			hasJalnotorMusic = false;
			doneJalnotorMusic = false;
			hasSuperPharaoh = false;
			doneSuperPharaoh = false;
			hasBeginnerSet = false;
			doneBeginnerSet = false;
			beginnerSetPurchasedServerTime = 0;
			hasPremiumSet = false;
			donePremiumSet = false;
		}

		/// <summary>
		/// Reads nothing unless the next keyword is OBJECT_START. After that it consumes id/value
		/// pairs until OBJECT_END. Each case must read the same type Write wrote: an int for
		/// numSoko240Purchased and totalPurchasedPrice, a long for beginnerSetPurchasedServerTime,
		/// and a bool for everything else. The order of pairs does not matter, because each pair
		/// carries its id.
		/// </summary>
		public void Read(StringData sd) {
			if (sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_START)) {
				while (!sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_END)) {
					// The raw int is cast to eId, so the number must match the enum position that
					// Write used through (int)eId.
					eId id = (eId)sd.ReadNextId();

					switch (id) {
					case eId.hasDuck1:
						hasDuck1 = sd.ReadNextDataBool();
						break;
					case eId.hasDuck2:
						hasDuck2 = sd.ReadNextDataBool();
						break;
					case eId.hasDuck3:
						hasDuck3 = sd.ReadNextDataBool();
						break;
					case eId.doneEvent1:
						doneEvent1 = sd.ReadNextDataBool();
						break;
					case eId.doneEvent2:
						doneEvent2 = sd.ReadNextDataBool();
						break;
					case eId.doneEvent3:
						doneEvent3 = sd.ReadNextDataBool();
						break;
					case eId.hasMemory:
						hasMemory = sd.ReadNextDataBool();
						break;
					case eId.doneMemory:
						doneMemory = sd.ReadNextDataBool();
						break;
					case eId.doneDuckBonus:
						doneDuckBonus = sd.ReadNextDataBool();
						break;
					case eId.donePakoBonus:
						donePakoBonus = sd.ReadNextDataBool();
						break;
					case eId.doneMemoryBonus:
						doneMemoryBonus = sd.ReadNextDataBool();
						break;
					case eId.donePurchaseSoko240Compensation:
						donePurchaseSoko240Compensation = sd.ReadNextDataBool();
						break;
					case eId.doneSoko100Bonus:
						doneSoko100Bonus = sd.ReadNextDataBool();
						break;
					case eId.doneSoko200Bonus:
						doneSoko200Bonus = sd.ReadNextDataBool();
						break;
					case eId.doneSoko300Bonus:
						doneSoko300Bonus = sd.ReadNextDataBool();
						break;
					case eId.checkSoko240Purchased:
						checkSoko240Purchased = sd.ReadNextDataBool();
						break;
					case eId.numSoko240Purchased:
						numSoko240Purchased = sd.ReadNextDataInt();
						break;
					case eId.doneSoko400Bonus:
						doneSoko400Bonus = sd.ReadNextDataBool();
						break;
					case eId.doneSoko500Bonus:
						doneSoko500Bonus = sd.ReadNextDataBool();
						break;
					case eId.doneSoko600Bonus:
						doneSoko600Bonus = sd.ReadNextDataBool();
						break;
					case eId.doneSoko700Bonus:
						doneSoko700Bonus = sd.ReadNextDataBool();
						break;
					case eId.hasSatoQuest:
						hasSatoQuest = sd.ReadNextDataBool();
						break;
					case eId.doneSatoQuest:
						doneSatoQuest = sd.ReadNextDataBool();
						break;
					case eId.doneCalcTotalPurchasedPrice:
						doneCalcTotalPurchasedPrice = sd.ReadNextDataBool();
						break;
					case eId.totalPurchasedPrice:
						totalPurchasedPrice = sd.ReadNextDataInt();
						break;
					case eId.doneUpdateTotalPurchasedPriceApology:
						doneUpdateTotalPurchasedPriceApology = sd.ReadNextDataBool();
						break;
					case eId.hasKamenoyuGold:
						hasKamenoyuGold = sd.ReadNextDataBool();
						break;
					case eId.doneKamenoyuGold:
						doneKamenoyuGold = sd.ReadNextDataBool();
						break;
					case eId.hasJalnotorMusic:
						hasJalnotorMusic = sd.ReadNextDataBool();
						break;
					case eId.doneJalnotorMusic:
						doneJalnotorMusic = sd.ReadNextDataBool();
						break;
					case eId.hasSuperPharaoh:
						hasSuperPharaoh = sd.ReadNextDataBool();
						break;
					case eId.doneSuperPharaoh:
						doneSuperPharaoh = sd.ReadNextDataBool();
						break;
					case eId.hasBeginnerSet:
						hasBeginnerSet = sd.ReadNextDataBool();
						break;
					case eId.doneBeginnerSet:
						doneBeginnerSet = sd.ReadNextDataBool();
						break;
					case eId.beginnerSetPurchasedServerTime:
						beginnerSetPurchasedServerTime = sd.ReadNextDataLong();
						break;
					case eId.hasPremiumSet:
						hasPremiumSet = sd.ReadNextDataBool();
						break;
					case eId.donePremiumSet:
						donePremiumSet = sd.ReadNextDataBool();
						break;
					}
				}
			}
		}   

		/// <summary>
		/// Writes a pair only when the value differs from its Reset default, which keeps the text
		/// short. A reader that runs Reset first gets the same state back.
		/// </summary>
		public void Write(StringData sd) {
			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_START);

			if (hasDuck1) {
				sd.WriteId((int)eId.hasDuck1);
				sd.WriteDataBool(hasDuck1);
			}

			if (hasDuck2) {
				sd.WriteId((int)eId.hasDuck2);
				sd.WriteDataBool(hasDuck2);
			}

			if (hasDuck3) {
				sd.WriteId((int)eId.hasDuck3);
				sd.WriteDataBool(hasDuck3);
			}

			if (doneEvent1) {
				sd.WriteId((int)eId.doneEvent1);
				sd.WriteDataBool(doneEvent1);
			}

			if (doneEvent2) {
				sd.WriteId((int)eId.doneEvent2);
				sd.WriteDataBool(doneEvent2);
			}

			if (doneEvent3) {
				sd.WriteId((int)eId.doneEvent3);
				sd.WriteDataBool(doneEvent3);
			}

			if (hasMemory) {
				sd.WriteId((int)eId.hasMemory);
				sd.WriteDataBool(hasMemory);
			}

			if (doneMemory) {
				sd.WriteId((int)eId.doneMemory);
				sd.WriteDataBool(doneMemory);
			}

			if (doneDuckBonus) {
				sd.WriteId((int)eId.doneDuckBonus);
				sd.WriteDataBool(doneDuckBonus);
			}
			if (donePakoBonus) {
				sd.WriteId((int)eId.donePakoBonus);
				sd.WriteDataBool(donePakoBonus);
			}
			if (doneMemoryBonus) {
				sd.WriteId((int)eId.doneMemoryBonus);
				sd.WriteDataBool(doneMemoryBonus);
			}
			if (donePurchaseSoko240Compensation) {
				sd.WriteId((int)eId.donePurchaseSoko240Compensation);
				sd.WriteDataBool(donePurchaseSoko240Compensation);
			}
			if (doneSoko100Bonus) {
				sd.WriteId((int)eId.doneSoko100Bonus);
				sd.WriteDataBool(doneSoko100Bonus);
			}
			if (doneSoko200Bonus) {
				sd.WriteId((int)eId.doneSoko200Bonus);
				sd.WriteDataBool(doneSoko200Bonus);
			}
			if (doneSoko300Bonus) {
				sd.WriteId((int)eId.doneSoko300Bonus);
				sd.WriteDataBool(doneSoko300Bonus);
			}
			if (checkSoko240Purchased) {
				sd.WriteId((int)eId.checkSoko240Purchased);
				sd.WriteDataBool(checkSoko240Purchased);
			}
			// Counts are written for any non-zero value, while the timestamp below is written only
			// when it is positive. A timestamp of 0 or less therefore reads back as 0.
			if (numSoko240Purchased != 0) {
				sd.WriteId((int)eId.numSoko240Purchased);
				sd.WriteDataInt(numSoko240Purchased);
			}
			if (doneSoko400Bonus) {
				sd.WriteId((int)eId.doneSoko400Bonus);
				sd.WriteDataBool(doneSoko400Bonus);
			}
			if (doneSoko500Bonus) {
				sd.WriteId((int)eId.doneSoko500Bonus);
				sd.WriteDataBool(doneSoko500Bonus);
			}
			if (doneSoko600Bonus) {
				sd.WriteId((int)eId.doneSoko600Bonus);
				sd.WriteDataBool(doneSoko600Bonus);
			}
			if (doneSoko700Bonus) {
				sd.WriteId((int)eId.doneSoko700Bonus);
				sd.WriteDataBool(doneSoko700Bonus);
			}
			if (hasSatoQuest) {
				sd.WriteId((int)eId.hasSatoQuest);
				sd.WriteDataBool(hasSatoQuest);
			}
			if (doneSatoQuest) {
				sd.WriteId((int)eId.doneSatoQuest);
				sd.WriteDataBool(doneSatoQuest);
			}
			if (doneCalcTotalPurchasedPrice) {
				sd.WriteId((int)eId.doneCalcTotalPurchasedPrice);
				sd.WriteDataBool(doneCalcTotalPurchasedPrice);
			}
			if (totalPurchasedPrice != 0) {
				sd.WriteId((int)eId.totalPurchasedPrice);
				sd.WriteDataInt(totalPurchasedPrice);
			}
			if (doneUpdateTotalPurchasedPriceApology) {
				sd.WriteId((int)eId.doneUpdateTotalPurchasedPriceApology);
				sd.WriteDataBool(doneUpdateTotalPurchasedPriceApology);
			}
			if (hasKamenoyuGold) {
				sd.WriteId((int)eId.hasKamenoyuGold);
				sd.WriteDataBool(hasKamenoyuGold);
			}
			if (doneKamenoyuGold) {
				sd.WriteId((int)eId.doneKamenoyuGold);
				sd.WriteDataBool(doneKamenoyuGold);
			}
			if (hasJalnotorMusic) {
				sd.WriteId((int)eId.hasJalnotorMusic);
				sd.WriteDataBool(hasJalnotorMusic);
			}
			if (doneJalnotorMusic) {
				sd.WriteId((int)eId.doneJalnotorMusic);
				sd.WriteDataBool(doneJalnotorMusic);
			}
			if (hasSuperPharaoh) {
				sd.WriteId((int)eId.hasSuperPharaoh);
				sd.WriteDataBool(hasSuperPharaoh);
			}
			if (doneSuperPharaoh) {
				sd.WriteId((int)eId.doneSuperPharaoh);
				sd.WriteDataBool(doneSuperPharaoh);
			}
			if (hasBeginnerSet) {
				sd.WriteId((int)eId.hasBeginnerSet);
				sd.WriteDataBool(hasBeginnerSet);
			}
			if (doneBeginnerSet) {
				sd.WriteId((int)eId.doneBeginnerSet);
				sd.WriteDataBool(doneBeginnerSet);
			}
			if (beginnerSetPurchasedServerTime > 0) {
				sd.WriteId((int)eId.beginnerSetPurchasedServerTime);
				sd.WriteDataLong(beginnerSetPurchasedServerTime);
			}
			if (hasPremiumSet) {
				sd.WriteId((int)eId.hasPremiumSet);
				sd.WriteDataBool(hasPremiumSet);
			}
			if (donePremiumSet) {
				sd.WriteId((int)eId.donePremiumSet);
				sd.WriteDataBool(donePremiumSet);
			}
			// The closing keyword is what ends the loop in Read.
			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_END);
		}  
		#region Mamazon

		/// <summary>
		/// Returns an event name, or null when nothing applies. The branches form one if/else
		/// chain, so only the first match counts. Story events return at once. Bonus branches only
		/// set eBonusId and fall through to ReserveBonus at the end, so every call that lands on a
		/// bonus rebuilds the reservation and reruns Lua. The SokoTotal tiers are tested in
		/// ascending order: with itemMax 350 and no tier claimed, this call yields SokoTotal100,
		/// and later calls yield 200, then 300, one per claim.
		/// </summary>
		public string CheckEventIdForMamazon() {
			// The flag value is compared as the string "true", not parsed as a bool.
			string pako = SaveDataManager.GetInstance().Flag.getVal("RoomEvent_PakoGet");
			int itemMax = PlayerParamsManager.GetInstance().GetItemMax();
			eBonusId eBonusId = eBonusId.Invalid;

			// 倉庫が240まで増えた場合の補償 購入した場合 地下からに販促
			if(DRMasterManager.GetInstance().IsMamazonBonusEnable(eBonusId.Soko240Compensation.ToString())
			   && !donePurchaseSoko240Compensation
			   && checkSoko240Purchased && numSoko240Purchased > 0){
				eBonusId = eBonusId.Soko240Compensation;
			}

			// アヒル獲得
			else if ((hasDuck1 && !doneEvent1)
				|| (hasDuck2 && !doneEvent2)
				|| (hasDuck3 && !doneEvent3)) {
				return "RoomEvent.RoomEvent_Duck_Get_INIT";
			}

			// アヒルバナーボタン
			else if(DRMasterManager.GetInstance().IsMamazonBonusEnable(eBonusId.Duck.ToString())
				&& !doneDuckBonus && doneEvent1 && doneEvent2 && doneEvent3) {
				eBonusId = eBonusId.Duck;
			}

			// パコと遊ぶバナーボタン
			else if(DRMasterManager.GetInstance().IsMamazonBonusEnable(eBonusId.Pako.ToString())
				&& !donePakoBonus && pako == "true") {
				eBonusId = eBonusId.Pako;
			}

			// データCD
			else if (hasMemory && !doneMemory && SaveDataManager.GetInstance().Flag.IsStoryCleared()) {
				return "RoomEvent.RoomEvent_MemoryGet_INIT";
	        }

			// データCDボタン
			else if(DRMasterManager.GetInstance().IsMamazonBonusEnable(eBonusId.Memory.ToString())
				&& !doneMemoryBonus && doneMemory) {
				eBonusId = eBonusId.Memory;
			}
			
			// サトールイベント
			else if (hasSatoQuest && !doneSatoQuest) {
				return "RoomEvent.RoomEvent_SatoQuestGet_INIT";
	        }

			// 亀能湯の金の能力
			else if (hasKamenoyuGold && !doneKamenoyuGold) {
				return "RoomEvent.RoomEvent_KamenoyuGoldGet_INIT";
	        }

			// 坊主の音楽
			else if (hasJalnotorMusic && !doneJalnotorMusic) {
				return "RoomEvent.RoomEvent_JalnotorMusicGet_INIT";
	        }

			// スーパーファラオ獲得
			else if (hasSuperPharaoh && !doneSuperPharaoh) {
				return "RoomEvent.RoomEvent_SuperPharaohGet_INIT";
	        }

			// 初回ボーナス
			else if (hasBeginnerSet && !doneBeginnerSet) {
				return "RoomEvent.RoomEvent_BeginnerSetGet_INIT";
	        }

			// プレミアムセット
			else if (hasPremiumSet && !donePremiumSet) {
				return "RoomEvent.RoomEvent_PremiumSetGet_INIT";
	        }

			// 総アイテム数100の販促
			else if(DRMasterManager.GetInstance().IsMamazonBonusEnable(eBonusId.SokoTotal100.ToString())
				&& !doneSoko100Bonus && itemMax >= 100) {
				eBonusId = eBonusId.SokoTotal100;
			}

			// 総アイテム数200の販促
			else if(DRMasterManager.GetInstance().IsMamazonBonusEnable(eBonusId.SokoTotal200.ToString())
				&& !doneSoko200Bonus && itemMax >= 200) {
				eBonusId = eBonusId.SokoTotal200;
			}

			// 総アイテム数300の販促
			else if(DRMasterManager.GetInstance().IsMamazonBonusEnable(eBonusId.SokoTotal300.ToString())
				&& !doneSoko300Bonus && itemMax >= 300) {
				eBonusId = eBonusId.SokoTotal300;
			}

			// 総アイテム数400の販促
			else if(DRMasterManager.GetInstance().IsMamazonBonusEnable(eBonusId.SokoTotal400.ToString())
				&& !doneSoko400Bonus && itemMax >= 400) {
				eBonusId = eBonusId.SokoTotal400;
			}

			// 総アイテム数500の販促
			else if(DRMasterManager.GetInstance().IsMamazonBonusEnable(eBonusId.SokoTotal500.ToString())
				&& !doneSoko500Bonus && itemMax >= 500) {
				eBonusId = eBonusId.SokoTotal500;
			}

			// 総アイテム数600の販促
			else if(DRMasterManager.GetInstance().IsMamazonBonusEnable(eBonusId.SokoTotal600.ToString())
				&& !doneSoko600Bonus && itemMax >= 600) {
				eBonusId = eBonusId.SokoTotal600;
			}

			// 総アイテム数700の販促
			else if(DRMasterManager.GetInstance().IsMamazonBonusEnable(eBonusId.SokoTotal700.ToString())
				&& !doneSoko700Bonus && itemMax >= 700) {
				eBonusId = eBonusId.SokoTotal700;
			}

		
			// ボーナスIDがセットされていたらイベント発生
			if(eBonusId != eBonusId.Invalid){
				ReserveBonus(eBonusId.ToString());
				return "RoomEvent.RoomEventBonus_"+eBonusId.ToString()+"_INIT";
			}

			return null;
		}

		/// <summary>
		/// Runs once. After the first call checkSoko240Purchased is true, so later calls return at
		/// once even if the history has changed. jsonHistory must parse to a JSON list; each entry
		/// is counted through IsOldAddSoko10. The resulting count enables the Soko240Compensation
		/// branch and sets its reward: one 10-slot step per counted purchase.
		/// </summary>
		public void CheckPurchaseHistoryForSoko240(string jsonHistory){
			if(checkSoko240Purchased){
				return;
			}

			JsonData list = JsonMapper.ToObject(jsonHistory);
			var num = 0;

			for (int cn = 0; cn < list.Count; cn++){
				var itemJson = list[cn];
				if(IsOldAddSoko10(itemJson)){
					num++;
				}
			}

			// The flag is set even when num is 0, so an empty history still marks the check as
			// done.
			checkSoko240Purchased = true;
			numSoko240Purchased = num;

			PlayerParamsManager.GetInstance().AddItemLog("num: "+num, UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
			PlayerParamsManager.GetInstance().AddItemLog("** CHECK SOKO 240 **", UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
		}

		/// <summary>
		/// Takes the last dot-separated segment of productId; "a.b.sokoadd10" gives "sokoadd10",
		/// and an id with no dot is kept whole. Only that product is checked. Its purchase time is
		/// compared, inclusive, against the fixed dateFixToronto value.
		/// </summary>
		private bool IsOldAddSoko10(JsonData jsonItem){
			
			//productId確認
			string[] pSplit = jsonItem["productId"].ToString().Split(new char[] {'.'});
			var productId = pSplit[pSplit.Length-1];

			if(productId == "sokoadd10"){
				long dateFixToronto = 1454061600;
				var purchasedDateStr = jsonItem["purchasedDate"].ToString();
				// purchasedDate is parsed as a double, truncated to a long, then divided by 1000.
				// For example, "1454000000000.0" becomes 1454000000, which is at or below
				// dateFixToronto and so counts.
				long purchasedDateUnixTime = (long) double.Parse(purchasedDateStr);
				purchasedDateUnixTime /= 1000;
				return (dateFixToronto >= purchasedDateUnixTime);
			}

			return false;
		}

		/// <summary>
		/// Adds onto the current totalPurchasedPrice rather than starting from zero, and does not
		/// itself check doneCalcTotalPurchasedPrice. Each entry is reduced to its productId suffix
		/// and a purchase time in seconds (milliseconds divided by 1000). It is then priced by the
		/// first price-table row with the same productId whose IsEnableTerm accepts that time.
		/// Example: a total of 0 plus entries priced 120 and 360 gives 480.
		/// </summary>
		public void CalcTotalPurchasePrice(string jsonHistory) {
			JsonData list = JsonMapper.ToObject(jsonHistory);
			var priceTable = PriceTableManager.GetInstance().priceTableList;
			var price = this.totalPurchasedPrice;

			for (int cn = 0; cn < list.Count; cn++)
			{
				var itemJson = list[cn];

				//productId確認
				string[] pSplit = itemJson["productId"].ToString().Split(new char[] {'.'});
				var productId = pSplit[pSplit.Length-1];

				// date確認
				var purchasedDateStr = itemJson["purchasedDate"].ToString();
				long purchasedDateUnixTime = (long) double.Parse(purchasedDateStr);
				purchasedDateUnixTime /= 1000;

				// When several rows match, FirstOrDefault takes the first in table order. Entries
				// with no matching row add nothing.
				var data = priceTable.Where(x => x.productId == productId 
					&& x.IsEnableTerm(purchasedDateUnixTime)).FirstOrDefault();
				
				if (data == null) {
					continue;
				}
				var num = data.price;
				price += num;
			}

			doneCalcTotalPurchasedPrice = true;
			totalPurchasedPrice = price;
		}

		/// <summary>
		/// Prices one purchase by the current server time instead of a history date, then adds
		/// price × num. For example, a row priced 240 with num 2 adds 480. With no matching row the
		/// total is unchanged. doneCalcTotalPurchasedPrice is not touched here.
		/// </summary>
		public void UdateTotalPurchasePrice(string productId, int num = 1){
			
			// date確認
			long currentTime = PlayerParamsManager.GetInstance().GetServerTime(); // トロント時刻

			var priceTable = PriceTableManager.GetInstance().priceTableList;

			var data = priceTable.Where(x => x.productId == productId 
				&& x.IsEnableTerm(currentTime)).FirstOrDefault();
			
			if (data != null) {
				var tmpBonus = data.price * num;
				this.totalPurchasedPrice += tmpBonus;
			}
		}

		/// <summary>
		/// Computes a bonus without applying it. The before/after storage and rice-ball values and
		/// the item lists are stored in fields, then handed to Lua as BonusInfo plus message tables
		/// for the event script. Every field is reset first, so FixBonusThenSave grants only what
		/// the last call reserved. An unrecognised bonusId reserves nothing, but the Lua tables are
		/// still built.
		/// </summary>
		public void ReserveBonus(string bonusId){
			bonusSokoAdd10 = 0;
			bonusSokoAdd10Done = 0;
			beforeSokoMax = PlayerParamsManager.GetInstance().GetItemMax();
			afterSokoMax = 0;
			isSokoOverflow = false;
			onigiriForSokoOverflow = 0;
			bonusOnigiri = 0;
			beforeOnigiri = PlayerParamsManager.GetInstance().getRiceBall();
			afterOnigiri = 0;
			listItemId = new List<string>();
			listItemNum = new List<int>();

			var systemSokoMax = DRMasterManager.GetInstance().GetMasterData().inventryMax;

			// 倉庫が240まで増えた場合の補償 購入した場合 地下からに販促
			if(bonusId == eBonusId.Soko240Compensation.ToString()){
				bonusSokoAdd10 = numSoko240Purchased;
			}
			else if(bonusId == eBonusId.Duck.ToString()){
				bonusSokoAdd10 = 3;
			}
			else if(bonusId == eBonusId.Pako.ToString()){
				bonusSokoAdd10 = 3;
			}
			else if(bonusId == eBonusId.Memory.ToString()){
				bonusSokoAdd10 = 3;
			}
			else if(bonusId == eBonusId.SokoTotal100.ToString()){
				bonusOnigiri = 1;
			}
			else if(bonusId == eBonusId.SokoTotal200.ToString()){
				bonusOnigiri = 1;
				listItemId.Add("Weapon_MaterialKin");
				listItemNum.Add(1);
			}
			else if(bonusId == eBonusId.SokoTotal300.ToString()){
				bonusOnigiri = 1;
				listItemId.Add("Weapon_MaterialDiamond");
				listItemNum.Add(1);
			}
			else if(bonusId == eBonusId.SokoTotal400.ToString()){
				bonusOnigiri = 2;
			}
			else if(bonusId == eBonusId.SokoTotal500.ToString()){
				bonusOnigiri = 2;
				listItemId.Add("Weapon_MaterialKin");
				listItemNum.Add(1);
			}
			else if(bonusId == eBonusId.SokoTotal600.ToString()){
				bonusOnigiri = 2;
				listItemId.Add("Weapon_MaterialDiamond");
				listItemNum.Add(1);
			}
			else if(bonusId == eBonusId.SokoTotal700.ToString()){
				bonusOnigiri = 3;
			}

			// Caps expansion at the system maximum in whole 10-slot steps. Example: cap 300,
			// current 280, 3 steps; 280 + 30 exceeds 300, so (300 − 280) / 10 = 2 steps fit. A
			// current value of 285 gives 15 / 10 = 1. When storage is already above the cap the
			// result is clamped to 0.
			if(bonusSokoAdd10 > 0){
				// 倉庫拡張
				if(systemSokoMax >= beforeSokoMax + 10 * bonusSokoAdd10){
					bonusSokoAdd10Done = bonusSokoAdd10;
				}
				else {
					bonusSokoAdd10Done = (systemSokoMax - beforeSokoMax) / 10;
					if(bonusSokoAdd10Done < 0) {
						bonusSokoAdd10Done = 0;
					}
				}
			}

			// Continuing the example: 280 + 10 × 2 = 300.
			afterSokoMax = beforeSokoMax + 10 * bonusSokoAdd10Done;

			// Each step that did not fit becomes one rice ball instead: 3 − 2 = 1.
			if(bonusSokoAdd10 > bonusSokoAdd10Done){
				isSokoOverflow = true;
				onigiriForSokoOverflow = bonusSokoAdd10 - bonusSokoAdd10Done;
			}

			// Example: 5 held + 0 tier bonus + 1 overflow = 6.
			afterOnigiri = beforeOnigiri + bonusOnigiri + onigiriForSokoOverflow;

			// Builds Lua source text. String values are quoted and numbers are concatenated
			// directly. Both list tables are Lua table constructors.
			var str = "BonusInfo = {}\n";
			str += "BonusInfo.bonusId = \""+bonusId+"\"\n";
			str += "BonusInfo.systemSokoMax = "+systemSokoMax+"\n";
			str += "BonusInfo.bonusSokoAdd10 = "+bonusSokoAdd10+"\n";
			str += "BonusInfo.bonusSokoAdd10Done = "+bonusSokoAdd10Done+"\n";
			str += "BonusInfo.beforeSokoMax = "+beforeSokoMax+"\n";
			str += "BonusInfo.afterSokoMax = "+afterSokoMax+"\n";
			str += "BonusInfo.isSokoOverflow = "+isSokoOverflow+"\n";
			str += "BonusInfo.onigiriForSokoOverflow = "+onigiriForSokoOverflow+"\n";
			str += "BonusInfo.bonusOnigiri = "+bonusOnigiri+"\n";
			str += "BonusInfo.beforeOnigiri = "+beforeOnigiri+"\n";
			str += "BonusInfo.afterOnigiri = "+afterOnigiri+"\n";
			str += "BonusInfo.arrItemId = {\n";
			for(var n = 0; n < listItemId.Count; n++){
				str += "  \""+listItemId[n]+"\",\n";
			}
			str += "}\n";
			str += "BonusInfo.arrItemNum = {\n";
			// Loops over listItemId.Count to index listItemNum as well; this holds because every
			// branch above adds to both lists in pairs.
			for(var n = 0; n < listItemId.Count; n++){
				str += "  "+listItemNum[n]+",\n";
			}
			str += "}\n";
			
			// Message tables are filled from index 1, so each one forms a Lua array.
			str += "BonusTextSoko = {}\n";
			str += "BonusTextOnigiri = {}\n";
			str += "BonusTextItem = {}\n";

			if(bonusSokoAdd10 > 0){
				var n = 1;
				// The first line states the full promised amount (10 × bonusSokoAdd10) even when
				// fewer slots fit; the expansion and overflow lines explain the difference. Real
				// newlines become the two-character escape \n so the text stays valid inside a
				// one-line Lua string literal.
				var text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Bonus_mess_GetSoko", true), (10 * bonusSokoAdd10).ToString());
				text = text.Replace("\n", "\\n");
				str += "BonusTextSoko["+n+"] = \""+text+"\"\n";
				n++;

				// 倉庫拡張
				if(bonusSokoAdd10Done > 0){
					text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Bonus_mess_SokoExpand", true), beforeSokoMax.ToString(), afterSokoMax.ToString());
					text = text.Replace("\n", "\\n");
					str += "BonusTextSoko["+n+"] = \""+text+"\"\n";
					n++;

					// 倉庫最大？
					if(afterSokoMax >= systemSokoMax){
						text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Bonus_mess_SokoMax", true), afterSokoMax.ToString());
						text = text.Replace("\n", "\\n");
						str += "BonusTextSoko["+n+"] = \""+text+"\"\n";
						n++;
					}
				}

				// アイテムオーバーフロー？
				if(isSokoOverflow){
					text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Bonus_mess_SokoConvOnigiri", true), new object[0]);
					text = text.Replace("\n", "\\n");
					str += "BonusTextSoko["+n+"] = \""+text+"\"\n";
					n++;
				}
			}

			// Shows the amount gained and the new total, for example 1 and 6 in the trace above.
			// Rice balls from overflow are included in the gain.
			if(afterOnigiri > beforeOnigiri){
				var n = 1;
				var text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_ShopAlert_onigiri", true), (afterOnigiri - beforeOnigiri).ToString(), afterOnigiri.ToString());
				text = text.Replace("\n", "\\n");
				str += "BonusTextOnigiri["+n+"] = \""+text+"\"\n";
				n++;
			}

			{
				// Entries with a non-positive count or no resolvable name are skipped without
				// using up an index, so BonusTextItem stays contiguous. A count of exactly 1 uses
				// the single-item message.
				var n = 1;
				for(var cn = 0; cn < listItemId.Count; cn++){
					var num = listItemNum[cn];
					if(num <= 0) {
						continue;
					}
					var itemName = EventSequenceFunctions.GetInstance().ExcuteGetItemName(listItemId[cn]);
					if(string.IsNullOrEmpty(itemName)) {
						continue;
					}
					string text;
					if(num == 1) {
						text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Bonus_mess_Get", true), itemName);
					}
					else {
						text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("Bonus_mess_GetMulti", true), itemName, num.ToString());
					}
					text = text.Replace("\n", "\\n");
					str += "BonusTextItem["+n+"] = \""+text+"\"\n";
					n++;
				}
			}

			// The event script can read BonusInfo and the message tables only after this string
			// has been run.
			MelteRen.GetInstance().luaContext.doString(QUABERENLuaManager.CSharpToLuaStringConverter(str));
		}

		/// <summary>
		/// bonusId must match the one passed to the last ReserveBonus, because the grants below
		/// come from that reservation. The matching done flag is checked and set first. If it is
		/// already set, the method logs and returns before granting anything, which blocks a second
		/// claim. An unrecognised id sets no flag but still grants whatever was reserved.
		/// </summary>
		public void FixBonusThenSave(string bonusId){
			// ボーナス確定フラグを書換え
			if(bonusId == eBonusId.Duck.ToString()){
				if(doneDuckBonus) {
					UnityEngine.Debug.LogError("@@@ INVALID BONUS ACCESS:" + bonusId);
					return;
				}
				doneDuckBonus = true;
			}
			else if(bonusId == eBonusId.Pako.ToString()){
				if(donePakoBonus) {
					UnityEngine.Debug.LogError("@@@ INVALID BONUS ACCESS:" + bonusId);
					return;
				}
				donePakoBonus = true;
			}
			else if(bonusId == eBonusId.Memory.ToString()){
				if(doneMemoryBonus) {
					UnityEngine.Debug.LogError("@@@ INVALID BONUS ACCESS:" + bonusId);
					return;
				}
				doneMemoryBonus = true;
			}
			// 倉庫が240まで増えた場合の補償 購入した場合 地下からに販促
			else if(bonusId == eBonusId.Soko240Compensation.ToString()){
				if(donePurchaseSoko240Compensation) {
					UnityEngine.Debug.LogError("@@@ INVALID BONUS ACCESS:" + bonusId);
					return;
				}
				donePurchaseSoko240Compensation = true;
			}
			else if(bonusId == eBonusId.SokoTotal100.ToString()){
				if(doneSoko100Bonus) {
					UnityEngine.Debug.LogError("@@@ INVALID BONUS ACCESS:" + bonusId);
					return;
				}
				doneSoko100Bonus = true;
			}
			else if(bonusId == eBonusId.SokoTotal200.ToString()){
				if(doneSoko200Bonus) {
					UnityEngine.Debug.LogError("@@@ INVALID BONUS ACCESS:" + bonusId);
					return;
				}
				doneSoko200Bonus = true;
			}
			else if(bonusId == eBonusId.SokoTotal300.ToString()){
				if(doneSoko300Bonus) {
					UnityEngine.Debug.LogError("@@@ INVALID BONUS ACCESS:" + bonusId);
					return;
				}
				doneSoko300Bonus = true;
			}
			else if(bonusId == eBonusId.SokoTotal400.ToString()){
				if(doneSoko400Bonus) {
					UnityEngine.Debug.LogError("@@@ INVALID BONUS ACCESS:" + bonusId);
					return;
				}
				doneSoko400Bonus = true;
			}
			else if(bonusId == eBonusId.SokoTotal500.ToString()){
				if(doneSoko500Bonus) {
					UnityEngine.Debug.LogError("@@@ INVALID BONUS ACCESS:" + bonusId);
					return;
				}
				doneSoko500Bonus = true;
			}
			else if(bonusId == eBonusId.SokoTotal600.ToString()){
				if(doneSoko600Bonus) {
					UnityEngine.Debug.LogError("@@@ INVALID BONUS ACCESS:" + bonusId);
					return;
				}
				doneSoko600Bonus = true;
			}
			else if(bonusId == eBonusId.SokoTotal700.ToString()){
				if(doneSoko700Bonus) {
					UnityEngine.Debug.LogError("@@@ INVALID BONUS ACCESS:" + bonusId);
					return;
				}
				doneSoko700Bonus = true;
			}

			// 倉庫拡張
			var addedSokoMax = afterSokoMax - beforeSokoMax;
			if (addedSokoMax > 0) {
				PlayerParamsManager.GetInstance().updateItemMax(addedSokoMax, UserItem.eLogType.G.ToString(), UserItem.eLogFrom.Prs.ToString());
			}
			// おにぎり
			var addedOnigiri = afterOnigiri - beforeOnigiri;
			if (addedOnigiri > 0) {
				PlayerParamsManager.GetInstance().updateRiceBall(addedOnigiri, true, UserItem.eLogType.G.ToString(), UserItem.eLogFrom.Prs.ToString());
			}
			// アイテム
			for(var n = 0; n < listItemId.Count; n++){
				if(listItemNum[n] > 0){
					App.GetInstance().PresentItem(listItemId[n], listItemNum[n], UserItem.eLogFrom.Prs.ToString(), false);
				}
			}

			PlayerParamsManager.GetInstance().AddItemLog("id: "+bonusId, UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);
			PlayerParamsManager.GetInstance().AddItemLog("** MAMAZON BONUS **", UserItem.eLogType.I.ToString(), UserItem.eLogFrom.Unk.ToString(), 1);

			// Saving here persists the done flag together with the grants, so the bonus is not
			// offered again after a restart.
			SaveUtility.Write("serializeSaveData", "SaveDataTable", "Advertise");
		}

		/// <summary>
		/// State kept across repeated calls: the last isPlayable value seen, whether the escape has
		/// already fired in this non-playable stretch, and the accumulated delta.
		/// </summary>
		protected bool m_bLastCheck = false;
		protected bool m_bEscaped = false;
		protected float m_fEscapeTimer = 0f;
		/// <summary>
		/// Meant to be called repeatedly with an elapsed delta. Returns true only on the call where
		/// the escape fires. If none of Duck1, kame or kurochan exist, it returns false and leaves
		/// its state untouched. A change in isPlayable resets the timer and the escaped flag, then
		/// returns false for that call. While isPlayable stays false, the escape fires once, when
		/// the timer passes 3 or isForceEscape is set. It cannot fire again until isPlayable
		/// changes.
		/// </summary>
		public bool checkEscapeFromOtherEvent(bool isPlayable, float delta, bool isForceEscape)
		{
			bool duck1Exist = ActorManager.GetInstance().IsActorExist("Duck1");
			bool kameExist = ActorManager.GetInstance().IsActorExist("kame");
			bool kuroExist = ActorManager.GetInstance().IsActorExist("kurochan");
			if(!duck1Exist && !kameExist && !kuroExist){
				return false;
			}

			if(m_bLastCheck != isPlayable){
				m_fEscapeTimer = 0f;
				m_bEscaped = false;
				m_bLastCheck = isPlayable;
				return false;
			}
			
			m_fEscapeTimer += delta;
			if(!m_bLastCheck && !m_bEscaped){
				// isForceEscape has an effect only in this state. On the call where isPlayable
				// changes, the early return above comes first.
				if(m_fEscapeTimer > 3f || isForceEscape)
				{
					if(duck1Exist) {
						// Only Duck1's existence is checked, but numDuckTotal ducks are moved,
						// named Duck1 upward. The animation suffix is none for index 0, "_P" for 1
						// and "_G" for 2.
						for(var n = 0; n < numDuckTotal; n++){
							var character = "Duck"+(n+1);
							string subType = string.Empty;
							if(n == 1){
								subType = "_P";
							}
							else if(n == 2){
								subType = "_G";
							}

							// 移動コマンド
							int directionType = UnityEngine.Random.Range(0, 3);
							// The int Random.Range excludes its upper bound, so directionType is
							// 0–2 and gives a base x of −64, 0 or 64. Jitter adds −15 to 15, and y
							// falls between −90 and −99. Example: directionType 2 with a roll of
							// 20 gives x = 64 + 20 − 15 = 69.
							int pos_x = 64 * (directionType - 1) + UnityEngine.Random.Range(0, 31) - 15;
							int pos_y = -90 - UnityEngine.Random.Range(0, 10);
							ActorManager.GetInstance().MoveTo(character, string.Empty ,pos_x.ToString(), pos_y.ToString(), "Cry1_Front"+subType, "2.0", "true");
							ActorManager.GetInstance().SetAnimationSpeed(character, "1.5");
						}
					}

					if(kameExist) {
						var character = "kame";
						// Stores the string "true" in the save flags before the animation starts.
						SaveDataManager.GetInstance().Flag.setVal("kame_escape", "true");
						ActorManager.GetInstance().PlayAnimation(character, "In", "false");
						// The move starts 0.6 after the "In" animation begins, through a delayed
						// callback.
						QUABERENActionDelay.Action(0.6f).Play( () => {
							ActorManager.GetInstance().MoveTo(character, string.Empty, "50", "-100", "Roll00", "2.0", "true");
						});
					}

					if(kuroExist) {
						var character = "kurochan";
						SaveDataManager.GetInstance().Flag.setVal("kurochan_escape", "true");
						ActorManager.GetInstance().MoveTo(character, string.Empty, "-50", "100", "Idle", "1.5", "true");
					}

					// Stops further firing until isPlayable changes and resets the flag.
					m_bEscaped = true;

					return true;
				}
			}
			
			return false;
		}

		#endregion
	}
}
