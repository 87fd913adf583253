using UnityEngine;
using System;
using System.IO;

/*
* @brief: pngを読み込んでテクスチャ生成
*/


public class PostTwitterView : MonoBehaviour
{	
	private const int MAX_TWEET_COUNT = 140;


	[SerializeField]
	private UIButton postButton;

	[SerializeField]
	private UIButton cancelButton;

	[SerializeField]
	private UITexture postingPicTexture;

	[SerializeField]
	private UILabel postingTextLabel;

	[SerializeField]
	private UILabel errorLabel;

	[SerializeField]
	private GameObject errorDialog;

	[SerializeField]
	private UILabel remainingCharaNoLabel;

	private bool isLoading = false;

	private bool isPosted = false;

	public Action<bool> OnCloseAction;

	private MSPTwitter twitter;

	private string postingText;

	private string postingUrl;

	private TouchScreenKeyboard keyboard;
	private bool isShowKeyboard = false;

		private int twitterURLLength = 23;
		private int twitterImageLength = 24;
		/// <summary>
		/// 開始処理.
		/// </summary>
		void Start () {

				twitterURLLength = DRMasterManager.GetInstance().GetMasterData().twitterUrlLength;
				twitterImageLength = DRMasterManager.GetInstance().GetMasterData().twitterImageLength;

				errorDialog.SetActive(false);
		}

