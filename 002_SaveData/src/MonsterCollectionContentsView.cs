/*
 * Builds the monster collection grid. Initialize walks the master monster list and binds cell i of
 * RoomViewController.monsterContents to monster i in a three-column layout. Sprite and model scale
 * come from the monster's type, its size class or an explicit collectionScale. A cell becomes
 * tappable and full color when the beat history marks the monster found, or when the debug flag is
 * set; otherwise it is a black silhouette. It then sizes the background and passes the cell count
 * to MonsterScrollManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterCollectionContentsView : MonoBehaviour {
	public GameObject statusWindow;
	public UISprite bg;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	//初期化
	public void Initialize()
	{
		Dictionary<string, bool> dict = MonsterMasterManager.GetInstance().GetBeatMonsterHistoryDict();
		List<MonsterMasterData> monsterList = MonsterMasterManager.GetInstance().GetMonsterList();
		
		int loopCount = monsterList.Count;
		
		//全モンスター
		for (int i = 0; i < loopCount; i++)
		{
			// monsterContents needs at least as many cells as the monster list, or indexing here
			// throws.
			GameObject go = RoomViewController.GetInstance().monsterContents[i];

			go.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);

			// Column is i % 3 and row is i / 3 (integer division), 200 units apart; for example, i
			// = 7 gives x 200, y -400.
			float posX = 200.0f * Mathf.Floor(i % 3);
			float posY = -200.0f * Mathf.Floor(i / 3);

			go.transform.localPosition = new Vector3(posX, posY, 0.0f);

			MonsterCollectionContentsBtn colBtn = go.GetComponent<MonsterCollectionContentsBtn>();

			string monsterName = App.GetInstance().ConvertMonsterPrefabName(monsterList[i].id, true);

			colBtn.spr.spriteName =  monsterName;
			
			colBtn.spr.MakePixelPerfect();
			
			// This type-based scale is only a default; the size switch and collectionScale below
			// overwrite it for the cases they cover.
			if (monsterList[i].type != MonsterMasterData.eType.Boss)
			{
				colBtn.spr.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
			}
			else
			{
				colBtn.spr.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
			}

			// 5 stays as the model scale for size classes the switch does not list.
			colBtn.monsterScale = 5f;
			switch(monsterList[i].monsterSize)
			{
				case MonsterMasterData.eMonsterSize.Mini	:
					colBtn.spr.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
					colBtn.monsterScale = 5f;
					break;
				case MonsterMasterData.eMonsterSize.Small	:
					colBtn.spr.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
					colBtn.monsterScale = 5f;
					break;
				case MonsterMasterData.eMonsterSize.Medium	:
					colBtn.spr.transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
					colBtn.monsterScale = 3.75f;
					break;
				case MonsterMasterData.eMonsterSize.Large	:
				case MonsterMasterData.eMonsterSize.XXL	:
				case MonsterMasterData.eMonsterSize.XXXL	:
				case MonsterMasterData.eMonsterSize.ScreenAll	:
				case MonsterMasterData.eMonsterSize.DarkDBossParts:
				case MonsterMasterData.eMonsterSize.DarkDBossAlrelin:
					colBtn.spr.transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
					colBtn.monsterScale = 3.75f;
					break;
				case MonsterMasterData.eMonsterSize.XLarge	:
				case MonsterMasterData.eMonsterSize.Namazu	:
					colBtn.spr.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
					colBtn.monsterScale = 3.5f;
					break;
			}
			// A nonzero collectionScale overrides both scales; for example, 2 gives sprite scale 2
			// and model scale 5.
			if ( monsterList[i].collectionScale != 0 ) {
				colBtn.monsterScale = monsterList[i].collectionScale*2.5f;
				colBtn.spr.transform.localScale = new Vector3(monsterList[i].collectionScale, monsterList[i].collectionScale, 1f);
			}
			
			// Cells start disabled and become tappable only below.
			colBtn.isEnabled = false;
			colBtn.statusWindow = statusWindow;

			string id = monsterList[i].id;
			
			// All three branches apply one rule: only a true entry counts as found. A null
			// dictionary, a missing entry or a false entry is unfound and shown as a silhouette,
			// unless DebugUtility.flagMonster is set.
			if (dict != null)
			{
				if (dict.ContainsKey(id))
				{
					if (dict[id])
					{
						// 発見済み
						colBtn.isEnabled = true;
						SetColor(go);
					}
					else
					{
						// 未発見
						if (!DebugUtility.flagMonster)
						{
							SetColor(go, true);
						}
						else
						{
							// デバッグならタッチ可能
							colBtn.isEnabled = true;
							SetColor(go);
						}
					}
				}
				else
				{
					// 未発見
					if (!DebugUtility.flagMonster)
					{
						SetColor(go, true);
					}
					else
					{
						// デバッグならタッチ可能
						colBtn.isEnabled = true;
						SetColor(go);
					}
				}
			}
			else
			{
				// 未発見
				if (!DebugUtility.flagMonster)
				{
					SetColor(go, true);
				}
				else
				{
					// デバッグならタッチ可能
					colBtn.isEnabled = true;
					SetColor(go);
				}
			}
			
			// Only the first 12 cells are activated here; cells beyond that keep their current
			// active state.
			if(i<12){
				go.SetActive(true);
			}
		}
		
		// 背景サイズ調整
		bg.height = 24 + 40 * (int)Mathf.Floor(loopCount / 3);
		bg.height += 40;	//下余白
		this.gameObject.GetComponent<MonsterScrollManager>().activeChildNum = loopCount;
	}
	
	/// <summary>
	/// Tints the direct children of target, not deeper descendants. The color read from target is
	/// fully overwritten, so the result is opaque white for found monsters or opaque black for
	/// silhouettes.
	/// </summary>
	public void SetColor(GameObject target, bool isSiluet = false) {
		
		Color color = QUABERENTweenColor.GetColor(target);
		float value = 1.0f;
		if (isSiluet) {
			value = 0.0f;
		}
		color.r = value;
		color.g = value;
		color.b = value;
		color.a = 1.0f;
		
		foreach (Transform t in target.transform) {
			var go = t.gameObject;
			QUABERENTweenColor.SetColor(go, color);
		}
	}
	
	public void Dispose() {
		
	}
}
