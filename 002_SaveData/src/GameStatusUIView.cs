/*
 * Updates the status HUD: floor, gold, HP and level labels, the HP and experience fill bars, a
 * fast-forward indicator and a row of dropped treasure-chest icons. The bars depend on SetBarInfo
 * having stored maxHP and the experience bounds, which serve as their denominators. Each bar
 * update either sets the fill at once or starts an iTween.ValueTo that calls SetHPBarWidth or
 * SetExpBarWidth by name on every update. The experience tween also calls OnFinishUpdateExpBar
 * when it ends. The chest-icon prefab is loaded in Awake, and the icons sit in a list capped at
 * twelve, with the newest added last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameStatusUIView : MonoBehaviour
{
    /// <summary>
    /// This resource path is loaded once in Awake and used as the template for every chest icon.
    /// </summary>
    public const string DROPPED_TREASURE_ICON_PREF_NAME = "Prefabs/Game/DroppedTreasureChest";
    /// <summary>
    /// Adding a thirteenth icon first destroys the oldest one.
    /// </summary>
    public const int MAX_SHOW_DROPPED_TREASURE_ICON = 12;

    [SerializeField]
    UILabel floorLabel;

    [SerializeField]
    UILabel floorMaxLabel;

    [SerializeField]
    UILabel goldLabel;

    [SerializeField]
    UILabel currentHPLabel;

    [SerializeField]
    UILabel hpLabel;

    [SerializeField]
    UILabel levelLabel;

    [SerializeField]
    UISprite currentHPBarSprite;

    [SerializeField]
    UISprite expBarSprite;

    [SerializeField]
    GameObject fastForwardObject;

    [SerializeField]
    GameObject droppedTreasureParent;

    GameObject droppedTreasureIconPref;

    private List<UISprite> droppedTreasureIconList = new List<UISprite>();

    [SerializeField]
    protected float barAnimSpeed = 0.3f;

    private void Awake()
    {
        // The as-cast yields null if the resource is missing or is not a GameObject.
        droppedTreasureIconPref = FileUtility.LoadResource(DROPPED_TREASURE_ICON_PREF_NAME) as GameObject;
    }

    /// <summary>
    /// These values come only from SetBarInfo and stay 0 until it is called.
    /// </summary>
    private int maxHP;
    private int prevExp;
    private int nextExp;
    private Action expAnimCallback;

    public void UpdateFloorLabel(int floor, int max)
    {
        if (floorLabel == null)
        {
            Debug.LogError("GameStatusUIView UpdateFloorLabel floorLabel is null");
        }
        floorLabel.text = floor.ToString();
        // Floor 3 of 10 shows "3" and "/10F".
        floorMaxLabel.text = string.Format("/{0}F", max.ToString());
    }

    public void UpdateFloorUnknownLabel()
    {
        if (floorLabel == null)
        {
            Debug.LogError("GameStatusUIView UpdateFloorLabel floorLabel is null");
        }
        floorLabel.text = "??";
        floorMaxLabel.text = "/??F";
    }

    public void UpdateGoldLabel(int gold)
    {
        if (goldLabel == null)
        {
            Debug.LogError("GameStatusUIView UpdateGoldLabel goldLabel is null");
        }
        // The gold amount is written after a fixed text prefix.
        goldLabel.text = "iGold" + gold.ToString();
    }

    public void UpdateCurrentHPLabel(int currentHP)
    {
        if (currentHPLabel == null)
        {
            Debug.LogError("GameStatusUIView UpdateCurrentHPLabel currentHPLabel is null");
        }
        currentHPLabel.text = currentHP.ToString();
    }

    public void UpdateHPLabel(int hp)
    {
        if (hpLabel == null)
        {
            Debug.LogError("GameStatusUIView UpdateHPLabel hpLabel is null");
        }
        hpLabel.text = "/" + hp.ToString();
    }

    public void UpdateLevelLabel(int level)
    {
        if (levelLabel == null)
        {
            Debug.LogError("GameStatusUIView UpdateLevelLabel levelLabel is null");
        }
        levelLabel.text = level.ToString();
    }

    public void UpdateCurrentHPColor(Color color)
    {
        currentHPLabel.color = color;
    }

    /// <summary>
    /// This must be called before UpdateHpBar or UpdateExpBar, because those divide by maxHP and by
    /// next minus prev.
    /// </summary>
    public void SetBarInfo(int hp, int prev, int next)
    {
        maxHP = hp;
        prevExp = prev;
        nextExp = next;
    }

    public void UpdateHpBar(int currentHP, bool barAnimation)
    {
        float prev = currentHPBarSprite.fillAmount;

        // With 45 of 60 HP the fill is 0.75. Clamp01 keeps overheal at 1 and negative HP at 0, and
        // with maxHP still 0 a positive HP divides to Infinity, which clamps to 1.
        float current = Mathf.Clamp01((float)currentHP / (float)maxHP);

        if (barAnimation)
        {
            // The tween starts from the sprite's current fill and calls SetHPBarWidth by name, so
            // renaming that method breaks the animation.
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", prev,
                "to", current,
                "time", barAnimSpeed,
                "onupdate", "SetHPBarWidth"
                ));
        }
        else
        {
            SetHPBarWidth(current);
        }
    }

    /// <summary>
    /// This is the onupdate target of the HP tween.
    /// </summary>
    void SetHPBarWidth(float amount)
    {
        currentHPBarSprite.fillAmount = amount;
    }

    public void UpdateExpBar(int currentExp, bool barAnimation)
    {
        UpdateExpBar(currentExp, barAnimation, null);
    }

    public void UpdateExpBar(int currentExp, bool barAnimation, Action callback)
    {
        // Only the latest callback is kept. It runs only through the tween's oncomplete, so a call
        // with barAnimation false never invokes it.
        expAnimCallback = callback;

        float prev = expBarSprite.fillAmount;
        // With prevExp 100, nextExp 200 and 150 experience, the fill is (150-100)/(200-100) = 0.5.
        float current = Mathf.Clamp01((float)(currentExp - prevExp) / (float)(nextExp - prevExp));

        if (barAnimation)
        {
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", prev,
                "to", current,
                "time", barAnimSpeed,
                "onupdate", "SetExpBarWidth",
                "oncomplete", "OnFinishUpdateExpBar"
                ));
        }
        else
        {
            SetExpBarWidth(current);
        }
    }

    void SetExpBarWidth(float amount)
    {
        expBarSprite.fillAmount = amount;
    }

    /// <summary>
    /// This is the oncomplete target of the experience tween.
    /// </summary>
    void OnFinishUpdateExpBar()
    {
        if (expAnimCallback != null)
        {
            expAnimCallback();
        }
    }

    public bool IsActiveFastForwardObject()
    {
        return fastForwardObject.activeSelf;
    }

    public void SetActiveFastForwardObject(bool isActive)
    {
        fastForwardObject.SetActive(isActive);
    }

    public void AddDroppedTreasureIcon(TileTreasureInfo.eRare rare, DungeonsMasterData.eTheme theme, bool animation = true)
    {
        GameObject go = NGUITools.AddChild(droppedTreasureParent, droppedTreasureIconPref);
        UISprite sprite = go.GetComponentInChildren<UISprite>();
        string spriteName = "TreasureChest";
        // A rare value of 2 gives the sprite name "TreasureChest00_2".
        spriteName += string.Format("00_{0}", (int)rare);
        sprite.spriteName = spriteName;


        // The oldest icon is dropped before the new one is added, so the list never holds more
        // than twelve.
        if (droppedTreasureIconList.Count + 1 > MAX_SHOW_DROPPED_TREASURE_ICON)
        {
            // 先頭の一つ削除
            UISprite top = droppedTreasureIconList[0];
            Destroy(top.gameObject);
            droppedTreasureIconList.RemoveAt(0);
        }

        float moveTime = 0.2f;
        // 後ろに下げてずらす
        if (droppedTreasureIconList.Count > 0)
        {
            // Each existing icon moves right by the new icon's width, leaving the new icon at the
            // prefab's own position. This assumes all icons share one width.
            int sizeX = sprite.width;

            foreach (UISprite item in droppedTreasureIconList)
            {
                float newPosX;
                newPosX = item.transform.localPosition.x + sizeX;

                if (animation)
                {
                    iTween.MoveTo(item.gameObject, iTween.Hash("x", newPosX, "time", moveTime, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
                }
                else
                {
                    item.transform.localPosition = new Vector3(newPosX, item.transform.localPosition.y, item.transform.localPosition.z);
                }
            }
        }

        droppedTreasureIconList.Add(sprite);

        if (animation)
        {
            // With animation on, the new icon grows from almost zero to full scale over the same
            // 0.2 seconds as the shift.
            sprite.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            iTween.ScaleTo(sprite.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", moveTime, "islocal", true));
        }
    }

    public void ResetDroppedTreasureIcon()
    {
        if (droppedTreasureIconList.Count > 0)
        {
            foreach (UISprite item in droppedTreasureIconList)
            {
                // Each icon's whole GameObject is destroyed before the list is emptied.
                Destroy(item.gameObject);
            }
            droppedTreasureIconList.Clear();
        }
    }

    void OnDestroy()
    {
        droppedTreasureIconList = null;
        droppedTreasureIconPref = null;
    }
}
