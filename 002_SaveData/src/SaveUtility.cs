/*
 * Moves the save data string between SaveDataManager and the native player record through
 * InAppPurchasePlugin. Load reads the record and passes it to ReadDataString, write serializes and
 * updates the record, and delete overwrites it with an empty string. Failures come back as error
 * codes or log lines, not exceptions.
 */
using System;

/// <summary>
/// セーブデータの読み書き.
/// セーブデータ文字列(SaveDataManager.GetDataString)は、ネイティブプラグインのDBのプレイヤーレコードに保存する.
/// </summary>
public static class SaveUtility
{
	public const string TABLE_NAME = "SaveDataTable";
	public const string RECORD_NAME = "Advertise";

	/// <summary>
	/// DBからセーブデータを読み込んでSaveDataManagerに展開する.
	/// 失敗時はエラーコード(SaveDataManager.READ_SQL_ERROR等)をerrorCallbackに渡す.
	/// </summary>
	public static void LoadSaveData(Action<string> errorCallback, string tableName = TABLE_NAME, string recordName = RECORD_NAME)
	{
		bool isReadError = false;
		// The flag is checked right after GetPlayer returns, so only a failure callback run during
		// that call is caught.
		string data = InAppPurchasePlugin.GetPlayer(() => {
			isReadError = true;
		});
		if (isReadError)
		{
			Debug.LogErrorForSmartBeat("@@@ SAVE DATA READ ERROR: " + tableName + "/" + recordName);
			if (errorCallback != null)
			{
				errorCallback(SaveDataManager.READ_SQL_ERROR);
			}
			return;
		}

		SaveDataManager.GetInstance().ReadDataString(data, (string error) => {
			if (errorCallback != null)
			{
				// A verify error message maps to VERIFY_SAVE_DATA_ERROR; any other message maps to
				// PARSE_SAVE_DATA_ERROR.
				errorCallback(SaveDataManager.VERIFY_ERROR_MESS.Equals(error) ? SaveDataManager.VERIFY_SAVE_DATA_ERROR : SaveDataManager.PARSE_SAVE_DATA_ERROR);
			}
		});
	}

	/// <summary>
	/// 現在のセーブデータをDBに書き込む.
	/// </summary>
	public static void Write(string serializeKey, string tableName = TABLE_NAME, string recordName = RECORD_NAME)
	{
		string data = SaveDataManager.GetInstance().GetDataString();
		// A failed write is only logged and recorded in DebugUtility.saveState; no caller hears of
		// it.
		bool isSuccess = InAppPurchasePlugin.UpdatePlayer(data, string.Empty);
		string time = DateTime.Now.ToString("HH:mm:ss");
		if (isSuccess)
		{
			DebugUtility.saveState = "[00FF00]Save OK " + time;
		}
		else
		{
			DebugUtility.saveState = "[FF0000]Save error " + time;
			Debug.LogErrorForSmartBeat("@@@ SAVE DATA WRITE ERROR: " + serializeKey + " " + tableName + "/" + recordName);
		}
	}

	/// <summary>
	/// DBのセーブデータを消す(メモリ上のデータはそのまま).
	/// </summary>
	public static void Delete(string recordName)
	{
		// Delete clears the stored record only; the data in memory is untouched.
		if (!InAppPurchasePlugin.UpdatePlayer(string.Empty, string.Empty))
		{
			Debug.LogError("@@@ SAVE DATA DELETE ERROR: " + recordName);
		}
	}
}
