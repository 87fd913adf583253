/*
 * Handles a tap on one monster cell of the collection grid. Press records a world-space start
 * point, and Update keeps tracking the pointer through the room's first look-target camera. On
 * release, the shared status window opens only if the cell is enabled and the pointer moved less
 * than the threshold. The window is filled with stats, description and drop lists, with a few ids
 * borrowing drops from a related monster. Name, sound settings and scale are then passed to
 * MonsterCollectionStatus to build the model.
 */
using UnityEngine;

public class MonsterCollectionContentsBtn : MonoBehaviour {
	public GameObject statusWindow;
	public System.Action onCloseCallback;
	public UISprite spr;
	public bool isEnabled;
	public float monsterScale;
	
	private string _id;
	
	//タップ判定
	private Vector3 _touchStartPos;
	private Vector3 _touchOldPos;
	/// <summary>
	/// Start overwrites this with 0.02; the distance is measured in world units of the look-target
	/// camera.
	/// </summary>
	private float _tapHoldThreshold = 0.01f;
	
	// Use this for initialization
	void Start ()
	{
		_tapHoldThreshold = 0.02f;
	}
	
	void Update ()
	{
		if (RoomViewController.GetInstance() != null)
		{
			// Updated every frame, so on release it holds the latest pointer point to compare with
			// the press point.
			_touchOldPos = RoomViewController.GetInstance().lookTarget[0].ScreenToWorldPoint(Input.mousePosition);
		}
	}
	
	//クイックタッチ検出
	void OnPress(bool isDown) {
		if (isDown) {
			_touchStartPos = RoomViewController.GetInstance().lookTarget[0].ScreenToWorldPoint(Input.mousePosition);
		} else {
			//ドラッグ・ホールド解除の時はクイックタッチ検出処理を実行する
			if ( isEnabled == false ) {
				//未発見のモンスター
				return;
			}
			// A move of 0.02 or more counts as a drag or scroll and opens nothing.
			if (Vector3.Distance(_touchStartPos, _touchOldPos) >= _tapHoldThreshold) {
				//クイックタッチでないなら抜ける
				return;
			}
			

			_id = this.spr.spriteName;
			
			// These cells use sprite names ending in 2. Removing every "2" gives the master id;
			// for example, Monster_Insect2 becomes Monster_Insect.
			if ( _id == "Monster_Insect2" || _id == "Monster_InsectGold2") {
				_id = _id.Replace("2", string.Empty);
			}
			
			statusWindow.SetActive(true);
			MonsterMasterData data = MonsterMasterManager.GetInstance().GetMasterData(_id);
			DungeonMonsterWindowView windowView = statusWindow.GetComponent<DungeonMonsterWindowView>();
			// HP is shown full, with current and max both set to the master value.
			windowView.SetHPValue(data.hp,data.hp);
			windowView.SetAttackValue(data.atk);
			windowView.SetDefenceValue(data.def);
			windowView.SetSpeedValue(data.speed);
			windowView.SetMonsterTypeValue(data.GetIconType().ToString());
			windowView.UpdateText(data.GetLocalizedDescription(), false);
			var bossDropItemInfoList = data.bossDropItemInfoList;
			var dropInfoArray = data.dropInfoArray;
			
			// For these ids only the drop lists are replaced with another monster's entries; the
			// stats stay the monster's own.
			if(_id=="Monster_DragonNaga" || _id =="Monster_DragonNagaBoss"){
				var eggData = MonsterMasterManager.GetInstance().GetMasterData("Monster_DragonEgg3");
				bossDropItemInfoList = eggData.bossDropItemInfoList;
				dropInfoArray = eggData.dropInfoArray;
			}
			
			// スライムミミック() スライムミミック（レアリティ8）のデータを合わせる
			if(_id == "Monster_SlimeMimicSuper")
			{
				var mimicListData = MonsterMasterManager.GetInstance().GetMasterData("Monster_SlimeMimic");
				bossDropItemInfoList = mimicListData.bossDropItemInfoList;
				dropInfoArray = mimicListData.dropInfoArray;
			}
			//ミーラ
			if(_id == "Monster_Miira_Event")
			{
				var mimicListData = MonsterMasterManager.GetInstance().GetMasterData("Monster_Miira");
				bossDropItemInfoList = mimicListData.bossDropItemInfoList;
				dropInfoArray = mimicListData.dropInfoArray;
			}

			if(_id == "Monster_MageUnjaroDia")
			{
				var mageListData = MonsterMasterManager.GetInstance().GetMasterData("Monster_MageUnjaro");
				bossDropItemInfoList = mageListData.bossDropItemInfoList;
				dropInfoArray = mageListData.dropInfoArray;
			}


			
			windowView.SetDropitems(
				bossDropItemInfoList,
				dropInfoArray
				);
			
			MonsterCollectionStatus colStatus = statusWindow.GetComponent<MonsterCollectionStatus>();
			colStatus.SetName(data.GetLocalizedName());
			colStatus.statusWindow = statusWindow;
			colStatus.attackSEName = data.attackSEName;
			colStatus.attackSECount = data.attackSECount;
			// The scale was chosen per size by MonsterCollectionContentsView when the grid was
			// built.
			colStatus.SetMonster(data , this.monsterScale);
			
			//モンスター詳細を開く音
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
		}
	}
}
