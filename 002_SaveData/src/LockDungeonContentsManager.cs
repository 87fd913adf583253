//------------------------------------------------------------------------------
// 施錠ダンジョングレードマネージャー
//------------------------------------------------------------------------------


using System;
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Builds two tables from a zip fetched from the file server: level ranges mapped to a contents
/// group id, and for each group a weighted list of dungeon ids. Until UpdateTable has finished
/// successfully, CalculateLockDungeonID returns -1.
/// </summary>
public class LockDungeonContentsManager {
	/// <summary>
	/// 施錠ダンジョン開発レベル補正値
	/// </summary>
	public const float DEVELOPMENT_LEVEL_COEFFICIENT = 0.5f;
	
	/// <summary>
	/// インスタンス
	/// </summary>
	static private LockDungeonContentsManager instance = null;
	
	/// <summary>
	/// 施錠ダンジョンIDテーブルの辞書
	/// </summary>
	private Dictionary<string , LockDungeonContentsIDData > lockDungeonContentsIDDictionary = new Dictionary<string , LockDungeonContentsIDData>();
	
	/// <summary>
	/// 施錠ダンジョンコンテンツテーブルの辞書
	/// </summary>
	private Dictionary<string , List<LockDungeonContentsData>> lockDungeonContentsDictionary = new Dictionary<string, List<LockDungeonContentsData>>();
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public LockDungeonContentsManager()
	{
	}
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	static public LockDungeonContentsManager GetInstance( ) {
		if( instance == null ) {
			instance = new LockDungeonContentsManager( );
		}	
		return instance;
	}
	
	/// <summary>
	/// 施錠ダンジョンコンテンツテーブルを更新する
	/// </summary>
	/// <param name="completeCallback">成功時に呼び出すコールバック関数</param>
	/// <param name="errorCallback">失敗時に呼び出すコールバック関数. エラーメッセージを受け取る</param>
	public void UpdateTable( Action completeCallback , Action<string> errorCallback ) {
        DRMasterData drMasterData = DRMasterManager.GetInstance().GetMasterData();
        string updateLockDungeonInfoDate = (drMasterData != null) ? drMasterData.updateLockDungeonInfoDate : null;
		string cachedDate = PlayerParamsManager.GetInstance().GetUpdateLockDungeonInfoDate();
		
		string cachedFilePath = FileUtility.cachesFolder + "LockDungeonContents.zip";
		// A download happens when no date is cached, the master date differs from the cached one,
		// or the cached zip is missing; otherwise the cached zip is parsed again.
		if( string.IsNullOrEmpty( cachedDate ) || updateLockDungeonInfoDate != cachedDate || ! File.Exists(cachedFilePath) ) {
			// The master date is escaped and appended as a query value, so each table date gets
			// its own address.
			string date = WWW.EscapeURL( updateLockDungeonInfoDate );
			string path = ServerInfo.FileServerURL + "LockDungeonContents.zip?p=" + date;
			
			// On success the bytes replace the cached zip before parsing; download errors go
			// straight to errorCallback.
			FileLoader.GetInstance().LoadFromURL( path , (www) => {
				try {
					FileStream fs = new FileStream(cachedFilePath, FileMode.Create );
					fs.Write(www.bytes, 0, www.bytes.Length);
					fs.Close();
				} catch( Exception e ) {
					if( errorCallback != null ) {
						errorCallback( e.Message );
						return;
					}
				}
				
				// The cached date is not updated here; LoadTable saves it only after both tables
				// fill, so a failed parse leads to a new download on the next call.
				this.LoadTable( completeCallback , errorCallback );
			} , errorCallback );
		} else {
			this.LoadTable( completeCallback , errorCallback );
		}
		
	}
	
