/*
 * Plays a reward presentation. Show pauses the BGM, spawns a SpriteStudio cat, fills three reward
 * icons and the message, then runs the cat's "Run" animation with timed sound effects. When the
 * animation ends, the reward window appears, and one second later a touch or Escape can close the
 * view through RoomViewController. Close resumes the BGM, hides the view, releases the cat's asset
 * reference and calls the callback stored by Show. CreateCat must run before SetIcon, which
 * reparents the icons under the cat's parts.
 */
using System;
using UnityEngine;
using System.Linq;

public class TweetBonusPresentView : MonoBehaviour
{
    /// <summary>
    /// The load in CreateCat and the release in Close use the same pair of keys.
    /// </summary>
    private const string CAT_PREF_NAME = "SpriteStudioFiles/Prefab/Cat00";
    private const string CAT_PREF_REF_INFO = "TweetBonus_Cat00";

    [SerializeField]
    GameObject m_RewardGetWindow = null;
    [SerializeField]
    UILabel m_RewardGetText = null;
    [SerializeField]
    GameObject m_SsParent = null;
    [SerializeField]
    UISprite m_RewardPic1 = null;
    [SerializeField]
    UISprite m_RewardPic2 = null;
    [SerializeField]
    UISprite m_RewardPic3 = null;
    
    //猫の制御パラメータ
    private Script_SpriteStudio_PartsRoot m_CarSsPratsRoot = null;
    /// <summary>
    /// Stays false until one second after the cat animation ends, so early touches are ignored.
    /// </summary>
    private bool m_IsEnableClosed = false;
    private Action m_Callback;

    public void Show(TweetBonusPresent present, Action callback)
    {
        DRAudioManager.GetInstance().PauseBGM();
        CreateCat();
        SetIcon(present);
        SetText(present);
        StartAnimation();
        
        //フキダシがちらつかないようにするため
        QUABERENActionDelay.Action(0.01f).Play(() =>
        {
             gameObject.SetActive(true);
             QUABERENActionDelay.Action(0.01f).Play(() =>
             {
                 DialogControllerTop.GetInstance().dialogUI.RemoveModal();
             });
        });

        m_Callback = callback;
    }

    public void Close()
    {
        DRAudioManager.GetInstance().ResumeBGM();

        gameObject.SetActive(false);
        DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(CAT_PREF_NAME, CAT_PREF_REF_INFO);

        if (m_Callback != null) { m_Callback(); }
    }
    
    private void CreateCat()
    {
        GameObject catPref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(CAT_PREF_NAME, CAT_PREF_REF_INFO);
        GameObject catObj = NGUITools.AddChild(m_SsParent, catPref);
        catObj.transform.localPosition = Vector3.zero;
        catObj.transform.localScale = Vector3.one;
        m_CarSsPratsRoot = catObj.GetComponent<Script_SpriteStudio_PartsRoot>();
    }

    private void SetIcon(TweetBonusPresent present)
    {
        // 3つのアイコンに同じのを入れる
        m_RewardPic1.spriteName = GetIconName(present);
        // All three icons start as the awarded icon, so a slot still equal to the first one counts
        // as unfilled.
        m_RewardPic2.spriteName = m_RewardPic1.spriteName;
        m_RewardPic3.spriteName = m_RewardPic1.spriteName;

        // 別のを入れていく
        var list = TweetBonusPresentManager.GetInstance().tweetBonusPresentList
            .OrderBy(i => Guid.NewGuid()).ToList();
        // Random.value lies in [0, 1], so this branch is taken about one time in five. Inserting
        // at position 0 makes that entry the first candidate.
        if (UnityEngine.Random.value < 0.2f)
        {
            //おにぎり報酬が入るのは20％に設定
            list.Insert(0, new TweetBonusPresent(DRMasterManager.GetInstance().GetMasterData().tweetBonusPresentOnigiriTimeInfo));
        }

        foreach (var i in list)
        {
            string spriteName = GetIconName(i);
            // Candidates equal to the awarded icon are skipped. The second slot fills first, then
            // the third, and then the loop stops. If the list runs out, the remaining slots keep
            // the awarded icon.
            if (m_RewardPic1.spriteName == spriteName)
            {
                continue;
            }
            else if (m_RewardPic2.spriteName == m_RewardPic1.spriteName)
            {
                m_RewardPic2.spriteName = spriteName;
            }
            else if (m_RewardPic3.spriteName == m_RewardPic1.spriteName)
            {
                m_RewardPic3.spriteName = spriteName;
                break;
            }
        }
        
        // 親付け替え
        m_RewardPic1.transform.parent = m_CarSsPratsRoot.transform.FindChild("part_2/RewardParent1");
        m_RewardPic2.transform.parent = m_CarSsPratsRoot.transform.FindChild("part_1/Cat/RewardParent2");
        m_RewardPic3.transform.parent = m_CarSsPratsRoot.transform.FindChild("part_1/Cat/RewardParent3");


        //左上に表示されることがあるので調整
        m_RewardPic1.transform.localPosition = UnityEngine.Vector3.zero;
        m_RewardPic2.transform.localPosition = UnityEngine.Vector3.zero;
        m_RewardPic3.transform.localPosition = UnityEngine.Vector3.zero;
    }
    

