/*
 * Picks and grants the reward for a completed tweet. The reward list is built once from the master
 * data's info strings when the single instance is first requested, so later master updates do not
 * reach it. GetRandomTweetBonusPresent either returns the fixed onigiri reward or makes a weighted
 * random draw, and GrantTweetBonusPresent hands the chosen entry to the bonus item or bonus
 * dungeon manager, which reserves it and saves.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;

/// <summary>
/// マスターやセーブと無関係に管理するマネージャー
/// </summary>
public class TweetBonusPresentManager {

	private static TweetBonusPresentManager m_Instance;


	/// <summary>
	/// ツイートボーナスプレゼントリスト
	/// </summary>
	private List<TweetBonusPresent> m_TweetBonusPresentList;

	private TweetBonusPresentManager()
	{
		// Loading here means the list reflects the master data at the time of the first
		// GetInstance call.
		this.LoadMasterData();
	}

	public static TweetBonusPresentManager GetInstance(){
		if (m_Instance == null) {
			m_Instance = new TweetBonusPresentManager();
		}
		return m_Instance;
	}

	/// <summary>
	/// ツイートボーナスプレゼントリスト
	/// </summary>
	public List<TweetBonusPresent> tweetBonusPresentList
	{
		get{ return m_TweetBonusPresentList; }
	}
		
	/// <summary>
	/// マスターデータの読み込み
	/// </summary>
	private void LoadMasterData()
	{
		String[] tweetBonusPresentInfos = DRMasterManager.GetInstance().GetMasterData().tweetBonusPresentInfos;

		// With no info strings the list stays null; the draw code treats null as an empty list.
		if( tweetBonusPresentInfos == null ) { return; }

		this.m_TweetBonusPresentList = new List<TweetBonusPresent>();
		foreach( string str in tweetBonusPresentInfos ) {
			TweetBonusPresent tweetBonusPresent = new TweetBonusPresent( str );
			m_TweetBonusPresentList.Add( tweetBonusPresent );
		}
	}

	/// <summary>
	/// ツイート達成時のプレゼント抽選
	/// </summary>
	public TweetBonusPresent GetRandomTweetBonusPresent( bool isOnigiri, bool isMaxInventry )
	{
		// The onigiri reward skips the draw and is parsed fresh from its own master string on each
		// call.
		if( isOnigiri ) {
			//おにぎりボーナスプレゼント返却
			return new TweetBonusPresent( DRMasterManager.GetInstance().GetMasterData().tweetBonusPresentOnigiriTimeInfo );
		}
		else {
			//ツイートボーナスプレゼント抽選

			List<TweetBonusPresent> tweetBonusPresentList = ( isMaxInventry )
				? ( this.m_TweetBonusPresentList ?? new List<TweetBonusPresent>() ).Where( x => !this.isAddInventryItem( x ) ).ToList()
				: ( this.m_TweetBonusPresentList ?? new List<TweetBonusPresent>() );

			int rangeMax =
				tweetBonusPresentList.Sum( x => x.weight );

			// Draws 1..total weight and subtracts each weight in turn: weights 2 and 3 give 1-2 to
			// the first entry and 3-5 to the second.
			int idx = UnityEngine.Random.Range( 1, rangeMax + 1 );

			TweetBonusPresent tweetBonusPresent = null;
			for( int i=0; i<tweetBonusPresentList.Count; i++ ) {
				tweetBonusPresent = tweetBonusPresentList[ i ];

				if( tweetBonusPresent.weight >= idx ) {
					return tweetBonusPresent;
				}
				idx -= tweetBonusPresent.weight;
			}
			// Reached only when no entry was chosen, returning the last entry, or null for an
			// empty list.
			return tweetBonusPresent;
		}
	}

	/// <summary>
	/// 取得するアイテムが持ち物への追加アイテムか
	/// </summary>
	private bool isAddInventryItem( TweetBonusPresent tweetBonusPresent )
	{
		BonusItemMasterData bonusItemMasterData = BonusItemMasterManager.GetInstance().GetMasterData( tweetBonusPresent.bonusPresentId );
		// A null master record counts as not an inventory item.
		return ( bonusItemMasterData != null && bonusItemMasterData.item_id.Contains( "SpecialDrop_Souko" ) );
	}

	/// <summary>
	/// ボーナスプレゼント付与
	/// </summary>
	/// <param name="tweetBonusPresent">Tweet bonus present.</param>
	public void GrantTweetBonusPresent( TweetBonusPresent tweetBonusPresent ) {
		// Item rewards go through BonusItemMasterManager with TwB as the log source; every other
		// type is treated as a dungeon.
		if( tweetBonusPresent.tweetBonusPresentType == TweetBonusPresent.TweetBonusPresentType.Item ) {
			BonusItemMasterManager.GetInstance().ReserveBonusItem( tweetBonusPresent.bonusPresentId );
			BonusItemMasterManager.GetInstance().AddReservedItemsThenSave( SaveData.UserItem.eLogFrom.TwB );
		} else {
			BonusDungeonMasterManager.GetInstance().ReserveBonusDungeon( tweetBonusPresent.bonusPresentId );
			BonusDungeonMasterManager.GetInstance().AddReservedDungeonsThenSave();
		}
	}
}
