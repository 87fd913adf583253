/*
 * Shows one stealable item as a sprite: its icon, its size, a background, and rarity-based
 * background and pickup effects. Init must run first. It sets the item ID before the sprite lookup
 * that reads it, and sets the sprite name and rarity before the effect toggles, which read both.
 * Rarity 3 counts as normal, anything above 3 as rare, and a coin sprite hides the background and
 * pickup effects. Other code can play the gold-box opening sequence with a completion callback,
 * shrink and destroy the picture, and play the confirm sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThiefSatoItemPic : MonoBehaviour
{
    const int MAX_SPRITE_SIZE = 20;
    const int MIN_SPRITE_SIZE = 12;
    const string HEART_SPRITE_NAME = "HeartMark00";
    const string GOLD_SPRITE_NAME = "Kinko_1";
    const string CONIN_SPRITE_NAME = "Coin00";
    const string GOLD_SPRITE_NAME_OPEN_1 = "Kinko_2";
    const string GOLD_SPRITE_NAME_OPEN_2 = "Kinko_3";

    [SerializeField]
    UISprite m_ItemBg;
    [SerializeField]
    GameObject m_NormalBgEffect;
    [SerializeField]
    GameObject m_NormalGetEffect;
    [SerializeField]
    GameObject m_RareBgEffect;
    [SerializeField]
    GameObject m_RareGetEffect;
    [SerializeField]
    GameObject m_GoldItemOpenEffect;

    string m_ItemId;
    UISprite m_UISprite;
    int m_Rarity;
    bool m_IsGoldModeItem;

    public string itemId
    {
        get { return m_ItemId; }
    }

    public UISprite uiSprite
    {
        // Fetches the UISprite once and caches it.
        get { return m_UISprite ?? (m_UISprite = GetComponent<UISprite>()); }
    }

    public bool isGoldModeItem { get { return m_IsGoldModeItem; } }

    public void Init(string itemId, float sizeRate , bool isGoldModeItem)
    {
        m_ItemId = itemId;

        uiSprite.spriteName = GetSpriteName(itemId , isGoldModeItem);
        SetSize(sizeRate);
        m_Rarity = GetRarity(itemId);

        SetActiveBg(!IsCoin());
        SetActiveBgEffect(true);
        SetActiveGetEffect(false);

        m_IsGoldModeItem = isGoldModeItem;
    }

    public void SetSize(float sizeRate)
    {
        // Lerp clamps sizeRate to 0–1 and the cast truncates. Example: 0.5 gives 16 and 0.3 gives
        // 14.4, which becomes 14; the sprite is always square.
        uiSprite.height = uiSprite.width = (int)Mathf.Lerp(MIN_SPRITE_SIZE, MAX_SPRITE_SIZE, sizeRate);
    }

    public int GetSizeRate()
    {
        // Returns the current width in pixels, not the rate passed to SetSize.
        return uiSprite.width;
    }

    int GetRarity(string itemId)
    {
        // Rarity 5 puts the bonus items in the rare group.
        if (ThiefSato.IsThiefEventItem(itemId))
        {
            // 特殊アイテムはペカペカ
            return 5;
        }

        if (EventSequenceFunctions.GetInstance().ExcuteIsEquipment(itemId))
        {
            // 装備
            EquipmentsMasterData equipMasterData = EquipmentsMasterManager.GetInstance().GetMasterData(itemId);
            return equipMasterData.rare;
        }
        else
        {
            // それ以外（バトルアイテム）
            ItemMasterData itemMasterData = ItemMasterManager.GetInstance().GetMasterData(itemId);
            return itemMasterData.rare;
        }
    }

    public void SetActiveBg(bool isActive)
    {
        m_ItemBg.gameObject.SetActive(isActive);
    }

    public void SetActiveBgEffect(bool isActive)
    {
        m_NormalBgEffect.SetActive(isActive && IsNormalRarityItem());
        m_RareBgEffect.SetActive(isActive && IsSuperRarityItem());
    }

    public void SetActiveGetEffect(bool isActive)
    {
        // Coins never show a pickup effect, whatever their rarity.
        m_NormalGetEffect.SetActive(isActive && !IsCoin() && IsNormalRarityItem());
        m_RareGetEffect.SetActive(isActive && !IsCoin() && IsSuperRarityItem());
    }

    public bool IsNormalRarityItem()
    {
        return m_Rarity == 3;
    }

    public bool IsSuperRarityItem()
    {
        return m_Rarity > 3;
    }

    /// <summary>
    /// The gold-box check ignores the gold-mode flag, so a GoldBox always shows the closed-box
    /// sprite. The icon lookup uses the itemId property, not the parameter, so m_ItemId must
    /// already be set.
    /// </summary>
    string GetSpriteName(string ItemId ,bool isGoldModeItem)
    {
        if(ItemId == ThiefSato.HP_ITEM_ID)
        {
            return HEART_SPRITE_NAME;
        }
        else if(ItemId == ThiefSato.GOLD_ITEM_ID)
        {
            return GOLD_SPRITE_NAME;
        }
        else
        {
            string spriteName = EventSequenceFunctions.GetInstance().ExcuteGetItemIconName(itemId);

            if (!isGoldModeItem)
            {
                // アイコン名はGold_00 or Gold_01で金アイテムに見えるけど、
                // 画像はCoin00なので置き換える
                if (spriteName == "Gold_00" || spriteName == "Gold_01")
                {
                    spriteName = CONIN_SPRITE_NAME;
                }
            }
            return spriteName;
        }
    }

    public bool IsCoin()
    {
        return uiSprite.spriteName == CONIN_SPRITE_NAME;
    }

    public bool IsHpItem()
    {
        return uiSprite.spriteName == HEART_SPRITE_NAME;
    }

    public bool IsGoldItem()
    {
        return uiSprite.spriteName == GOLD_SPRITE_NAME;
    }

    void Update()
    {
        // Resets the z rotation every frame, so the picture stays upright even if a parent
        // rotates.
        transform.SetEulerAnglesZ(0);
    }

    public void PlayGoldItemAnimation(System.Action callback)
    {
        StartCoroutine(PlayGoldItemAnimationCoroutine(callback));
    }

    /// <summary>
    /// Closed box, then two opening frames 0.1 s apart. The open-effect object is switched on, and
    /// the callback runs 0.3 s later, about 0.5 s in total.
    /// </summary>
    IEnumerator PlayGoldItemAnimationCoroutine(System.Action callback)
    {
        float animationTime = 0.1f;
        uiSprite.spriteName = GOLD_SPRITE_NAME;
        yield return new WaitForSeconds(animationTime);

        uiSprite.spriteName = GOLD_SPRITE_NAME_OPEN_1;
        yield return new WaitForSeconds(animationTime);

        uiSprite.spriteName = GOLD_SPRITE_NAME_OPEN_2;
        m_GoldItemOpenEffect.SetActive(true);
        yield return new WaitForSeconds(0.3f);

        callback();
    }

    /// <summary>
    /// Stops the rare particles, shrinks the picture to zero over 0.5 s, and destroys it once that
    /// delay has passed.
    /// </summary>
    public void RemoveGoldAnimationItem()
    {
        StopEffect(m_RareBgEffect);
        StopEffect(m_RareGetEffect);
        iTween.ScaleTo(gameObject, Vector3.zero, 0.5f);
        QUABERENActionDelay.Action(0.5f).Play(() =>
       {
           Destroy(gameObject); 
        });
    }

    void StopEffect(GameObject effect)
    {
        ParticleSystem[] particles = effect.GetComponentsInChildren<ParticleSystem>();
        foreach(var particle in particles)
        {
            particle.Stop();
        }
    }

    public void PlayDecidedSe()
    {
        string name = "dungeon_thief_sato_decided_normal";
        // Rarity 3 or higher gets the rare sound; everything else, coins included, gets the normal
        // one.
        if(IsNormalRarityItem()|| IsSuperRarityItem())
        {
            name = "dungeon_thief_sato_decided_rare";
        }
        else
        {
            name = "dungeon_thief_sato_decided_normal";
        }
        DRAudioManager.GetInstance().PlaySE(name);
    }
}
