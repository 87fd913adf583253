/*
 * Holds a treasure's possible contents with their draw rates and picks one at random. The
 * constructor reads "contentsID|rate" strings and scales the rates to sum to 100; GetContentsID
 * draws from them, optionally excluding one ID and sharing its rate among the rest, and
 * GetMainContentsID returns the first entry without drawing.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TreasureContentsMasterData
{
	public TreasureContentsData[] treasureContentsDataArray;


	public TreasureContentsMasterData(string[] dataArray){

		this.treasureContentsDataArray = new TreasureContentsData[dataArray.Length];
		string[] separator = new string[]{"|"};
		float maxRate = 0f;
		for(int i = 0; i < dataArray.Length; i++){
			string[] contentsDataArray = dataArray[i].Split(separator, System.StringSplitOptions.None);
			this.treasureContentsDataArray[i].contentsID = contentsDataArray[0];
			// A missing rate counts as 1, so entries without one are equally weighted.
			this.treasureContentsDataArray[i].rate = contentsDataArray.Length <= 1 ? 1f : float.Parse(contentsDataArray[1]);
			maxRate += this.treasureContentsDataArray[i].rate;
		}

		// Normalizes to percentages: "A|3" and "B" give raw rates 3 and 1, sum 4, baseRate 25,
		// final rates 75 and 25.
		float baseRate = 100f / maxRate;
		for(int i = 0; i < dataArray.Length; i++){
			this.treasureContentsDataArray[i].rate = this.treasureContentsDataArray[i].rate * baseRate;
		}

	}

	/// <summary>
	/// 抽選されたアイテムを返します
	/// </summary>
	/// <returns></returns>
	public string GetContentsID(string removeContentsID = null){
		// Stays empty when there is no content to draw from.
		string contentsID = string.Empty;

		if(this.treasureContentsDataArray != null && this.treasureContentsDataArray.Length > 0){
			List<TreasureContentsData> contentsDataList = new List<TreasureContentsData>(this.treasureContentsDataArray);
			if(string.IsNullOrEmpty(removeContentsID) == false){

				float addRate = 0f;
				// Walks backwards so RemoveAt does not shift entries not yet checked.
				for(int i = contentsDataList.Count - 1; i >= 0; --i){
					if(contentsDataList[i].contentsID == removeContentsID){
						addRate += contentsDataList[i].rate;
						contentsDataList.RemoveAt(i);
					}
				}
				//nullなら置き換える
				if(contentsDataList.Count > 0){
					if(addRate > 0){
						for(int i = 0; i < contentsDataList.Count; i++){
							TreasureContentsData contentsData = new TreasureContentsData();
							contentsData.contentsID = contentsDataList[i].contentsID;
							// The removed rate is split evenly: A 50, B 30, C 20 with C removed
							// gives A 60 and B 40, keeping the total at 100.
							contentsData.rate = contentsDataList[i].rate + (addRate / contentsDataList.Count);
							contentsDataList[i] = contentsData;
						}
					}
				}else{
					{
						TreasureContentsData contentsData = new TreasureContentsData();
						// When every entry was removed, a fixed fallback item with the whole 100
						// rate is drawn instead, and the error is logged.
						contentsData.contentsID = "Weapon_MaterialKin";
						contentsData.rate = 100f;
						contentsDataList.Add(contentsData);
					}
					Debug.LogError("TreasureContentsMasterData GetContentsID treasureContents is empty. removeContentsID:" + removeContentsID);
				}
			}
			// Picks a point in [0, 100) and walks cumulative bands: with 60 and 40, a point of 70
			// lies past A's band [0, 60] and lands in B's [60, 100].
			float idx = UnityEngine.Random.Range(0f, 100f);
			float maxRate = 0;
			foreach(TreasureContentsData contentsData in contentsDataList){
				if(idx >= maxRate && idx <= contentsData.rate + maxRate){
					contentsID = contentsData.contentsID;
					break;
				}else{
					maxRate += contentsData.rate;
				}
			}
		}
	
		return contentsID;
	}

	/// <summary>
	/// 抽選対象外のメインのアイテムIDを取得します
	/// </summary>
	/// <returns></returns>
	public string GetMainContentsID(){
		if(this.treasureContentsDataArray != null && this.treasureContentsDataArray.Length > 0){
			return this.treasureContentsDataArray[0].contentsID;
		}
		return null;
	}

}
