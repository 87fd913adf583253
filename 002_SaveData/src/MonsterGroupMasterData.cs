/*
 * Builds a weighted list of monster entries from "id|rate|isSingle" strings and picks one entry at
 * random in proportion to its rate.
 */
using UnityEngine;
using System;

// ================================================================ //

[System.Serializable]
public class MonsterGroupMasterData
{

	public MonsterGroupData[]	monsterGroupDataArray;

	public MonsterGroupMasterData( string[] dataArray) {

		monsterGroupDataArray = new MonsterGroupData[ dataArray.Length ];

		var seplator = new string[] { "|" };
		float sum = 0.0f;

		int i;
		for( i=0; i<dataArray.Length; i++ ) {

			var splitList = dataArray[i].Split(seplator , StringSplitOptions.None);

			monsterGroupDataArray[i].monsterID	= splitList[0];
			// A missing rate defaults to 1 and a missing isSingle to false.
			monsterGroupDataArray[i].rate		= splitList.Length > 1 ? float.Parse( splitList[1] ) :1.0f;
			monsterGroupDataArray[i].isSingle	= splitList.Length > 2 && bool.Parse( splitList[2] );

			sum += monsterGroupDataArray[i].rate;
		}

		// Rates are rescaled to sum to 100, so rates 1 and 3 become 25 and 75.
		float coef = 100.0f / sum;
		for ( int ii=0; ii<dataArray.Length; ii++) {
			monsterGroupDataArray[ii].rate *= coef;
		}

    }


	public MonsterGroupData GetMonsterGroupData() {

		MonsterGroupData result;
		result = new MonsterGroupData();

		// A roll from 0 to 100 falls into one entry's cumulative band. With rates 25 and 75, a
		// roll of 40 misses [0,25] and lands in [25,100]. If no band matches, a
		// default-constructed entry is returned.
		float rnd = UnityEngine.Random.Range( 0.0f, 100.0f );
		float accumulate = 0.0f;
		foreach( var data in monsterGroupDataArray){
			if ( rnd >= accumulate && rnd <= data.rate+accumulate) {
				result = data;
			break;
			}
			accumulate += data.rate;
		}

		return result;
	}

	public string GetMonsterID() {
		return GetMonsterGroupData().monsterID;
	}

}