    private void SetText(TweetBonusPresent present)
    {
        string itemName = GetItemName(present);
        // The localized text is a format string that receives the item name as {0}.
        m_RewardGetText.text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("TWEET_BONUS_PRESENT_001"), itemName);
    }

    private string GetItemName(TweetBonusPresent present)
    {
        // "Present" stays as the result when the master data is missing or the lookup returns the
        // id unchanged.
        var name = "Present";
        if (present.tweetBonusPresentType == TweetBonusPresent.TweetBonusPresentType.Item)
        {
            var itemData = BonusItemMasterManager.GetInstance().GetMasterData(present.bonusPresentId);
            if (itemData != null)
            {
                var nameResult = EventSequenceFunctions.GetInstance().ExcuteGetItemName(itemData.item_id);
                if (nameResult != itemData.item_id)
                {
                    name = nameResult;
                }
            }
        }
        else
        {
            var dungeonData = BonusDungeonMasterManager.GetInstance().GetMasterData(present.bonusPresentId);
            if (dungeonData != null)
            {
                var dungeonsId = "Dungeon_Lock_" + dungeonData.no;
                var dungeonsData = DungeonsMasterManager.GetInstance().GetMasterData(dungeonsId);
                // Int64.Parse throws if craft is not a plain integer.
                name = DungeonsMasterManager.GetInstance().ConvertDungeonName(dungeonsId, dungeonsData.GetLocalizedName(), Int64.Parse(dungeonData.craft));
            }
        }

        return name;
    }

    private string GetIconName(TweetBonusPresent present)
    {
        string spriteName = "TreasureG01";

        if (present.tweetBonusPresentType == TweetBonusPresent.TweetBonusPresentType.Item)
        {
            var itemData = BonusItemMasterManager.GetInstance().GetMasterData(present.bonusPresentId);
            if (itemData != null)
            {
                string spriteResult = ItemMasterManager.GetInstance().GetIconName(itemData.item_id);
                if (spriteResult != itemData.item_id)
                {
                    spriteName = spriteResult;
                }
            }
        }
        else
        {
            var dungeonData = BonusDungeonMasterManager.GetInstance().GetMasterData(present.bonusPresentId);
            if (dungeonData != null)
            {
                var dungeonsId = "Dungeon_Lock_" + dungeonData.no;
                var dungeonsData = DungeonsMasterManager.GetInstance().GetMasterData(dungeonsId);
                // With no icon name set, the fallback uses the first two characters of no, so
                // "0512" gives "LimitedDungeon_05". Substring throws when no is shorter than two
                // characters.
                spriteName = string.IsNullOrEmpty(dungeonsData.dungeonIconName) ? ("LimitedDungeon_" + dungeonData.no.Substring(0, 2)) : dungeonsData.dungeonIconName;
            }
        }
        return spriteName;
    }

    private void StartAnimation()
    {
        // The end callback is set before playback so that the end of "Run" opens the reward
        // window.
        m_CarSsPratsRoot.FunctionPlayEnd = new Library_SpriteStudio.FunctionCallBackPlayEnd(this.CatAnimationCallback);
        var animationId = m_CarSsPratsRoot.AnimationGetIndexNo("Run");
        m_CarSsPratsRoot.AnimationPlay(animationId, 1, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE);

        //SE音再生
        DRAudioManager.GetInstance().PlaySE("jingle_tweet_bonus_present");

        // Both sound delays count from the start of the animation.
        QUABERENActionDelay.Action(0.7f).Play(() =>
        {
            //箱に触手が生えるタイミング
            DRAudioManager.GetInstance().PlaySE("dungeon_hitofude_cat");
        });

        QUABERENActionDelay.Action(2.8f).Play(() =>
        {
            //地面に落ちるタイミング
            DRAudioManager.GetInstance().PlaySE("dungeon_sanshaku_landing");
        });
    }

    private bool CatAnimationCallback(GameObject ObjectControl)
    {
        m_RewardGetWindow.gameObject.SetActive(true);
        DRAudioManager.GetInstance().PlaySE("system_stamp_reward");

        QUABERENActionDelay.Action(1f).Play(() =>
        {
            m_IsEnableClosed = true;        //いつでもタッチに反応するように
        });

        return true;
    }

    public void OnTouched()
    {
        if(m_IsEnableClosed)
        {
            // Closing goes through RoomViewController rather than calling Close directly.
            RoomViewController.GetInstance().DestroyTweetBonusPresentView();
        }
    }

    private void Update()
    {
        // On Android, Unity reports the back button as Escape, so it follows the same guarded path
        // as a touch.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnTouched();
        }
    }
}
