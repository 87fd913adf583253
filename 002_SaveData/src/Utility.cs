/*
 * Static helpers shared across the game: device checks, layout spacing, and text clean-up and
 * validation for CSV data and spell codes. It also holds a CSV line splitter, compressed Base64
 * string encoding, an MD5 hex digest and date-to-Unix-time conversion. The only shared state is a
 * cached Android API level.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using LitJson;

public class Utility{
    /// <summary>
    /// iPhoneかどうか
    /// </summary>
    /// <returns></returns>
    public static bool isIPhone()
    {
        return false;
    }

    /// <summary>
    /// iPadかどうか
    /// </summary>
    /// <returns></returns>
    public static bool isIPad()
    {
        return SystemInfo.deviceModel.Contains("iPad");
    }

	/// <summary>
	/// ローエンドモデルかどうか.
	/// </summary>
	/// <returns></returns>
	public static bool IsLowSpecDevice()
	{
		// A device counts as low spec when its Android API level is below 19. The level is fetched
		// once and cached in apiLevel, and fetched again on a later call only if the cached value
		// is still 0 or less.
		bool bResult = true;

		if (apiLevel <= 0) {
			apiLevel = AndroidPackageInfo.GetAPILevelForAndroid ();
		}

		if (apiLevel >= 19) {
			bResult = false;
		}

		return bResult;
	}

    private static int apiLevel = -1;

    /// <summary>
    /// スクロール用の追加スペース計算
    /// </summary>
    /// <returns></returns>
    public static float GetScrollAditionalY() {
        // Rounds (height - 500) / 2 - 200 up to the next multiple of 50, with 150 as the minimum.
        // A value already on a multiple still moves up one step, and 500 or more is returned
        // unchanged. Example: height 1334 gives 217 and so 250; height 1136 gives 118 and so 150.
        float result = (Screen.height - 500f) / 2f - 200f;

        if (result < 150) {
            result = 150;
        }
        else if (result >= 150 && result < 200) {
            result = 200;
        }
		else if (result >= 200 && result < 250) {
			result = 250;
		}
		else if (result >= 250 && result < 300) {
			result = 300;
		}
		else if (result >= 300 && result < 350) {
			result = 350;
		}
		else if (result >= 350 && result < 400) {
			result = 400;
		}
		else if (result >= 400 && result < 450) {
			result = 450;
		}
		else if (result >= 450 && result < 500) {
			result = 500;
		}
        
        return result;
    }

    /// <summary>
    /// タイプのみの文字列をモンスタータイプの文字列に変換
    /// </summary>
    /// <returns></returns>
    public static string GetTextWithMonsterType(string str, bool isDesc = false)
    {
        if (String.IsNullOrEmpty(str))
        {
            return String.Empty;
        }

        // Replaces each enum name with iMT plus its value padded to two digits: value 3 becomes
        // iMT03 and 12 becomes iMT12. With isDesc, only the bracketed form [Name] is replaced,
        // brackets included.
        foreach (MonsterMasterData.eType type in Enum.GetValues(typeof(MonsterMasterData.eType)))
        {
            string typeStr = Enum.GetName(typeof(MonsterMasterData.eType), type);
            
			int typeInt = (int)type;
			if(typeInt < 10) {
	            if (isDesc) {
	                str = str.Replace("[" + typeStr + "]", "iMT0" + typeInt.ToString());
	            } else {
	                str = str.Replace(typeStr, "iMT0" + typeInt.ToString());
	            }
            } else {
	            if (isDesc) {
	                str = str.Replace("[" + typeStr + "]", "iMT" + typeInt.ToString());
	            } else {
	                str = str.Replace(typeStr, "iMT" + typeInt.ToString());
	            }
            }
        }

        //文字など削除
        str = str.Replace("|", String.Empty);

        return str;
    }

    /// <summary>
    /// レジェンダリーモンスター用画像サフィックス
    /// </summary>
    public static string GetLegendBgSuffix(bool isLegend)
    {
        if (isLegend)
        {
            return "_Legend";
        }
        
        return String.Empty;
    }

	/// <summary>
	/// 文字列のBASE64コンプレス化
	/// </summary>
	/// <param name="st"></param>
	/// <returns></returns>
	public static string Base64FromStringComp(string st) {
		byte[] byteIn = System.Text.Encoding.UTF8.GetBytes(st);
		var msIn = new MemoryStream();
		// The deflate stream is told to leave msIn open, so its compressed bytes can still be read
		// after Close flushes them. The Base64 text gets a line break every 76 characters.
		var ds = new System.IO.Compression.DeflateStream(msIn, System.IO.Compression.CompressionMode.Compress, true);
		ds.Write(byteIn, 0, byteIn.Length);
		ds.Close();
		byte[] byteCompd = msIn.ToArray();
		string base64 = Convert.ToBase64String(byteCompd, Base64FormattingOptions.InsertLineBreaks);
		return base64;
	}

	/// <summary>
	/// Base64からの文字列変換
	/// </summary>
	/// <param name="st"></param>
	/// <returns></returns>
	public static string StringFromBase64Comp(string st) {
		// Reverses Base64FromStringComp. FromBase64String skips the inserted line breaks, and the
		// raw deflate data is read back one byte at a time until the end of the stream.
		byte[] byteCompd = Convert.FromBase64String(st);
		MemoryStream msComp = new MemoryStream(byteCompd);
		MemoryStream msOut = new MemoryStream();
		var copmDs = new System.IO.Compression.DeflateStream(msComp, System.IO.Compression.CompressionMode.Decompress);
		while (true) {
			int b = copmDs.ReadByte();
			if (b == -1) break;
			msOut.WriteByte((byte)b);
		}
		
		var strOut = System.Text.Encoding.UTF8.GetString(msOut.ToArray());
		return strOut;
	}

	/// <summary>
	/// scaleを使った独自非表示の指定
	/// </summary>
	/// <returns></returns>
	public static void CustomSetActive(GameObject target, float scale) {
		//※SetActiveで非表示指定をするとコールバックが機能しないものがあるので、独自処理で表示OF
		target.transform.localScale = new Vector3(scale, target.transform.localScale.y, target.transform.localScale.z);
	}

	/// <summary>
	/// 非表示FLGが通ったかどうか
	/// </summary>
	/// <param name="target"></param>
	/// <returns></returns>
	public static bool CustomActiveSelf(GameObject target) {
		// Pairs with CustomSetActive: an object counts as hidden only when its x scale is exactly
		// 0, whatever its active state.
		if (target.transform.localScale.x == 0)
			return false;
		return true;
	}

	/// <summary>
	/// csv文字の不要な空白を消す
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public static string AdjustCsvString(string str) {
		if (String.IsNullOrEmpty(str)) {
			return string.Empty;
		}

		// Removes line breaks, tabs, ASCII spaces and full-width spaces anywhere in the string,
		// not only at the ends.
		str = str.Replace ("\n", string.Empty);
		str = str.Replace ("\r", string.Empty);
		str = str.Replace ("\t", string.Empty);
		str = str.Replace (" ", string.Empty);
		str = str.Replace ("　", string.Empty);

		return str;
	}

	/// <summary>
	/// 呪文文字の不要な空白を消す
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public static string AdjustLockDungeonSpellString(string str) {
		if (String.IsNullOrEmpty(str)) {
			return string.Empty;
		}

		str = str.Replace ("\n", string.Empty);
		str = str.Replace ("\r", string.Empty);
		str = str.Replace ("\t", string.Empty);
		str = str.Replace (" ", string.Empty);
		str = str.Replace ("　", string.Empty);

		return str;
	}

	/// <summary>
	/// 呪文コードの入力文字が正しいかどうか。
	/// </summary>
	/// <returns><c>true</c>, if s valid, <c>false</c> otherwise.</returns>
	/// <param name="str">Spell Code</param>
	public static bool IsSpellCodeValid(string str) {
		if (String.IsNullOrEmpty(str)) {
			return false;
		}

		// The Japan region accepts hiragana only; every other region accepts ASCII letters and
		// digits only. Empty input was rejected above, so the * in the hiragana pattern never lets
		// an empty string pass.
		if (RegionInfo.IsRegionJP) {
			if (IsHiragana(str)) {
				return true;
			}
		} else {
			if(IsAlphanumeric(str)) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 呪文コードの長さが正しいかどうか。
	/// </summary>
	/// <returns><c>true</c>, if s valid, <c>false</c> otherwise.</returns>
	/// <param name="str">String.</param>
	public static bool IsLockDungeonSpellLengthValid(string str) {
		if (String.IsNullOrEmpty(str)) {
			return false;
		}

		// Length counts UTF-16 characters, so exactly 24 are required.
		if (str.Length == 24) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// ひらがなハンドル文字かどうか.
	/// </summary>
	/// <returns><c>true</c>, if valid text was ised, <c>false</c> otherwise.</returns>
	/// <param name="str">String.</param>
	public static  bool IsHiragana(string str) {
		return System.Text.RegularExpressions.Regex.IsMatch(str, @"^\p{IsHiragana}*$");
	}

	/// <summary>
	/// 英数ハンドル文字かどうか.
	/// </summary>
	/// <returns><c>true</c>, if valid text was ised, <c>false</c> otherwise.</returns>
	/// <param name="str">String.</param>
	public static bool IsAlphanumeric(string str) {
		return System.Text.RegularExpressions.Regex.IsMatch(str, @"^[a-zA-Z0-9]+$");
	}

	/// <summary>
	/// ASCIIコードだけかどうか.
	/// </summary>
	/// <returns><c>true</c>, if ASCII was ised, <c>false</c> otherwise.</returns>
	/// <param name="str">String.</param>
	public static bool IsASCII(string str) {

		// The range 0x00 to 0x7E leaves out DEL, and the + makes an empty string fail.
		Regex reg = new Regex ("^[\\x00-\\x7E]+$");
		return reg.IsMatch (str);
	}

    /// <summary>
    /// CSVの一行を、CSVの解釈に準拠したルールで、文字列の配列に変換する
    /// 変換に失敗するとnullを返す
    /// </summary>
    /// <param name="line">CSVの一行分の文字列</param>
    /// <param name="removeEmptyEntries">空白文字を削除するかどうか</param>
    /// <param name="isContainsDoubleQuotation">値の略記表現を格納しているダブルクォーテーションを除去しない場合にfalseを指定する 該当はdungeon-wave-000.csv</param>
    /// <returns>変換した文字列の配列</returns>
    public static string[] ReadCSVLine(string line, bool isRemoveEmptyEntries = false, bool isContainsDoubleQuotation = true)
    {
        List<string> result = new List<string>();
        // A null or empty line gives an empty array, not null.
        if(string.IsNullOrEmpty(line) == false)
        {
			bool inQuotation = false;	//ダブルコーテーション内判定用
			bool isDoubleQuotation = false;	//「""http""」形式かのチェック用
			int doubleQuotationElition = -1;	//「""http""」形式かのチェック用
			string lineStr = string.Empty;
            // Splits on commas outside quoted fields. A quote at the start or after a comma opens
            // a field; a quote at the end or before a comma closes it. With
            // isContainsDoubleQuotation true, quote characters stay in the values: a,"b,c",d gives
            // a, "b,c" (quotes kept) and d. With false it gives a, b,c and d.
            for (int iJLoop = 0; iJLoop < line.Length; iJLoop++)
            {
                var c = line[iJLoop];

				//ダブルコーテーションによる、特殊文字列の場合
				bool hasInnerDoubleQuotation = false;
				// A quote followed by a second quote, and not preceded by one, marks a doubled
				// quote. From then on isDoubleQuotation stays set for the rest of the line, so the
				// open and close rules below stop running.
				if(c == '"' && iJLoop-1 >= 0 && line[iJLoop-1] != '"' && iJLoop+1 < line.Length && line[iJLoop+1] == '"' && (doubleQuotationElition == -1)) {
					isDoubleQuotation = true;
					doubleQuotationElition = iJLoop;
				} else if(c == '"' && iJLoop-1 >= 0 && line[iJLoop-1] == '"' && (doubleQuotationElition != iJLoop-1) && doubleQuotationElition != -1) {
					hasInnerDoubleQuotation = true;
					doubleQuotationElition = -1;
				}

				if(!isDoubleQuotation) {
					if (c == '"') {
		                if(iJLoop - 1 < 0 || line[iJLoop - 1] == ',')
		                {
	                        inQuotation = true;
						}
		                else if(iJLoop + 1 == line.Length || line[iJLoop + 1] == ',')
		                {
		                    inQuotation = false;
		                }
					}
				}

				if (inQuotation || c != ',')
				{
	                // クォートな文脈外の","を除いたを文字を追加する
					// 英語UIでKeywordに「”」が混じったときに"Exclusion""## v""が実際の文言にならないように"Exclusion"## v"を「"」ではなく「""」に変更し、データ内をCSVの正式な仕様である「""」(ダブルクォート)で統一する。
					// 通常の文字列の場合だけ、クォート(")文字を除去
					if(isContainsDoubleQuotation || c != '"' || (iJLoop + 1 < line.Length && line[iJLoop + 1] == '"' && iJLoop-1 >= 0 && line[iJLoop-1] != '"')) {
		                lineStr += System.Convert.ToString(c);
					}
				}

				// A field ends at an unquoted comma or at the last character, which has already
				// been appended. So a final trailing comma adds no empty field, and with
				// isRemoveEmptyEntries empty fields are dropped.
				if( (c == ',' && !inQuotation) || iJLoop == line.Length - 1)
                {
                    if((isRemoveEmptyEntries == false) || string.IsNullOrEmpty(lineStr) == false)
                    {
                        result.Add(lineStr);
                    }
                    lineStr = string.Empty;
				}

				//CSVで2重になっているダブルコーテーションへの対応
				if(hasInnerDoubleQuotation) {
					inQuotation = false;
				}
            }
        }
        return result.ToArray();
    }

	/// <summary>
	/// MD5のハッシュ値を取得
	/// </summary>
	/// <param name="srcStr"></param>
	/// <returns></returns>
	public static string CalcMd5(string srcStr)
	{
		// Each digest byte is written as two lowercase hex digits, giving a 32-character string.
		var md5 = MD5.Create();
		byte[] srcByte = System.Text.Encoding.UTF8.GetBytes(srcStr);
		byte[] md5Byte = md5.ComputeHash(srcByte);

		//配列型を文字列にする
		StringBuilder strBuilder = new StringBuilder();
		foreach(byte b in md5Byte) {
			strBuilder.Append(b.ToString("x2"));
		}

		return strBuilder.ToString();
	}

	/// <summary>
	/// 日付を UNIX TIME に変換
	/// </summary>
	/// <param name="dateStr">日付文字列</param>
	/// <returns></returns>
	public static long ConvertUnixTime(string dateStr)
	{
		//時間型変数
		DateTime unixTime;

		//時間チェック
		if(DateTime.TryParse(dateStr, out unixTime))
		{
			//時間に変換
			return LocaleTimeInfo.ConvDateTimeToUnixTimeSec(unixTime);
		}
		else
		{
			// Text that does not parse is logged and yields 0. Parsing uses DateTime.TryParse with
			// the current culture.
			Debug.LogError("@@@ INVALID Utility.ConvertUnixTime [" + dateStr + "]");
			return 0;
		}
	}
}
