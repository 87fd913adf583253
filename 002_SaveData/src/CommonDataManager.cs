using UnityEngine;


public class CommonDataManager {

	/// <summary>
	/// The field is public, so any code can replace the shared instance directly without going
	/// through GetInstance.
	/// </summary>
	public static  CommonDataManager instance;
	/// <summary>
	/// ネットワーク（Online 通常の、Offline ネット切りモードで実行)
	/// </summary>
	public eNetWork netWork = eNetWork.Online;

	/// <summary>
	/// The default API target is Test until something assigns a different value.
	/// </summary>
	public eApi eApi = eApi.Test;
	/// <summary>
	/// データマネージャー取得
	/// </summary>
	/// <returns></returns>
	public static CommonDataManager GetInstance() {
		if(instance == null) {
			instance = new CommonDataManager ();
		}
		return instance;
	}




}
