/*
 * Holds one tweet found by the spell search and decides whether its text carries a usable dungeon
 * spell. It is built from either a LitJson object or a TweetTemplate. Both constructors call
 * Reset, copy the tweet fields, derive the numeric sort key valId and ask the ban list whether the
 * author is blocked. VerifyData then runs its checks once per item: it strips line breaks from
 * text, reads title, rarity, date and spell with a region-specific layout, and only if that layout
 * passes does it decrypt the spell into LockDungeonData and fill the dungeon fields. The
 * GetEscaped helpers percent-encode fields for HTML use, and SortById orders items from largest id
 * down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// データクラス
/// </summary>
public class TwitterSearchSpellResultItem {
    
    /// <summary>
    /// Numeric form of id, used only for ordering in SortById; it stays 0 when id is empty or is
    /// not a valid long.
    /// </summary>
    public long valId;

    public string id;
    public string created_at;
    public string text;
    public string media_url;
    public string user_screen_name;
    public string user_profile_image_url;

    /// <summary>
    /// Set once by VerifyData; while it is false, IsValidData reports false whatever the other
    /// spell flags hold.
    /// </summary>
    public bool isSpellCheckDone;
    public bool isSpellFormatValid;
    public bool isSpellInvalid;
    public bool isSpellCasted;
    public bool isSpellExpired;
    public bool isSpellAboutExpired;
    public bool isSpellStackMax;
    public string strTitle;
    public string strRare;
    public string strDate;
    public string strSpell;
    /// <summary>
    /// A value of -1 after Reset means no dungeon has been decoded; checkDungeonSpell overwrites
    /// this and folkCraftNo only on success.
    /// </summary>
    public int lockDungeonId;
    public int folkCraftNo;
    public long spellCreatedDate;
    public long spellValidTimeSec;

    public bool isBlockedUser;

    /// <summary>
    /// Missing keys come back as empty strings through GetJsonValueAsString, so every text field is
    /// non-null after construction.
    /// </summary>
    public TwitterSearchSpellResultItem(JsonData json) {
        // ローカル変数初期化
        Reset();

        id = GetJsonValueAsString(json, "id_str");
        // TryParse writes 0 on failure, so a tweet whose id is not a number sorts as the smallest.
        long.TryParse(id, out valId); // 数値として変換（ソート用）

        created_at = GetJsonValueAsString(json, "created_at");
        text = GetJsonValueAsString(json, "text");

        // メディア
        media_url = GetJsonValueAsString(json, "media_url");

        // ユーザー情報
        user_screen_name = GetJsonValueAsString(json, "screen_name");
        user_profile_image_url = GetJsonValueAsString(json, "profile_image_url");

        // Blocking is decided from the screen name at construction; a later change to the ban list
        // does not update this item.
        isBlockedUser = TweetAccountBanListMasterManager.GetInstance().IsAccountBlocked(user_screen_name);
    }

    public TwitterSearchSpellResultItem(TweetTemplate tweet) {
        // ローカル変数初期化
        Reset();

        id = tweet.id;
        long.TryParse(id, out valId); // 数値として変換（ソート用）

        created_at = tweet.created_at;
        text = tweet.text;

        // メディア
        media_url = tweet.media_url;

        // ユーザー情報
        user_screen_name = tweet.user_screen_name;
        user_profile_image_url = tweet.user_profile_image_url;

        isBlockedUser = TweetAccountBanListMasterManager.GetInstance().IsAccountBlocked(user_screen_name);
    }

    /// <summary>
    /// Line breaks become br tags and tabs become two spaces. Percent signs, single quotes and
    /// double quotes are swapped for placeholder tags before Uri.EscapeDataString, so none of those
    /// three characters appears literally in the encoded result. For example a"b becomes
    /// a&lt;DOUBLE_QUATE&gt;b and then a%3CDOUBLE_QUATE%3Eb.
    /// </summary>
    public static string EscapeTextForHtml(string text) {
        // HTMLのタグになっているもの対応
        text = text.Replace("\n", "<br />");
        text = text.Replace("\r", string.Empty);
        text = text.Replace("\t", "  ");

        // 以下の文字は置き換える
        text = text.Replace("%", "<PERCENT>");
        text = text.Replace("'", "<SINGLE_QUATE>");
        text = text.Replace("\"", "<DOUBLE_QUATE>");

        // 日本語などをエスケープ
        return Uri.EscapeDataString(text);
    }

    /// <summary>
    /// Returns the key's value as text with percent-escapes decoded, or an empty string when the
    /// key is absent.
    /// </summary>
    public static string GetJsonValueAsString(JsonData json, string key) {
        if (json.Keys.Contains(key)) {
            string result = json[key].ToString();
            result = Uri.UnescapeDataString(result);
            return result;
        }
        return string.Empty;
    }

    /// <summary>
    /// Selection sort that repeatedly takes the largest remaining valId, giving descending order.
    /// On ties the earlier item comes first, because only a strictly larger id replaces the current
    /// pick. Every item is removed from the passed list, which is empty afterwards. Example: valIds
    /// 5, 9, 7 yield 9, 7, 5.
    /// </summary>
    public static List<TwitterSearchSpellResultItem> SortById(List<TwitterSearchSpellResultItem> list) {
        List<TwitterSearchSpellResultItem> tweetTemplates = new List<TwitterSearchSpellResultItem>();
        int listCount = list.Count;
        // Runs once per original element; the list shrinks by one each pass, so list[0] exists
        // inside the loop.
        while (listCount-- > 0) {
            TwitterSearchSpellResultItem maxTweet = list[0];
            for (int i = 1; i < list.Count; i++) {
                if (maxTweet.valId < list[i].valId) {
                    maxTweet = list[i];
                }
            }
            tweetTemplates.Add(maxTweet);
            list.Remove(maxTweet);
        }
        return tweetTemplates;
    }

    /// <summary>
    /// The constructors call this before copying tweet data, so the spell fields start unverified
    /// with the dungeon ids at -1.
    /// </summary>
    public void Reset() {
        valId = 0;

        id = string.Empty;
        created_at = string.Empty;
        text = string.Empty;
        media_url = string.Empty;
        user_screen_name = string.Empty;
        user_profile_image_url = string.Empty;

        isSpellCheckDone = false;
        isSpellFormatValid = false;
        isSpellInvalid = false;
        isSpellCasted = false;
        isSpellExpired = false;
        isSpellAboutExpired = false;
        isSpellStackMax = false;
        strTitle = string.Empty;
        strRare = string.Empty;
        strDate = string.Empty;
        strSpell = string.Empty;
        lockDungeonId = -1;
        folkCraftNo = -1;
        spellCreatedDate = 0L;
        spellValidTimeSec = 0L;

        isBlockedUser = false;
    }

    public string GetEscapedText () {
        return EscapeTextForHtml(text);
    }

    public string GetEscapedStrTitle() {
        return EscapeTextForHtml(strTitle);
    }

    public string GetEscapedStrRare() {
        return EscapeTextForHtml(strRare);
    }

    public string GetEscapedStrDate() {
        return EscapeTextForHtml(strDate);
    }

    public string GetEscapedStrSpell() {
        return EscapeTextForHtml(strSpell);
    }

    /// <summary>
    /// The checks run only on the first call, and later calls return the cached outcome through
    /// IsValidData. A format failure skips decryption, so isSpellInvalid stays false and validity
    /// fails on isSpellFormatValid instead.
    /// </summary>
    public bool VerifyData() {
        if (!isSpellCheckDone) {
            //鍵判定
            if (checkDungeonSpellFormat()) {
                //ダンジョンの呪文として正常なフォーマットの場合
                checkDungeonSpell();
            }

            // ステータスの更新
            isSpellCheckDone = true;
        }
        bool result = IsValidData();
        return result;
    }

    /// <summary>
    /// True only after verification, when the layout parsed and neither decryption nor the dungeon
    /// lookup marked the spell invalid.
    /// </summary>
    public bool IsValidData() {
        if (isSpellCheckDone) {
            return isSpellFormatValid && !isSpellInvalid;
        }

        return false;
    }

    /// <summary>
    /// ダンジョン呪文用のフォーマットチェック
    /// </summary>
    private bool checkDungeonSpellFormat() {
        // Modifies the stored text itself, so after VerifyData the text no longer contains
        // newlines, carriage returns or tabs.
        text = text.Replace("\n", string.Empty);
        text = text.Replace("\r", string.Empty);
        text = text.Replace("\t", string.Empty);

        if (RegionInfo.IsRegionJP) {
            return checkDungeonSpellFormatForJP();
        }else{
            return checkDungeonSpellFormatForOTHER();
        }

    }

    /// <summary>
    /// Requires all four JP marker phrases and no pipe character, then turns the three later
    /// markers into pipes and splits on them. Example: heading + "Cave★★" + appearance marker + "D"
    /// + validity phrase + "「S」" + hashtag becomes Cave★★|D|「S」|. That gives title Cave, rarity ★★,
    /// date D and spell S.
    /// </summary>
    public bool checkDungeonSpellFormatForJP() {
        isSpellFormatValid = true;

        string checkText = text;

        //見出しを含むか確認
        if (!checkText.Contains("【挑戦者募集】")) {
            isSpellFormatValid = false;
        }

        //出現を含むか確認
        if (!checkText.Contains("出現！")) {
            isSpellFormatValid = false;
        }

        //日付決まり文句の確認
        if (!checkText.Contains("まで有効な呪文")) {
            isSpellFormatValid = false;
        }

        //ハッシュタグ確認
        if (!checkText.Contains("#勇者ヤマダ")) {
            isSpellFormatValid = false;
        }

        //パイプの存在確認
        if (checkText.Contains("|")) {
            isSpellFormatValid = false;
        }

        if (!isSpellFormatValid) {
            return false;
        }

        //-------------------------------------------------------------------
        //チェック文中の不要な部分を置換
        checkText = checkText.Replace("【挑戦者募集】", string.Empty);
        checkText = checkText.Replace("出現！", "|");
        checkText = checkText.Replace("まで有効な呪文", "|");
        checkText = checkText.Replace("#勇者ヤマダ", "|");

        //-------------------------------------------------------------------
        //区切り文字に分割して解析
        char[] delimiter = { '|' };
        string[] tweetxmls = checkText.Split(delimiter);

        //要素が3以上あること
        if (tweetxmls.Length >= 3 && tweetxmls[0].IndexOf("★") > 0) {
            int rareAsteriskIdx = tweetxmls[0].IndexOf("★");
            //ダンジョン名
            strTitle = tweetxmls[0].Substring(0, rareAsteriskIdx);

            //レアリティ
            strRare = tweetxmls[0].Substring(rareAsteriskIdx);

            //鍵期限()
            strDate = tweetxmls[1];

            //鍵
            strSpell = tweetxmls[2];

            //カギカッコを外す
            strSpell = strSpell.Replace("「", string.Empty);
            strSpell = strSpell.Replace("」", string.Empty);

            // Once brackets and spaces are removed, the spell must be exactly 24 characters.
            strSpell = strSpell.Replace(" ", string.Empty);

            if (strSpell.Length != 24) {
                isSpellFormatValid = false;
            }

        } else {
            isSpellFormatValid = false;
        }

        return isSpellFormatValid;
    }

    /// <summary>
    /// Non-JP layout: the heading is dropped and the validity and hashtag markers become pipes.
    /// Segment 0 holds the title plus a trailing token and segment 1 holds the spell; no date or
    /// rarity is read.
    /// </summary>
    public bool checkDungeonSpellFormatForOTHER() {
        isSpellFormatValid = true;

        string checkText = text;

        //見出しを含むか確認
        if (!checkText.Contains("Get Dandy!")) {
            isSpellFormatValid = false;
        }

        //有効期限の文言を含むか確認
        if (!checkText.Contains(" Valid: ")) {
            isSpellFormatValid = false;
        }

        //ハッシュタグ確認
        if (!checkText.Contains(" #dungeonspell")) {
            isSpellFormatValid = false;
        }

        //パイプの存在確認
        if (checkText.Contains("|")) {
            isSpellFormatValid = false;
        }

        if (!isSpellFormatValid) {
            return false;
        }

        //-------------------------------------------------------------------
        //チェック文中の不要な部分を置換
        checkText = checkText.Replace("Get Dandy!", string.Empty);
        checkText = checkText.Replace(" Valid: ", "|");
        checkText = checkText.Replace(" #dungeonspell", "|");

        //-------------------------------------------------------------------
        //区切り文字に分割して解析
        char[] delimiter = { '|' };
        string[] tweetxmls = checkText.Split(delimiter);

        //要素が2以上あること
        if (tweetxmls.Length >= 2) {

            int rareAsteriskIdx = 0;
            int tempIdx = 0;
            // Finds the last space in segment 0, and the title is everything before it, so the
            // final word is discarded. With no space the index stays 0 and the title is empty.
            // Example: segment " Cave 3" has its last space at 5, giving title " Cave".
            while ((tempIdx = tweetxmls[0].IndexOf(" ", tempIdx)) >= 0)
            {
                rareAsteriskIdx = tempIdx;
                tempIdx++;
            }
            //ダンジョン名
            strTitle = tweetxmls[0].Substring(0, rareAsteriskIdx);
            strTitle = strTitle.Replace("\"",string.Empty);
            //日付なし
            strDate = string.Empty;

            //レアリティなし
            strRare = string.Empty;
            //鍵
            strSpell = tweetxmls[1];
            strSpell = strSpell.Replace(" ", string.Empty);

            if (strSpell.Length != 24) {
                isSpellFormatValid = false;
            }

        } else {
            isSpellFormatValid = false;
        }

        return isSpellFormatValid;
    }

    /// <summary>
    /// Decrypts the spell for the current region, parses it as LockDungeonData and confirms the
    /// dungeon exists in master data. Any failed step sets isSpellInvalid and leaves the dungeon
    /// fields at their Reset values.
    /// </summary>
    private bool checkDungeonSpell() {
        if (string.IsNullOrEmpty(strSpell)) {
            isSpellInvalid = true;
            return false;
        }

        string tempDecrypto = InAppPurchasePlugin.DecryptoGiftSpell(RegionInfo.Region, strSpell);
        if (string.IsNullOrEmpty(tempDecrypto)) {
            isSpellInvalid = true;
            return false;
        }

        LockDungeonData d = null;
        try {
            tempDecrypto = tempDecrypto.Replace("\"", "'");
            d = JsonMapper.ToObject<LockDungeonData>(tempDecrypto);
        } catch (Exception) {
            isSpellInvalid = true;
            return false;
        }

        // ダンジョンマスターデータを取得する
        string dungeonId = DungeonsMasterData.ConvDungeonIdFromLockDungeonId(d.dungeonID);
        DungeonsMasterData dungeonMasterData = DungeonsMasterManager.GetInstance().GetMasterData(dungeonId, true, 0);
        if (dungeonMasterData == null) {
            isSpellInvalid = true;
            return false;
        }

        lockDungeonId = d.dungeonID;
        // folkCraftNo and the expiry are computed from the decoded data together with the
        // dungeon's rarity and expire setting from master data.
        folkCraftNo = LockDungeonData.CalcFolkCraftNo(d.dungeonID, d.folkCraftKey);
        spellCreatedDate = d.createDate;
        spellValidTimeSec = (long)d.GetExpirationDate(dungeonMasterData.rare, dungeonMasterData.dungeonExpireDate);

        return true;
    }
}