		/// <summary>
		/// 更新処理.
		/// </summary>
		void Update () {
			if(keyboard != null && isShowKeyboard && keyboard.done) {
	      if(!keyboard.wasCanceled) {
	        string text = keyboard.text as string;
	        int remaining = MAX_TWEET_COUNT - getTweetLength(text);
	        postingText = text;
	        updatePostingTextLabel(postingText);
	        updateCountTextLabel(postingText);
	        if(remaining < 0) {
	          string msg = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("TWITTER_ERROR_MSG_01"), -remaining);
	          ShowErrorDialog(msg);
	        }
	      }
	      isShowKeyboard = false;
	    }
            // Escキーで終了
			      if(Input.GetKeyDown(KeyCode.Escape))
			      {
			                    OnCancelButtonClicked();
			      }
		}

    void OnDestroy() {
        disposeTwitter();

        // キーボードもdestory
        if(keyboard != null){
          keyboard.active = false;
          keyboard = null;
          isShowKeyboard = false;
        }
    }


		/// <summary>
		/// 「投稿」ボタンを押したとき
		/// </summary>
		public void OnPostButtonClicked() {
				if (isLoading && twitter != null && twitter.IsAuthenticateUser)
						return;

				DRAudioManager.GetInstance ().PlaySE ("system_button_possitive");

				post ();
		}

		/// <summary>
		/// 「キャンセル」ボタンを押したとき
		/// </summary>
		public void OnCancelButtonClicked() {
				if (this.OnCloseWithAlert (null)) {
						DRAudioManager.GetInstance().PlaySE("system_button_negative");
				}
		}

		/// <summary>
		/// 画面を閉じる
		/// </summary>
		public bool OnCloseWithAlert(string message) {
				if (isLoading && twitter != null && twitter.IsAuthenticateUser)
						return false;

				bool isPosted = this.isPosted;
				if (string.IsNullOrEmpty (message)) {
						this.OnCloseAction (isPosted);
				} else {
						DialogControllerTop.GetInstance().ShowMessage (message, delegate () {
								this.OnCloseAction (isPosted);
						});
				}

				this.disposeTwitter ();
				RoomViewController.GetInstance().DestroyPostToTwitterView();

				return true;
		}

		/// <summary>
		/// エラーダイアログをタップしたとき
		/// </summary>
		public void OnErrorDialogClicked() {
				this.errorDialog.SetActive (false);
		}

		/// <summary>
		/// postingTextLabel　タッチ時の処理.
		/// </summary>
		public void OnPostingTextLabelClicked() {
			DRAudioManager.GetInstance().PlaySE("system_button_possitive");
			callKeyboard();
		}

		public void callKeyboard()
		{
			isShowKeyboard = true;
			keyboard = TouchScreenKeyboard.Open(postingText, TouchScreenKeyboardType.Default, true, true, false, false , LocalizedStringManager.GetInstance().getLocalizedString("UI_TouchScreenKeyboard_Placeholder_002"));
		}

		/// <summary>
		/// ポスティングラベルを更新する
		/// </summary>
		private void updatePostingTextLabel(string text) {
				this.postingTextLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
				this.postingTextLabel.text = text;

				var widget = this.postingTextLabel.gameObject.GetComponent<UIWidget>();
				if (widget.height <= 120) {
						this.postingTextLabel.overflowMethod = UILabel.Overflow.ClampContent;
						widget.height = 120;
				}
		}



		/// <summary>
		/// カウントテキストラベル更新
		/// </summary>
		private void updateCountTextLabel(string text) {
				int count = getTweetLength(text);
				int remaining = MAX_TWEET_COUNT - count;
				string text2 = remaining.ToString();

				bool isEnabled = (remaining >= 0);
				this.postButton.isEnabled = isEnabled;
				remainingCharaNoLabel.text = text2;
		}

		/// <summary>
		/// ツイッターに投稿するテキストの文字数を取得する。
		/// </summary>
		private int getTweetLength(string text) {
				int length = text.Length;

				bool isAllocated = false;
				if (!string.IsNullOrEmpty (this.postingUrl)) {
						length += twitterURLLength;
						if (isAllocated) length += 1;
						isAllocated = true;
				}

				if (null != this.postingPicTexture && null != this.postingPicTexture.mainTexture) {
						length += twitterImageLength;
						if (isAllocated) length += 1;
						isAllocated = true;
				}

				return length;
		}

		/// <summary>
		/// 必要に応じてポストしたいテキストにURLを付加する
		/// </summary>
		private string addPostingURLIfNeeded(string text) {
				if (this.postingUrl != null)
						text += " " + this.postingUrl;
				return text;
		}
		

		/// <summary>
		/// 設定
		/// </summary>
		public void Setup(string text, string url = null, string thumbPath = null, bool isAutoKeyboard = false) {
				this.postingText = text;
				this.postingUrl = url;

				this.updatePostingTextLabel(this.postingText);
				this.updateCountTextLabel(this.postingText);
				if (null != this.postingPicTexture && thumbPath != null) {
						this.postingPicTexture.mainTexture = this.readPng(thumbPath);
						int width = this.postingPicTexture.mainTexture.width;
						int height = this.postingPicTexture.mainTexture.height;

						// 横長なら高さを調整
						// 縦長なら横幅を調整
						if (width < height) {
								this.postingPicTexture.width = this.postingPicTexture.width * width / height;
						} else {
								this.postingPicTexture.height = this.postingPicTexture.height * height / width;
						}
				}

				if(isAutoKeyboard) {
					this.callKeyboard();
				}
		}

		/// <summary>
		/// ポスト
		/// </summary>
		private void post() {
				this.isLoading = true;

				string text = this.addPostingURLIfNeeded(this.postingText);
				this.disposeTwitter();
				twitter = new MSPTwitter();
				twitter.OnErrorAction += this.OnTwitterError;
				twitter.WillPostAction += this.WillTwitterPost;
				twitter.OnPostAction += this.OnTwitterPost;
				twitter.WillAuthenticateUserAction += this.WillAuthenticateUser;
				twitter.OnAuthenticateUserAction += this.OnAuthenticateUser;

				Texture2D tex = null;
				if(this.postingPicTexture != null){
					tex = (Texture2D)this.postingPicTexture.mainTexture;
				}

				// postingTextとpostingPicTexture を投稿する
				if (null == tex) {
						twitter.Post(text, null);
				} else {
						twitter.Post(text, tex);
				}
		}

		/// <summary>
		/// エラーダイアログを表示する。
		/// </summary>
		private void ShowErrorDialog(string text) {
				this.errorDialog.SetActive(true);
				this.errorLabel.text = text;
		}


		/// <summary>
		/// ツイッター認証ユーザを行う前に呼ばれる
		/// </summary>
		private void WillAuthenticateUser(MSPTwitter twitter) {
		}

		/// <summary>
		/// ツイッター認証ユーザを行った後に呼ばれる
		/// </summary>
		private void OnAuthenticateUser(MSPTwitter twitter) {
		}

		/// <summary>
		/// ツイッター投稿を行う前に呼ばれる
		/// </summary>
		private void WillTwitterPost(MSPTwitter twitter) {
		}

		/// <summary>
		/// ツイッターポスト成功時に呼ばれる
		/// </summary>
		private void OnTwitterPost(MSPTwitter twitter, string message) {
			string tags = PlayerParamsManager.GetInstance().GetSnsShareTagForMetaps();
            if (!String.IsNullOrEmpty(tags))
            {
                Debug.Log("@@@ [METAPS]: TrackEvent( sns_share, " + tags + " )(Android)");
                MetapsAnalyticsScript.TrackEvent("sns_share", tags);
                string magicMemoTag = "呪文"; // magicとmemoとmagic_copyとmemo_copy
                if(tags.StartsWith(magicMemoTag))
                {
                    Debug.Log("@@@ [METAPS]: TrackEvent( sns_share, " + magicMemoTag + " )(Android)");
                    MetapsAnalyticsScript.TrackEvent("sns_share", magicMemoTag);
                }
                PlayerParamsManager.GetInstance().ResetSnsShareTagForMetaps();
            }

			this.isLoading = false;
			message = LocalizedStringManager.GetInstance().getLocalizedString("UI_LockDungeon_012");
			this.isPosted = true;
			this.OnCloseWithAlert(message);
		}

		/// <summary>
		/// ツイッター失敗時に呼ばれる
		/// </summary>
		private void OnTwitterError(MSPTwitter twitter, MSPTwitter.Error error, string message) {
				this.isLoading = false;

				bool forceToLogout = false;
				string msg = string.Empty;
				switch (error) {
				case MSPTwitter.Error.Init:
						msg = string.Format (LocalizedStringManager.GetInstance ().getLocalizedString ("TWITTER_ERROR_MSG_02"), 100);
						break;
				case MSPTwitter.Error.AuthenticateUser:
						msg = string.Format (LocalizedStringManager.GetInstance ().getLocalizedString ("TWITTER_ERROR_MSG_02"), 101);
						break;
				case MSPTwitter.Error.Post:
						msg = string.Format (LocalizedStringManager.GetInstance ().getLocalizedString ("TWITTER_ERROR_MSG_03"), 103);
						forceToLogout = true;
						break;
				}

				if (forceToLogout) {
						this.logoutForAndroid ();
				}

				this.isPosted = false;
				this.OnCloseWithAlert (msg);
		}


		/// <summary>
		/// pngファイルからテクスチャを生成する
		/// </summary>
		private Texture2D readPng(string path) {
				FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
				BinaryReader binary = new BinaryReader(stream);
				byte[] binary_data = binary.ReadBytes((int)binary.BaseStream.Length);
				binary.Close();
				int num = 16;
				int w = 0;
				for (int i = 0; i < 4; i++) {
						w = 0x100 * w + binary_data[num++];
				}
				int h = 0;
				for (int i = 0; i < 4; i++) {
						h = 0x100 * h + binary_data[num++];
				}
				var texture = new Texture2D(w, h);
				texture.LoadImage(binary_data);
				return texture;
		}


		/// <summary>
		/// twitterを破棄する
		/// </summary>
		private void disposeTwitter() {
				if (null != twitter) {
						this.twitter.WillPostAction -= this.WillTwitterPost;
						this.twitter.OnPostAction -= this.OnTwitterPost;
						this.twitter.OnErrorAction -= this.OnTwitterError;
						this.twitter.WillAuthenticateUserAction -= this.WillAuthenticateUser;
						this.twitter.OnAuthenticateUserAction -= this.OnAuthenticateUser;
						this.twitter.Dispose();
						this.twitter = null;
				}
		}

		/// <summary>
		/// Androidの場合ログアウト処理
		/// </summary>
		private void logoutForAndroid () {
			#if UNITY_ANDROID && !UNITY_EDITOR
				// #639 ポスト失敗時にAndroidだとログアウト処理してた
				if (null != twitter) {
						this.twitter.WillPostAction -= this.WillTwitterPost;
						this.twitter.OnPostAction -= this.OnTwitterPost;
						this.twitter.OnErrorAction -= this.OnTwitterError;
						this.twitter.WillAuthenticateUserAction -= this.WillAuthenticateUser;
						this.twitter.OnAuthenticateUserAction -= this.OnAuthenticateUser;
						this.twitter.LogOut();
						this.twitter.Dispose();
						this.twitter = null;
				}
			#endif
		}

}
