/*
 * Two serializable reward-draw tables that save and load themselves through StringData as objects
 * of id-tagged fields. RewardItemBoxTableInfo holds a shuffled permutation of 0 to length-1 and
 * gives out one index per Pop from the front. It builds a new permutation once the last entry is
 * taken. RewardTreasureBoxTableInfo fills a bag with rarity tiers 0 to 3, one entry per unit of
 * the master data's per-tier rates, and draws from it without replacement. Its Pop can redraw a
 * few times at locked dungeon levels of 12 and up when tier 0 comes out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SaveData
{
	[Serializable]
	public class RewardItemBoxTableInfo
	{
		[SerializeField]
		protected List<int>		m_nListItemIndexList;
		[SerializeField]
		protected int			m_nLength;
		
		public List<int> itemIndexList {
			get { return m_nListItemIndexList; }
			set { m_nListItemIndexList = value; }
		}
		public int length {
			get { return m_nLength; }
			set { m_nLength = value; }
		}

		public RewardItemBoxTableInfo()
		{
			Reset();
		}

		/// <summary>
		/// Builds a shuffled permutation of 0 to len-1 straight away; Pop needs at least one entry,
		/// so len should be positive.
		/// </summary>
		public RewardItemBoxTableInfo(int len)
		{
			Reset();
			m_nLength = len;
			Shuffle();
		}
		
		public RewardItemBoxTableInfo(StringData sd)
		{
			Reset();
			Read(sd);
		}

		/// <summary>
		/// These values are the numeric tags written before each field, so changing their order
		/// changes how saved data is read back.
		/// </summary>
		protected enum eId
		{
			invalid = -1,
			itemIndexList = 0,
			length,
			max
		}

		public void Reset()
		{
			m_nListItemIndexList = new List<int>();
			m_nLength			= 0;
		}
		
		public void Read(StringData sd)
		{
			// Without a leading OBJECT_START nothing is read and the fields keep their Reset
			// values.
			if(sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_START)){
				while(!sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_END)){
					eId	id = (eId)sd.ReadNextId();
					switch(id){
					case eId.itemIndexList:	
						m_nListItemIndexList	= sd.ReadNextDataIntList();		break;
					case eId.length: 		
						m_nLength				= sd.ReadNextDataInt();			break;
					}
				}
			}
		}
		
		public void Write(StringData sd)
		{
			sd.WriteKeyWord( StringData.eKeyWord.OBJECT_START );
			{
				// An empty list and a zero length are left out; on Read they then keep their Reset
				// defaults, so the object loads back with the same state.
				if( m_nListItemIndexList.Count > 0 )	{ sd.WriteId( (int)eId.itemIndexList );			sd.WriteDataIntList(m_nListItemIndexList); }
				if( m_nLength != 0 )					{ sd.WriteId( (int)eId.length );		sd.WriteDataInt( m_nLength ); }
			}
			sd.WriteKeyWord( StringData.eKeyWord.OBJECT_END );
		}

		// 抽選リストのシャッフル
		private void Shuffle()
		{
			m_nListItemIndexList.Clear();
			
			for (int i = 0; i < m_nLength; i++)
			{
	
				m_nListItemIndexList.Add(i);
			}
			
			// Fisher–Yates shuffle: Random.Range with int arguments excludes its upper bound, so k
			// lies in 0..n. For length 3, n=2 swaps with k in 0..2, then n=1 swaps with k in 0..1.
			int n = m_nListItemIndexList.Count;
			while (n > 1)
			{
				n--;
				int k = UnityEngine.Random.Range(0, n + 1);
				int value = m_nListItemIndexList[k];
				m_nListItemIndexList[k] = m_nListItemIndexList[n];
				m_nListItemIndexList[n] = value;
			}
		}

		/// <summary>
		/// Each index comes out once per cycle of length draws; when the last one is taken, a fresh
		/// permutation is built for the next cycle.
		/// </summary>
		public int Pop()
		{
			 int index = m_nListItemIndexList[0];
			
			if (m_nListItemIndexList.Count > 1)
			{
					m_nListItemIndexList.RemoveAt(0);
			}
			else
			{
					Shuffle();
			}
			return index;
		}
	}
	
	[Serializable]
	public class RewardTreasureBoxTableInfo
	{
		[SerializeField]
		protected List<int>		m_nListTreasureIndexList;
		[SerializeField]
		protected Dictionary<string, int>	m_nDictRarityDictionary;
		
		public List<int> treasureIndexList {
			get { return m_nListTreasureIndexList; }
			set { m_nListTreasureIndexList = value; }
		}
		public Dictionary<string, int> rarityDictionary {
			get { return m_nDictRarityDictionary; }
			set { m_nDictRarityDictionary = value; }
		}

		public RewardTreasureBoxTableInfo()
		{
			Reset();
		}

		/// <summary>
		/// Keys are tier numbers as strings "0" to "3", and Shuffle looks up all four, so every key
		/// must be present.
		/// </summary>
		public RewardTreasureBoxTableInfo(DungeonsMasterData master)
		{
			Reset();
			
			// Init Reward Rarity
			m_nDictRarityDictionary.Add(0.ToString(), master.bigRewardBronzeRate);
			m_nDictRarityDictionary.Add(1.ToString(), master.bigRewardSilverRate);
			m_nDictRarityDictionary.Add(2.ToString(), master.bigRewardGoldRate);
			m_nDictRarityDictionary.Add(3.ToString(), master.bigRewardPlatinaRate);
			
			Shuffle(true);
		}
		
		public RewardTreasureBoxTableInfo(StringData sd)
		{
			Reset();
			Read(sd);
		}
		
		/// <summary>
		/// Builds new containers from the source, so later draws on either object do not change the
		/// other.
		/// </summary>
		public RewardTreasureBoxTableInfo(RewardTreasureBoxTableInfo info)
		{
			//ディープコピー
			m_nListTreasureIndexList = new List<int>(info.treasureIndexList);
			m_nDictRarityDictionary = new Dictionary<string, int>(info.m_nDictRarityDictionary);
		}
		
		protected enum eId
		{
			invalid = -1,
			treasureIndexList = 0,
			rarityDictionary,
			max
		}

		public void Reset()
		{
			m_nListTreasureIndexList = new List<int>();
			m_nDictRarityDictionary = new Dictionary<string, int>();
		}
		
		public void Read(StringData sd)
		{
			if(sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_START)){
				while(!sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_END)){
					eId	id = (eId)sd.ReadNextId();
					switch(id){
					case eId.treasureIndexList:	
						m_nListTreasureIndexList	= sd.ReadNextDataIntList();		break;
					case eId.rarityDictionary: 		
						m_nDictRarityDictionary				= sd.ReadNextDataIntDictionary();			break;
					}
				}
			}
		}
		
		public void Write(StringData sd)
		{
			sd.WriteKeyWord( StringData.eKeyWord.OBJECT_START );
			{
				if( m_nListTreasureIndexList.Count > 0 )	{ sd.WriteId( (int)eId.treasureIndexList );			sd.WriteDataIntList(m_nListTreasureIndexList); }
				if( m_nDictRarityDictionary.Count > 0 )					{ sd.WriteId( (int)eId.rarityDictionary );	sd.WriteDataIntDictionary( m_nDictRarityDictionary ); }
			}
			sd.WriteKeyWord( StringData.eKeyWord.OBJECT_END );
		}

		// 抽選リストの Shuffle
		private void Shuffle(bool isClearCurrentIndexList = true)
		{
			if (isClearCurrentIndexList) {
				m_nListTreasureIndexList.Clear ();

				// 配列の作成
				int hit_bronze_count = m_nDictRarityDictionary [0.ToString ()];
				// Example: rates 5, 3, 1, 0 give nine entries (five 0s, three 1s, one 2); zero or
				// negative counts add nothing.
				if (hit_bronze_count > 0) {
					for (int i = 0; i < hit_bronze_count; i++) {
						m_nListTreasureIndexList.Add (0);
					}
				}

				int hit_silver_count = m_nDictRarityDictionary [1.ToString ()];
				if (hit_silver_count > 0) {
					for (int i = 0; i < hit_silver_count; i++) {
						m_nListTreasureIndexList.Add (1);
					}
				}

				int hit_gold_count = m_nDictRarityDictionary [2.ToString ()];
				if (hit_gold_count > 0) {
					for (int i = 0; i < hit_gold_count; i++) {
						m_nListTreasureIndexList.Add (2);
					}
				}

				int hit_platina_count = m_nDictRarityDictionary [3.ToString ()];
				if (hit_platina_count > 0) {
					for (int i = 0; i < hit_platina_count; i++) {
						m_nListTreasureIndexList.Add (3);
					}
				}
			}

			// Same Fisher–Yates shuffle as the item table; with false it only reorders what
			// remains in the bag.
			int n = m_nListTreasureIndexList.Count;
			while (n > 1)
			{
				n--;
				int k = UnityEngine.Random.Range(0, n + 1);
				int value = m_nListTreasureIndexList[k];
				m_nListTreasureIndexList[k] = m_nListTreasureIndexList[n];
				m_nListTreasureIndexList[n] = value;
			}
		}

		// Index をポップ
		public int Pop(bool isLockDungeon = false, int lockDungeonLevel = 0)
		{
			int retryCount = 0;
			// Retries: levels 12–15 give 1, 16–19 give 2, 20 and above give 3. Levels below 12, or
			// an unlocked dungeon, give 0.
			if (isLockDungeon) {
				if (lockDungeonLevel >= 12 && lockDungeonLevel <= 15) {
					retryCount = 1;
				} else if (lockDungeonLevel >= 16 && lockDungeonLevel <= 19) {
					retryCount = 2;
				} else if (lockDungeonLevel >= 20) {
					retryCount = 3;
				}
			}

			Debug.Log ("RewardTreasureBoxTableInfo Pop retryCount:" + retryCount + " lockDungeonLevel:" + lockDungeonLevel + " isLockDungeon:" + isLockDungeon);

			if (retryCount > 0) {
				int index = 0;
				// Makes up to retryCount+1 draws and returns the first nonzero tier; if every draw
				// is 0, that last 0 is returned. Rejected draws still use up bag entries.
				while(retryCount >= 0) {
					index = ExecutePop();
					if(index > 0) {
						return index;
					}
					retryCount -= 1;
					Debug.Log ("RewardTreasureBoxTableInfo Pop retry retryCount:" + retryCount + " index:" + index);
				}
				return index;
			} else {
				return ExecutePop();
			}
		}

		/// <summary>
		/// Takes the front entry and reshuffles the rest. When only one entry remains, it returns
		/// it and refills the whole bag from the rarity counts.
		/// </summary>
		private int ExecutePop() {
			int index = m_nListTreasureIndexList[0];
			if(m_nListTreasureIndexList.Count > 1) {
				m_nListTreasureIndexList.RemoveAt(0);
				Shuffle(false);
			}
			else{
				Shuffle(true);
			}
			Debug.Log ("RewardTreasureBoxTableInfo ExecutePop index:" + index + " count:" + m_nListTreasureIndexList.Count);
			return index;
		}
	}
}