	/// <summary>
	/// テーブルの読み込みを行う
	/// </summary>
	/// <param name="completeCallback">成功時に呼び出すコールバック関数</param>
	/// <param name="errorCallback">失敗時に呼び出すコールバック関数. エラーメッセージを受け取る</param>
	private void LoadTable( Action completeCallback , Action<string> errorCallback ) {
		string zipFileName = "LockDungeonContents.zip";
		string zipPass = AppInfo.zipPass;
		string outFolderName = "TableData/";
		
		// Unpacking with AppInfo.zipPass is asynchronous; all parsing and both callbacks run
		// inside this completion callback.
		StreamAssetDownloader.GetInstance().UnpackResources(zipFileName, outFolderName, zipPass, true, ()=>{
			string fileContents = null;
			string contentsFolder = FileUtility.contentsFolder + "TableData/LockDungeonContents/";
			
			// 施錠ダンジョンIDテーブルの取得
			try {
				StreamReader reader = new StreamReader(contentsFolder + "LockDungeonContentsIDTable.csv", Encoding.GetEncoding ("utf-8"));
				fileContents = reader.ReadToEnd ();
				reader.Close ();
			} catch (Exception e) {
				if( errorCallback != null ) {
					errorCallback( e.Message );
				}
				return;
			}
			
			// Splitting on "\r" and "\n" separately with RemoveEmptyEntries handles CRLF endings
			// and drops blank lines.
			string [] newLines = {"\r" , "\n"};
			string [] kv = { "," };
			string [] strValues = { "|" };
			string [] lines = fileContents.Split( newLines, StringSplitOptions.RemoveEmptyEntries );
			
			// CSVファイルの項目名を名前、番号の形で辞書に設定
			var headerMap = new Dictionary<string, int> ();
			
			if (lines != null && lines.Length > 0) {
				lockDungeonContentsIDDictionary.Clear();
				headerMap.Clear ();
				
				LockDungeonContentsIDData lastAreaData = null;
				for (int i = 0; i < lines.Length; i++) {
					// Lines with fewer than two non-empty cells are skipped; the first line maps
					// header names to column positions, and a repeated header name throws in Add.
					string [] line = lines [i].Split (kv , StringSplitOptions.RemoveEmptyEntries);
					if( line != null && line.Length > 1 ) {
						if( i == 0 ) {
							for (int j = 0; j < line.Length; j++) {
								headerMap.Add (line [j], j);
							}
						} else {
							//ID
							string lockDungeonContentsID = line [headerMap ["LockDungeonContentsID"]];
							
							LockDungeonContentsIDData data = new LockDungeonContentsIDData();
							//Lv開始
							data.from = int.Parse( line [headerMap ["Level"]] );
							lockDungeonContentsIDDictionary.Add(lockDungeonContentsID , data);
							
							// 1つ前のテーブルの開始値と自分の開始値を使って終了値を決める
							if( lastAreaData != null ) {
								// Each row ends one level below the next row's start and the last
								// line ends at 999: rows starting at 1, 10 and 30 give 1-9, 10-29
								// and 30-999, so rows must be in ascending level order.
								lastAreaData.to = data.from-1;
							}
							lastAreaData = data;
							
							if( i == lines.Length-1 ) data.to = 999;
						}
					}
				}
			}
			
			
			// 施錠ダンジョンテーブルの取得
			try {
				StreamReader reader2 = new StreamReader(contentsFolder + "LockDungeonContentsTable.csv", Encoding.GetEncoding ("utf-8"));
				fileContents = reader2.ReadToEnd ();
				reader2.Close ();
			} catch (Exception e) {
				if( errorCallback != null ) {
					errorCallback( e.Message );
				}
				return;
			}
			
			lines = fileContents.Split( newLines, StringSplitOptions.RemoveEmptyEntries );
			
			if (lines != null && lines.Length > 0) {
				// The region is lowercased here and in each PrivateRegion cell, so the match
				// ignores case.
				string currentRegion = RegionInfo.Region.ToLower();
				
				lockDungeonContentsDictionary.Clear();
				headerMap.Clear ();
				
				string lockDungeonContentsID = null;
				List<LockDungeonContentsData> contentsDataList = null;
				
				for (int i = 0; i < lines.Length; i++) {
					// cells, without empty entries, decides the line kind (one cell starts a
					// group, more is a data row) and builds the header, while line keeps empty
					// columns so header positions match column indexes.
					string [] cells = lines [i].Split (kv , StringSplitOptions.RemoveEmptyEntries);
					string [] line = lines [i].Split (kv , StringSplitOptions.None);
					if( line != null ) {
						if( i == 0 ) {
							for (int j = 0; j < cells.Length; j++) {
								headerMap.Add (cells [j], j);
							}
						} else {
							if( ! string.IsNullOrEmpty( lockDungeonContentsID ) && contentsDataList != null && contentsDataList.Count > 0 ) {
								// A single-cell line starts a new group, and the group collected
								// so far is stored when the next group header is reached; the
								// final group is stored after the last line.
								if( cells.Length == 1 ) {
									lockDungeonContentsDictionary.Add( lockDungeonContentsID , contentsDataList );
								}
							}
							
							if( cells.Length == 1 ) {
								lockDungeonContentsID = cells [0];
								contentsDataList = new List<LockDungeonContentsData>();
								
							} else if( cells.Length > 1 ) {
								bool isValid = true;
								// A row whose PrivateRegion cell lists the current region is left
								// out: "jp|us" hides the row in JP and US but keeps it elsewhere.
								if( headerMap.ContainsKey("PrivateRegion") && headerMap ["PrivateRegion"] < line.Length ) {
									string regions = line [headerMap ["PrivateRegion"]].ToLower();
									string [] regionArray = regions.Split(new char[] { '|' });
									if( regionArray != null && regionArray.Length > 0 ) {
										if( Array.IndexOf(regionArray , currentRegion) >= 0 ) {
											isValid = false;
										}
									}
								}
								
								if( isValid ) {
									LockDungeonContentsData data = new LockDungeonContentsData();
									//施錠DungeonID
									data.lockDungeonID = int.Parse( line [headerMap ["LockDungeonID"]] );
									//出現率
									data.rate = int.Parse( line [headerMap ["Rate"]] );
									//出現率アップクエストUniqueIDリスト
									if( headerMap.ContainsKey("BonusMatchIDs") && headerMap ["BonusMatchIDs"] < line.Length ) {
										// BonusMatchIDs is split on '|'; an empty cell leaves
										// bonusMatchIDs null, so CalculateRateBonus gives 0 for
										// that row.
										string [] matchIDArray = line [headerMap ["BonusMatchIDs"]].Split (strValues , StringSplitOptions.RemoveEmptyEntries);
										if( matchIDArray != null && matchIDArray.Length > 0 ) {
											data.bonusMatchIDs = matchIDArray;
										}
									}
									
									contentsDataList.Add(data);
								}
							}
						}
					}
				}
				if( ! string.IsNullOrEmpty( lockDungeonContentsID ) && contentsDataList != null && contentsDataList.Count > 0 ) {
					lockDungeonContentsDictionary.Add( lockDungeonContentsID , contentsDataList );
				}
			}
			
			
			
			// The unpacked CSVs are deleted after reading; only the zip stays in the caches
			// folder.
			if( System.IO.Directory.Exists( contentsFolder ) ) {
				System.IO.Directory.Delete( contentsFolder , true );
			}
			
			// Both tables must be non-empty; otherwise the localized data error text goes to
			// errorCallback and completeCallback is not called.
			if( lockDungeonContentsIDDictionary != null && lockDungeonContentsIDDictionary.Count > 0 && lockDungeonContentsDictionary != null && lockDungeonContentsDictionary.Count > 0 ) {
				DRMasterData drMasterData = DRMasterManager.GetInstance().GetMasterData();
				string date = ( drMasterData != null )? drMasterData.updateLockDungeonInfoDate : null;
				if( ! string.IsNullOrEmpty(date) ) {
					PlayerParamsManager.GetInstance().SetUpdateLockDungeonInfoDate( date );
				}
			} else {
				if( errorCallback != null ) {
					string valueStr = LocalizedStringManager.GetInstance().getLocalizedString("WarningWindow_DataError_000");
					errorCallback( valueStr );
				}
				return;
			}
			
		
			if( completeCallback != null ) {
				completeCallback( );
			}
			
		});
	}
	
