/*
 * Parses one "type|id|weight" string into a read-only reward entry: "Item|X|3" gives type Item, id
 * X and weight 3.
 */
using System;
using UnityEngine;

public class TweetBonusPresent {

	private TweetBonusPresentType m_TweetBonusPresentType = default(TweetBonusPresentType);
	private string m_BonusPresentId = null;
	private int m_Weight = 0;

	public TweetBonusPresent( String paramStr )
	{
		string[] seps = { "|" };
		// Empty fields are dropped, so the values shift left when a field is left blank.
		string[] tbpArray = paramStr.Split( seps, System.StringSplitOptions.RemoveEmptyEntries );

		// An empty string defaults to Item; an unknown type name makes Enum.Parse throw.
		this.m_TweetBonusPresentType = (TweetBonusPresentType)Enum.Parse( typeof( TweetBonusPresentType ), tbpArray.Length <= 0 ? TweetBonusPresentType.Item.ToString() : tbpArray[ 0 ] );
		this.m_BonusPresentId = tbpArray.Length <= 1 ? null : tbpArray[ 1 ];
		// A missing weight is 0, giving the entry no chance in a weighted draw.
		this.m_Weight = tbpArray.Length <= 2 ? 0 : int.Parse( tbpArray[ 2 ] );
	}

	/// <summary>
	/// ツイートボーナスプレゼントタイプ
	/// </summary>
	public TweetBonusPresentType tweetBonusPresentType
	{
		get{ return m_TweetBonusPresentType; }
	}
	/// <summary>
	/// ボーナスプレゼントId
	/// </summary>
	public string bonusPresentId
	{
		get{ return m_BonusPresentId; }
	}
	/// <summary>
	/// 抽選割合
	/// </summary>
	public int weight
	{
		get{ return m_Weight; }
	}

	public enum TweetBonusPresentType
	{
		Item,//アイテム
		Dungeon,//ダンジョン
	}

}
