/*
 * The root title-screen state and a static access point to it. On enter it registers itself as the
 * instance and checks for an asset bundle re-download. It then loads the required script files,
 * retrying on failure, builds the room once, and enters either region selection or master loading.
 * It holds flags and timers that its child states read and write, such as a pending button request
 * and the delay before the next-button reacts. OnCompleteTitleFade hands control over to
 * RoomState.
 */
using UnityEngine;

/// <summary>
/// タイトル.
/// </summary>
// App
// └ TitleState
// 　├ TitleSelectRegionState (初回の地域登録)
// 　└ TitleLoadMasterState
public class TitleState : StateMachine
{
	/// <summary>
	/// Set on enter and cleared only by the same instance in OnDestroy. An old title destroyed
	/// after a new one has entered therefore does not erase the new one.
	/// </summary>
	private static TitleState instance = null;

	// 国番号がわからない (CountryCodeInfo が保存する値)
	private const string UNKNOWN_COUNTRY_CODE = "XX";

	private string _playableEventName = null;

	// 地域が未登録で、初回の地域登録を行っているかどうか
	private bool _isCheckRegion = false;

	// ボタン表示要求を受け取ったかどうか
	private bool _isButtonRequested = false;

	// TitleDelayNetxState で遷移するステート名と待ち時間
	private string _delayChangeStateName = null;
	private float _delayChangeStateTime = 0f;

	// ウィンドウを閉じた直後に次へ進むボタンを受け付けない時間
	private float _delayActiveNextButtonTime = 0f;
	private float _currentDelayActiveNextButtonTime = 0f;

	public string playableEventName
	{
		get { return _playableEventName; }
		set { _playableEventName = value; }
	}

	public bool isCheckRegion
	{
		get { return _isCheckRegion; }
	}

	public bool isButtonRequested
	{
		get { return _isButtonRequested; }
		set { _isButtonRequested = value; }
	}

	public string delayChangeStateName
	{
		get { return _delayChangeStateName; }
		set { _delayChangeStateName = value; }
	}

	public float delayChangeStateTime
	{
		get { return _delayChangeStateTime; }
		set { _delayChangeStateTime = value; }
	}

	public float delayActiveNextButtonTime
	{
		get { return _delayActiveNextButtonTime; }
		set { _delayActiveNextButtonTime = value; }
	}

	public float currentDelayActiveNextButtonTime
	{
		get { return _currentDelayActiveNextButtonTime; }
		set { _currentDelayActiveNextButtonTime = value; }
	}

	/// <summary>
	/// TitleState が無い時は null.
	/// </summary>
	public static TitleState GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// StateMachineの状態が変化したときのイベントメソッド
	/// 状態クラスがインスタンス化された後で呼ばれる
	/// </summary>
	protected override void EvStateEnter()
	{
		instance = this;
		// Reset on every entry, so a button request left from an earlier visit to the title is not
		// carried over.
		_isButtonRequested = false;

		// 2本指タッチでのアセットバンドル再ダウンロード要求を先に確認する (Luaコードの読み込み元が変わるため)
		App.GetInstance().ReDownloadAssetBundleRequest(() => {
			LoadNecessaryLuaFileRequest();
		});
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// 起動に必要なLuaファイルを読み込む. アセットバンドルからの読み込みに失敗した場合は
	/// アセットバンドルを使わずに読み込み直す.
	/// </summary>
	private void LoadNecessaryLuaFileRequest()
	{
		App.GetInstance().LoadNecessaryLuaFileRequest(() => {
			InitRoom();
		}, () => {
			Debug.LogWarning("TitleState LoadNecessaryLuaFileRequest error, retry without asset bundle.");
			// The retry calls this same method again, so repeated failures keep retrying with no
			// count or limit.
			LoadNecessaryLuaFileRequest();
		});
	}

	/// <summary>
	/// 村の画面を作る. タイトルに戻ってきた場合は作成済み (tapCursor がある) なので作り直さない.
	/// </summary>
	private void InitRoom()
	{
		RoomViewController roomViewController = RoomViewController.GetInstance();
		if (roomViewController.tapCursor == null)
		{
			roomViewController.InitRoom();
		}

		// 地域が未登録で、国番号からも地域がわからない (国番号 "XX") 場合は、マスター読み込みの前に地域を選んでもらう
		_isCheckRegion = string.IsNullOrEmpty(SaveDataManager.GetInstance().REGION) && SaveDataManager.GetInstance().COUNTRY_CODE == UNKNOWN_COUNTRY_CODE;
		if (_isCheckRegion)
		{
			ChangeSubState("TitleSelectRegionState");
		}
		else
		{
			ChangeSubState("TitleLoadMasterState");
		}
	}

	/// <summary>
	/// タイトルのフェードが終わった (Lua TitleGameStart から呼ばれる). 村へ移動する.
	/// </summary>
	public void OnCompleteTitleFade()
	{
		RoomViewController.GetInstance().OnCompleteTitleFade();
		// Replaces this title state under its parent with RoomState. This exits and deactivates
		// the title state together with its sub-states.
		ChangeState("RoomState");
	}

	/// <summary>
	/// 子ステートで処理されなかったボタン表示要求. TitleIdleState に入った時にボタンを表示する.
	/// </summary>
	public void EvShowShopAndNewsButtonRequest()
	{
		// Reached by name through CallEvent when a child lets the event pass up. It only records
		// the request, which TitleIdleState acts on later.
		_isButtonRequested = true;
	}
}
