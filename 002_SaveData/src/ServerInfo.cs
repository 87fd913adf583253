/*
 * Builds every server address from one base read from an environment variable, or a built-in
 * default when it is unset or empty. Every property is recomputed on each read, so changing the
 * variable changes later results. The addresses are grouped as file server, API, account-moving
 * API and pages, web views, the spell link and the store review.
 */
using UnityEngine;
using System;

/// <summary>
/// サーバーの接続先. 全てのURLは1つのベースアドレス(環境変数 GAME_SERVER_URL)から作る.
/// </summary>
public static class ServerInfo
{
	private const string SERVER_URL_ENV = "GAME_SERVER_URL";
	private const string DEFAULT_SERVER_URL = "http://127.0.0.1:8080/";

	/// <summary>
	/// ベースアドレス(末尾は"/").
	/// </summary>
	private static string BaseURL
	{
		get
		{
			string url = Environment.GetEnvironmentVariable(SERVER_URL_ENV);
			if (string.IsNullOrEmpty(url))
			{
				url = DEFAULT_SERVER_URL;
			}
			// Adds a missing trailing slash so joins neither double nor drop it: "a/b" becomes
			// "a/b/", while "a/b/" stays as it is.
			return url.EndsWith("/") ? url : url + "/";
		}
	}

	// ファイルサーバ(zip、Lua、AssetBundle). 末尾は"/".
	public static string FileServerURL { get { return BaseURL + "files/"; } }
	/// <summary>
	/// Chained on FileServerURL, which ends with "/", so the archive sits directly under files/.
	/// </summary>
	public static string MasterZipURL { get { return FileServerURL + "Master.zip"; } }

	// API.
	public static string TimeServerURL { get { return BaseURL + "api/time"; } }
	public static string CcServerURL { get { return BaseURL + "api/country_code"; } }

	// 引き継ぎAPI(コードは"/"の後に付ける).
	public static string RegisterMovingURL { get { return BaseURL + "api/moving/register"; } }
	public static string LoadMovingDataURL { get { return BaseURL + "api/moving/data"; } }
	public static string LoadMovingStatusURL { get { return BaseURL + "api/moving/status"; } }
	public static string CompleteMovingURL { get { return BaseURL + "api/moving/complete"; } }
	public static string CancelMovingURL { get { return BaseURL + "api/moving/cancel"; } }

	// 引き継ぎのページ(サーバのテンプレートパスはCsServerURLの後に付ける).
	public static string CsServerURL { get { return BaseURL + "cs/"; } }
	/// <summary>
	/// These pages join onto CsServerURL, which already ends with "/".
	/// </summary>
	public static string MovingTopURL { get { return CsServerURL + "moving_top.html"; } }
	public static string MovingInURL { get { return CsServerURL + "moving_in.html"; } }
	public static string MovingErrorURL { get { return CsServerURL + "moving_error.html"; } }
	public static string MovingAlreadyDoneURL { get { return CsServerURL + "moving_already_done.html"; } }
	public static string MovingExplainForIOSURL { get { return CsServerURL + "moving_explain_ios.html"; } }

	// WebView.
	public static string WebViewAgreementURL { get { return BaseURL + "web/agreement.html"; } }
	public static string WebViewAnnouncementURL { get { return BaseURL + "web/announcement.html"; } }
	public static string WebViewShopLegalURL { get { return BaseURL + "web/shop_legal.html"; } }
	public static string CustomerSupportURL { get { return BaseURL + "web/support.html"; } }

	// 呪文のシェア用リンク.
	public static string SpellURL { get { return BaseURL + "spell"; } }

	// ストアのレビューページ.
	private static string StoreReviewURL { get { return BaseURL + "store/review"; } }

	public static void OpenStoreReview()
	{
		// Opens the address with the platform's default URL handler.
		Application.OpenURL(StoreReviewURL);
	}
}