	/// <summary>
	/// 施錠ダンジョンIDを計算し返す
	/// </summary>
	/// <returns>施錠ダンジョンID</returns>
	/// <param name="level">クエストの所有者のレベル</param>
	/// <param name="matchID">完了クエストのマッチID</param>
	/// <param name="rare">弱点モンスターのレア度</param>
	public int CalculateLockDungeonID( int level , string matchID , int rare ) {
		// -1 means no table is loaded or no dungeon was drawn.
		if( lockDungeonContentsIDDictionary == null || lockDungeonContentsDictionary == null || lockDungeonContentsIDDictionary.Count == 0 || lockDungeonContentsDictionary.Count == 0 ) {
			return -1;
		}
		
		int result = -1;
		
		string lockDungeonContentsID = null;
		
		// 施錠ダンジョンIDの取得
		foreach( string key in lockDungeonContentsIDDictionary.Keys ) {
			LockDungeonContentsIDData data = lockDungeonContentsIDDictionary[key];
			if( level >= data.from && level <= data.to ) {
				lockDungeonContentsID = key;
				break;
			}
		}
		
		// 施錠ダンジョンの抽選
		if( !string.IsNullOrEmpty(lockDungeonContentsID) ) {
			if( lockDungeonContentsDictionary.ContainsKey( lockDungeonContentsID ) ) {
				List<LockDungeonContentsData> lockDungeonContentsList = lockDungeonContentsDictionary[lockDungeonContentsID];
				// 出現率を取得
				float rateAmount = 0;
				foreach( LockDungeonContentsData data in lockDungeonContentsList ) {
					// Each weight is rate plus bonus, and the bonus is rate + rare * 5 when
					// matchID is listed: rate 10, rare 3 and a match give 10 + 25 = 35.
					rateAmount += data.rate + data.CalculateRateBonus(matchID , rare);
				}
				// 出現率調整
				float rateCorrection = 100f / rateAmount;
				float randomValue = UnityEngine.Random.Range(0f,100f);
				
				// 抽選
				float totalRateValue = 0;
				foreach( LockDungeonContentsData data in lockDungeonContentsList ) {
					float lockDungeonCountRate = (data.rate + data.CalculateRateBonus(matchID , rare))*rateCorrection;
					// Both bounds are inclusive, so a draw exactly on a boundary goes to the
					// earlier entry.
					if( randomValue >= totalRateValue && randomValue <= lockDungeonCountRate + totalRateValue ) {
						result = data.lockDungeonID;
						break;
					}
					totalRateValue += lockDungeonCountRate;
				}
			}
		}
		
		return result;
	}
}
