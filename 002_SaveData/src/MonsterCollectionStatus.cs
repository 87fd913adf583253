/*
 * Drives the monster detail panel's model and close button. SetMonster replaces any previous model
 * and adds a SpriteStudio draw manager to the holder once. It loads the prefab through the asset
 * bundle manager under a path-based key, plays idle, and places and scales the holder by size.
 * OnChangeAnimation plays an attack with a sound and returns to idle after half a second.
 * OnCloseStatus either switches pages or hides the window, destroys the model and releases the
 * asset reference taken in SetMonster.
 */
using UnityEngine;

public class MonsterCollectionStatus : MonoBehaviour {
	private const string _ssPrefPath = "SpriteStudioFiles/Prefab/";
	
	public UILabel lb;
	public UISprite bg;
	public GameObject monster;
	public GameObject statusWindow;
	public string attackSEName;
	public int attackSECount;
	
	private GameObject	_ssObj;
	private Script_SpriteStudio_PartsRoot	_ssPartsRoot;
	private string	_monsterPrefPath;
	private bool _toggle = true;

	public void SetName(string name) {
		lb.text = name;
		// The background is 20 units wider than the printed text; for example, 140 gives 160.
		bg.width = (int)lb.printedSize.x + 20;
	}
	
	public void SetMonster(MonsterMasterData mdata , float monsterScale) {
		if (_ssObj != null) {
			Destroy(_ssObj);
			_ssObj = null;
		}
		Script_SpriteStudio_DrawManagerView parent;
		// The draw manager, mesh filter and renderer are added only on the first call; later calls
		// reuse them.
		if (monster.GetComponent<Script_SpriteStudio_DrawManagerView>() == null) {
			parent = monster.AddComponent<Script_SpriteStudio_DrawManagerView>();
			monster.AddComponent<MeshFilter>();
			monster.AddComponent<MeshRenderer>();
			parent.KindRenderQueueBase = Library_SpriteStudio.DrawManager.KindDrawQueue.TRANSPARENT;
			parent.OffsetDrawQueue = 100;
		}

		string prefabName = App.GetInstance().ConvertMonsterPrefabName(mdata.prefab, false);
		_monsterPrefPath = _ssPrefPath + prefabName;
		// The tag built here must match the one passed to SubtractionSpriteStudioReferenceCounter
		// when closing, so both release the same reference.
		GameObject loadObj = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(_monsterPrefPath, "MonsterCollectionStatus_" +_monsterPrefPath);
		_ssObj = NGUITools.AddChild(monster, loadObj);
		_ssPartsRoot = _ssObj.GetComponent<Script_SpriteStudio_PartsRoot>();
		UpdateIdleAnimation ();
		// y 64 is the default for sizes not in the switch. The switch, and then the
		// Monster_MiiraBoss check, override it in that order.
		monster.transform.localPosition = new Vector3(0.0f, 64.0f, 0.0f);
		monster.transform.localScale = new Vector3(monsterScale, monsterScale, 1.0f);

		switch (mdata.monsterSize) {
			case MonsterMasterData.eMonsterSize.Medium:
				monster.transform.localPosition = new Vector3(0f,32f,0f);
				break;
			case MonsterMasterData.eMonsterSize.Large:
				monster.transform.localPosition = new Vector3(0f,40f,0f);
				break;
			case MonsterMasterData.eMonsterSize.XXL:
			case MonsterMasterData.eMonsterSize.XXXL:
			case MonsterMasterData.eMonsterSize.ScreenAll :
				monster.transform.localPosition = new Vector3(0f,24f,0f);
				break;
			case MonsterMasterData.eMonsterSize.XLarge:
			case MonsterMasterData.eMonsterSize.Namazu:
			case MonsterMasterData.eMonsterSize.DarkDBossParts:
			case MonsterMasterData.eMonsterSize.DarkDBossAlrelin:
				monster.transform.localPosition = new Vector3(0f, 16f, 0f);
				break;
		}
		if ( mdata.id == "Monster_MiiraBoss"){
			monster.transform.localPosition = new Vector3(0f,0f,0f);
		}
	}

	private void UpdateIdleAnimation(){
		// Falls back from Idle_1 to Idle2 to Idle; -1 means the prefab lacks that name.
		int idle = _ssPartsRoot.AnimationGetIndexNo("Idle_1");
		if (idle == -1)
		{
			idle = _ssPartsRoot.AnimationGetIndexNo("Idle2");
		}
		if (idle == -1)
		{
			idle = _ssPartsRoot.AnimationGetIndexNo("Idle");
		}
		_ssPartsRoot.AnimationPlay(idle,0, -1, 0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);
	}

	private void UpdateAttackAnimation(){
		int attack = _ssPartsRoot.AnimationGetIndexNo("Attack_Down");
		if (attack == -1)
		{
			attack = _ssPartsRoot.AnimationGetIndexNo("Attack");
		}
		_ssPartsRoot.AnimationPlay(attack,1, -1, 0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);
		if ( string.IsNullOrEmpty(attackSEName) == false ){
			// With more than one sound, a numbered variant from 1 to n is chosen because
			// Random.Range excludes the int max; for example, count 3 plays name1, name2 or name3.
			if ( attackSECount <= 1 ){
				DRAudioManager.GetInstance().PlaySE(attackSEName);
			} else {
				int num = UnityEngine.Random.Range(1,attackSECount+1);
				DRAudioManager.GetInstance().PlaySE(attackSEName+num.ToString());
			}
		}
	}

	public void OnChangeAnimation() {
		// _toggle ignores taps while an attack plays and is restored only inside the delayed
		// callback.
		if(!this._toggle) return;
		UpdateAttackAnimation ();
		this._toggle = false;

		QUABERENActionDelay.Action(0.5f).Play(()=>{
			// The model can be destroyed by closing before the 0.5 s delay ends; in that case only
			// an error is logged.
			if(_ssPartsRoot != null)
			{
				UpdateIdleAnimation();
			}
			else
			{
				Debug.LogError("MonsterCollectionStatus OnChangeAnimation _ssPartsRoot = null _monsterPrefPath:" + _monsterPrefPath);
			}
			this._toggle = true;
		} );
	}

	public void OnCloseStatus() {
		DungeonMonsterWindowView windowView = statusWindow.GetComponent<DungeonMonsterWindowView>();
		// In Detail mode, close switches to the drop-item page and keeps the window open. In any
		// other mode it resets to detail, hides the window and frees the model.
		if (windowView.mode == DungeonMonsterWindowView.Mode.Detail) {
			windowView.ShowDropItemWindow();
		} else {
			if (statusWindow != null) {
				windowView.ShowDetailWindow();
				statusWindow.SetActive(false);

				Destroy(_ssObj);
				_ssObj = null;
				_ssPartsRoot = null;
				if (string.IsNullOrEmpty(_monsterPrefPath) == false) {
					// Clearing the path after the release keeps a repeated close from subtracting
					// the reference twice.
					DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(_monsterPrefPath, "MonsterCollectionStatus_" + _monsterPrefPath);
					_monsterPrefPath = null;
				}
			}
			//モンスター詳細を閉じる音
			DRAudioManager.GetInstance().PlaySE("system_button_negative");
		}
	}
}
