using UnityEngine;
using System;

/// <summary>
/// ツイートボーナスプレゼントユーティリティ
/// </summary>
public class TweetBonusPresentUtility {
	/// <summary>
	/// Ts the tweet bonus present.
	/// </summary>
	/// <param name="category">ツイートカテゴリ.</param>
	/// <param name="startAction">ツイートボーナスプレゼント処理を開始したタイミングで 1 回実行するクロージャ</param>
	/// <param name="failedAction">何らかの理由でツイートボーナスプレゼント処理が失敗したときに実行するクロージャ</param>
	/// <param name="completeAction">ツイートボーナスプレゼント処理が完了したとき( web api 通信、 演出表示など)に実行するクロージャ</param>
	public static void TweetBonusPresent (TweetBonusPresentCategory category, System.Action startAction, System.Action failedAction, System.Action completeAction)
	{
		// Local check first, so nothing is shown when the reward is unavailable. It is checked
		// again after the server time update.
		if (!CanReciveTweerBonusPresent (category)) {
			return;
		}

		if (startAction != null) {
			startAction ();
		}

		// モーダル表示

		DialogControllerTop.GetInstance ().dialogUI.AddModal (false, false, false);
            

        // サーバーから現在時刻を取得してツイートボーナスプレゼントを受け取れるかチェック
		PlayerParamsManager.GetInstance ().UpdateUnixTime (delegate() {
			// Rechecks with refreshed server time. The failure paths remove the modal added
			// above.
			if (!CanReciveTweerBonusPresent(category)) {
                DialogControllerTop.GetInstance ().dialogUI.RemoveModal ();
				if (failedAction != null) {
					failedAction ();
				}
				return;
			}

			// ツイートプレゼントを取得
			StartTweetBonusPresent (category, failedAction, completeAction);
		});
	}

	/// <summary>
	/// An onigiri is flagged on the first receipt and whenever count + 1 is a multiple of the
	/// master value; with 5 that is counts 0, 4, 9, 14. Items are flagged when fewer than 10
	/// inventory slots are free.
	/// </summary>
	static void StartTweetBonusPresent (TweetBonusPresentCategory category, Action failedAction, Action completeAction)
	{
		// master
		DRMasterData master = DRMasterManager.GetInstance ().GetMasterData ();
		// userdata
		SaveData.PlayerParams PlayerParams = SaveDataManager.GetInstance ().PlayerParams;

		// おにぎり受け取りチェック
		// おにぎり受取り回数
		int tweetPresentReceiveCount = PlayerParams.tweetPresentReceiveCount;
		// マスターから「n 回ごとにプレゼント」の取得
		int tweetBonusPresentOnigiriCount = master.tweetBonusPresentOnigiriCount;
		// 「おにぎりの受取り回数」と「n 回ごとに」がフラグを作る
		// 初めてのおにぎりカウントが true になるように 0
		bool isOnigiriPresent = (tweetPresentReceiveCount == 0) || ((tweetPresentReceiveCount + 1) % tweetBonusPresentOnigiriCount) == 0;

		// アイテム受け取りチェック

		// 最大アイテム数
		int inventoryMax = master.inventryMax;
		// 現在のアイテム数
		int itemMax = PlayerParamsManager.GetInstance ().GetItemMax ();
		// 空き
		int itemFree = inventoryMax - itemMax;
		// 空きが 10 未満のとき isItemPresent は true
		bool isItemPresent = itemFree < 10;

		// ツイートボーナスプレゼント
		TweetBonusPresent tweetBonusPresent = TweetBonusPresentManager.GetInstance ().GetRandomTweetBonusPresent (isOnigiriPresent, isItemPresent);
		// With no present, nothing is shown or saved and the receive count stays unchanged.
		if (tweetBonusPresent == null) {
			Debug.LogError ("TweetBonusPresent is null");
			DialogControllerTop.GetInstance ().dialogUI.RemoveModal ();
			if (failedAction != null) {
				failedAction ();
			}

			return;
		}

		// 演出表示
		RoomViewController.GetInstance().AddTweetBonusPresentView(tweetBonusPresent, completeAction);

		// サーバーにプレゼントを受け取ったことを通知(添付させるため)
		TweetBonusPresentManager.GetInstance ().GrantTweetBonusPresent (tweetBonusPresent);

		// セーブ
		long gameServerTime = PlayerParamsManager.GetInstance().GetServerTime();

		// PRESENT_MENU uses its own field. Other categories are keyed by enum name in
		// lastTweetPresentUnixTimeInfo.
		if (category == TweetBonusPresentCategory.PRESENT_MENU) {
			// 通常メニュー
			PlayerParams.lastTweetPresentUnixTime = gameServerTime;
		} else {
			string categoryKey = category.ToString ();

			if (!PlayerParams.lastTweetPresentUnixTimeInfo.ContainsKey ( categoryKey)) {
				PlayerParams.lastTweetPresentUnixTimeInfo.Add ( categoryKey, gameServerTime);
			}
			PlayerParams.lastTweetPresentUnixTimeInfo [categoryKey] = gameServerTime;
		}
			
		// 受取り回数加算(おにぎり取得用)
		PlayerParams.tweetPresentReceiveCount += 1;

		// セーブ PlayerParamsManager.Save()
		PlayerParamsManager.GetInstance().Save();
	}

	/// <summary>
	/// Cans the recive tweer bonus present.
	/// </summary>
	/// <returns><c>true</c>, if recive tweer bonus present was caned, <c>false</c> otherwise.</returns>
	/// <param name="category">Category.</param>
	public static bool CanReciveTweerBonusPresent (TweetBonusPresentCategory category)
	{
		// Three gates in order: the master enable flag, room event 201 cleared, and enough elapsed
		// server time.
		DRMasterData master = DRMasterManager.GetInstance().GetMasterData();

		// マスタから有効かどうか
		bool isEnabled = master.isEnabledTweetBonusPresent;
		if (!isEnabled) {
			// 無効の時はおにぎり、アイテムをもらえない
			return false;
		}

        if (!EventSequenceFunctions.GetInstance().ExecuteCheckRoomEvent201Cleared())
        {
            return false;
        }


		// 前回との経過時間的に受け取れるかどうか
		SaveData.PlayerParams PlayerParams = SaveDataManager.GetInstance().PlayerParams;
		// A category never received counts from time 0, so the interval check passes.
		long lastTweetPresentUnixTime = 0;
		if (category == TweetBonusPresentCategory.PRESENT_MENU) {
			// 通常メニュー
			lastTweetPresentUnixTime = PlayerParams.lastTweetPresentUnixTime;
		} else {
            string categoryKey = category.ToString();
			if (PlayerParams.lastTweetPresentUnixTimeInfo.ContainsKey (categoryKey)) {
				lastTweetPresentUnixTime = PlayerParams.lastTweetPresentUnixTimeInfo [categoryKey];
			}

		}
		long interval = master.tweetBonusPresentInterval;			// 経過時間(Second)
		long gameServerTime = PlayerParamsManager.GetInstance().GetServerTime();
		// For example, with interval 86400 and last receipt 1000, the reward is available from
		// server time 87400.
		if ( (gameServerTime - lastTweetPresentUnixTime) < interval){
			// 経過時間が足りない
			return false;
		}
			
		return true;
	}
}
