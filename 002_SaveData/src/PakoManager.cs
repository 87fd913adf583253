/*
 * Tracks the unlock, purchase and availability of the feature named Pako, storing enum names as
 * strings in SaveDataManager's CommonData. Unlocking makes the feature available. The purchase
 * state is read live from two non-consumable product counts. Using it makes it unavailable and
 * calls sleepPako, unless one of those products is owned.
 */
using UnityEngine;

public class PakoManager {

	//パコの解禁状態管理
	public	enum ePakoUnlockState { None, Lock, Unlock }
	//パコの購入状況管理
	public enum ePakoProductState { None, Free, InAppPurchase }
	//パコの使用可能状態管理
	public enum ePakoAvailableState { None, Available, Unavailable }

	public static PakoManager instance = null;

	public PakoManager(){
	}
	
	public static PakoManager GetInstance(){
		if(instance == null){
			instance = new PakoManager();
		}
		return instance;
	}

	//パコの解禁状況を取得
	public string GetPakoUnlockState(){

		string data = SaveDataManager.GetInstance().CommonData.pakoUnlockState;

		return data;
	}

	//パコの購入状況取得
	public string GetPakoProductState() {
		string returnVal = string.Empty;
		int hakoCount = InAppPurchasePlugin.GetCountForUnconsumable("hako");
		int premiumCount = InAppPurchasePlugin.GetCountForUnconsumable("premium");

		// The result is read live from the purchase plugin, not from the saved pakoProductState. A
		// count of exactly 1 for either product counts as purchased.
		if (hakoCount == 1 || premiumCount == 1){
			returnVal = ePakoProductState.InAppPurchase.ToString();
		}
		else{
			returnVal = ePakoProductState.Free.ToString();
		}

        return returnVal;
	}

	//パコ使用可否を取得
	public string GetPakoAvailableState() {

		string data = SaveDataManager.GetInstance().CommonData.pakoAvailableState;

		return data;
	}

	//パコの使用許可（コード状態用）
	public void SetPakoAvailable() {
		SaveDataManager.GetInstance().CommonData.pakoAvailableState = ePakoAvailableState.Available.ToString();
	}

	//パコの解禁
	public void UnlockPako(){
		SaveDataManager.GetInstance().CommonData.pakoUnlockState = ePakoUnlockState.Unlock.ToString();

		//実績解除状態で使用状態を＝実績解除状態に
		SaveDataManager.GetInstance().CommonData.pakoAvailableState = ePakoAvailableState.Available.ToString();

		//入手したタイミングで購入状態をFreeにしておく
		if (SaveDataManager.GetInstance().CommonData.pakoProductState == ePakoProductState.None.ToString()) {
			SaveDataManager.GetInstance().CommonData.pakoProductState = ePakoProductState.Free.ToString();
		}
	}

	//パコの購入状態を更新
	public void UpdatePakoProductState() {
		SaveDataManager.GetInstance().CommonData.pakoProductState = ePakoProductState.InAppPurchase.ToString();
	}

	//パコ使用可能かどうか
	public bool IsPakoAvailable() {
		// Both the saved unlock state and the saved availability must match.
		if (GetPakoUnlockState() == ePakoUnlockState.Unlock.ToString() && GetPakoAvailableState() == ePakoAvailableState.Available.ToString()) {
			return true;
		}
		return false;
	}

	//パコを使用する
	public void UsePako() {
		Debug.Log("=============== UsePako: " + this.GetPakoProductState());
		// Free use calls sleepPako and marks the feature unavailable. Owners of either product
		// keep it available, and the product state is re-read for each check.
		if (GetPakoProductState() == ePakoProductState.Free.ToString()) {
			PlayerParamsManager.GetInstance ().sleepPako ();
			SaveDataManager.GetInstance().CommonData.pakoAvailableState = ePakoAvailableState.Unavailable.ToString();
        }
		if (GetPakoProductState() == ePakoProductState.InAppPurchase.ToString()) {
			SaveDataManager.GetInstance().CommonData.pakoAvailableState = ePakoAvailableState.Available.ToString();
		}
	}

	/// <summary>
	/// パコ子蔵獲得演出の完了状態の確認
	/// </summary>
	/// <returns><c>true</c>, if pako get done was ised, <c>false</c> otherwise.</returns>
	public bool IsPakoGetDone()
	{
		// Reads the completion flag as a boolean through the save data's Flag store.
		return SaveDataManager.GetInstance().Flag.checkValAsBool("RoomEvent_PakoGet");
	}
}
