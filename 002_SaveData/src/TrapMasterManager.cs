/// <summary>
/// Serves trap records from two assets: one loaded from Resources by LoadMasterData and an optional
/// add asset set by SetMasterDataObjectAdd, which is searched first for each id. LoadMasterData has
/// to run first whenever the base asset is consulted. A found record is copied and its name,
/// description, appear text and touch description localized on the copy, so the asset keeps its
/// keys. A missing id logs an error and returns null. GetMasterDataKey returns only the add asset's
/// keys when one is set, without merging the base keys.
/// </summary>
public class TrapMasterManager {
	private static TrapMasterManager instance = null;
	
	private TrapMasterDataObject masterDataObject = null;
	private TrapMasterDataObject masterDataObjectAdd = null;
	
	public static TrapMasterManager GetInstance() {
		if(TrapMasterManager.instance == null){
			TrapMasterManager.instance = new TrapMasterManager();
		}
		return TrapMasterManager.instance;
	}
	
	public void LoadMasterData(){
		this.masterDataObject = UnityEngine.Resources.Load<TrapMasterDataObject>("ScriptableObject/Dungeon/TrapMasterDataObject");
	}
	
	public void SetMasterDataObjectAdd(TrapMasterDataObject obj){
		this.masterDataObjectAdd = obj;
	}
	
	public TrapMasterData GetMasterData(string id){
		TrapMasterData masterData = this.masterDataObjectAdd == null ? null : this.masterDataObjectAdd.GetMasterData(id);
		if(masterData == null){
			masterData = this.masterDataObject.GetMasterData(id);
			if(masterData == null) { UnityEngine.Debug.LogError("TrapMasterManager GetMasterData masterData is null. id:" + id); return null; }
		}
		
		TrapMasterData trapMasterData = new TrapMasterData(masterData);
		//ローカライズ
		trapMasterData.name = LocalizedStringManager.GetInstance().getLocalizedString(trapMasterData.name, true);
		trapMasterData.description = LocalizedStringManager.GetInstance().getLocalizedString(trapMasterData.description, true);
		trapMasterData.appearText = LocalizedStringManager.GetInstance().getLocalizedString(trapMasterData.appearText, true);
		trapMasterData.touchDescription = LocalizedStringManager.GetInstance().getLocalizedString(trapMasterData.touchDescription, true);
		return trapMasterData;
	}
	
	public string[] GetMasterDataKey(){
		if(this.masterDataObjectAdd != null){ return this.masterDataObjectAdd.masterDataKey; }
		return this.masterDataObject.masterDataKey;
	}
	
}
