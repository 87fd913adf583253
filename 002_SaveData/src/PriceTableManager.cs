/*
 * Keeps one shared list of price entries that are read from a zipped CSV table, and downloads the
 * zip only when it is needed. UpdateTable compares the table date in the master data with the date
 * stored in player params and also checks for the cached zip. If either check fails, it downloads
 * the zip, writes it to the caches folder and then calls LoadTable; otherwise it calls LoadTable
 * at once. LoadTable unpacks the zip, parses the CSV into the list, deletes the unpacked folder
 * and, on success, stores the master date so a later update can skip the download. Results and
 * failures reach the caller only through the two callbacks, which may run after the download and
 * unpacking finish.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class PriceTableManager
{
	// ---------------------------------------------------------------- 
	// static member p

	static private PriceTableManager	m_Instance = null;

	// ---------------------------------------------------------------- 
	// member methods
	private List<PriecTable>			m_PriceTableList = new List<PriecTable>();

	// ================================================================ 
	// ================================================================ 
	// ================================================================ 

	public PriceTableManager()
	{
	}

	/// <summary>
	/// Creates the shared instance on the first call. The constructor is public, so any other
	/// instance holds its own separate list.
	/// </summary>
	public static PriceTableManager GetInstance()
	{
		if (m_Instance == null)
		{
			m_Instance = new PriceTableManager();
		}
		
		return m_Instance;
	}

	// ---------------------------------------------------------------- 

	public List<PriecTable> priceTableList	{ get { return m_PriceTableList; } }

	// ================================================================ 
	// ================================================================ 
	// ================================================================ 

	// ---------------------------------------------------------------- 

	// テーブルを更新
	public void UpdateTable(Action completeCallback, Action<string> errorCallback)
	{
		// When master data is missing the date is null, which never equals a stored non-empty
		// date, so a download is chosen.
		DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
		string	sheetReleaseDate	= (masterData==null) ? null : masterData.priceTableUpdateDate;
		string	updatePriceTableDate = PlayerParamsManager.GetInstance().GetUpdatePriceTableDate();
		// LoadTable later passes only the bare name PriceTable.zip to the unpacker.
		string	cachedFilePath		= FileUtility.cachesFolder + "PriceTable.zip";

		// サーバ上のテーブル更新日付と、データの取得時に記録しておいた日付と一致しない場合、または zip ファイルが存在していない場合はダウンロード
		if (string.IsNullOrEmpty(updatePriceTableDate) || sheetReleaseDate!=updatePriceTableDate || !File.Exists(cachedFilePath))
		{
			string	escSheetReleaseDate	= UnityEngine.WWW.EscapeURL(sheetReleaseDate);
			// The release date is appended as the p query value, so each new table date gives a
			// different URL for the same file.
			string	fileURL	= ServerInfo.FileServerURL + "PriceTable.zip?p=" + escSheetReleaseDate;

			FileLoader.GetInstance().LoadFromURL (fileURL, (www) =>
			{
				try
				{
					// FileMode.Create replaces any earlier zip with the downloaded bytes.
					FileStream	fs = new FileStream(cachedFilePath, FileMode.Create);
					fs.Write(www.bytes, 0, www.bytes.Length);
					fs.Close();
				}
				catch (System.Exception e)
				{
					if (errorCallback != null)
					{
						errorCallback.Invoke(e.Message);
						return;
					}
				}

				// Parsing starts only after the write, so LoadTable reads the zip that was just
				// downloaded.
				LoadTable(completeCallback, errorCallback);

			}, errorCallback);
		}
		// ダウンロードを行わない場合はキャッシュからテーブルを読み込み
		else
		{
			LoadTable(completeCallback, errorCallback);
		}
	}

	void LoadTable(Action completeCallback, Action<string> errorCallback)
	{
		string	zipFilePath	= "PriceTable.zip";
		string	zipPass		= AppInfo.zipPass;
		string	dstPath		= "TableData/";

		// Everything in this callback runs after UnpackResources has extracted the zip under
		// TableData/.
		StreamAssetDownloader.GetInstance().UnpackResources (zipFilePath, dstPath, zipPass, true, () =>
		{
			string	csvData = null;
			// The CSV is read from the PriceTable folder under the contents folder, and that
			// folder is deleted again after parsing.
			string	csvFolder = FileUtility.contentsFolder + "TableData/PriceTable/";		// DLC パスを見るように

			try
			{
				StreamReader	sr = new StreamReader(csvFolder + "PriceTable.csv", Encoding.GetEncoding("utf-8"));
				
				csvData = sr.ReadToEnd();
				sr.Close();
			}
			catch (System.Exception e)
			{
				if (errorCallback != null)
				{
					errorCallback.Invoke(e.Message);
				}

				return;
			}
			

			char[]		lineDelimiters	= new char[]{'\r', '\n'};
			char[]		commaDelimneter	= new char[]{','};
			// Splitting on both CR and LF and removing empty entries handles CRLF, LF and blank
			// lines the same way, so index 0 is the first non-blank line.
			string[]	lineArray	= csvData.Split(lineDelimiters, System.StringSplitOptions.RemoveEmptyEntries);
			Dictionary<string, int>		columnIndexDictionary = new Dictionary<string, int>();

			if (lineArray != null && lineArray.Length > 0)
			{
				// The old list is cleared only when the file has at least one line; an empty file
				// leaves the previous entries, which then count as a successful load.
				m_PriceTableList.Clear();
				
				for (int i=0; i<lineArray.Length; ++i)
				{
					// Empty fields are removed by the split, and rows with fewer than two fields
					// are skipped.
					string[]	texts = lineArray[i].Split (commaDelimneter, System.StringSplitOptions.RemoveEmptyEntries);
					
					// 空行対策
					if (texts!=null && texts.Length > 1)
					{
						if (i == 0)
						{
							// 1行目：列ヘッダー情報
							for (int j=0; j<texts.Length; ++j)
							{
								if(!columnIndexDictionary.ContainsKey(texts[j]))
								{
									// The header maps each column name to its position, and the
									// first position wins if a name repeats. For the header
									// ProductID,Price,StartUnixTime,EndUnixTime the indices are 0,
									// 1, 2 and 3.
									columnIndexDictionary.Add(texts[j], j);
								}
							}
						}
						else
						{
							// データ行情報
							PriecTable	pt = new PriecTable();
							
							// Every data row needs these four columns. If the header lacks one,
							// the lookup throws KeyNotFoundException, and a non-numeric price or
							// time makes Parse throw.
							pt.productId = texts[columnIndexDictionary["ProductID"]];
							pt.price = int.Parse(texts[columnIndexDictionary["Price"]]);
							pt.startUnixTime = long.Parse(texts[columnIndexDictionary["StartUnixTime"]]);
							pt.endUnixTime = long.Parse(texts[columnIndexDictionary["EndUnixTime"]]);
							
							m_PriceTableList.Add (pt);
						}
					}
				}
			}

			// 解凍したディレクトリを削除
			if (Directory.Exists (csvFolder))
			{
				// The unpacked CSV folder is removed whether or not any rows were read.
				Directory.Delete (csvFolder, true);
			}

			// データが1個でもあれば有効なものと判断
			if (m_PriceTableList.Count > 0)
			{
				// The date is stored only after at least one row has loaded, so the date check in
				// UpdateTable does not treat a failed load as current.
				DRMasterData masterData = DRMasterManager.GetInstance().GetMasterData();
				string	sheetReleaseDate	= (masterData==null) ? "" : masterData.priceTableUpdateDate;

				if (!string.IsNullOrEmpty(sheetReleaseDate))
				{
					PlayerParamsManager.GetInstance().SetUpdatePriceTableDate(sheetReleaseDate);
				}

			}
			else
			{
				if (errorCallback != null)
				{
					// An empty result reports a localized data-error message and does not call
					// completeCallback.
					string	message = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_DataError_000");
					errorCallback.Invoke(message);
				}
				return;
			}

			// 通信処理完了
			if (completeCallback != null)
			{
				completeCallback.Invoke();
			}
		});
	}
}
