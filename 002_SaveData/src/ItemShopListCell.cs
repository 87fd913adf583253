/*
 * Builds shop list entries. ItemShopListCellData carries one entry's display values and, for items
 * bought with another item instead of gold, an ExchangeItemInfo. ItemShopListCell renders that
 * data through UpdateCellData and turns touches into tap and long-press callbacks. OnPress records
 * where a press starts, Update accumulates hold time while the finger stays near that point, and a
 * release close to the start counts as a tap. UpdateGpTextColor, given the player's gold, starts
 * or stops the price blink for gold items the player cannot afford.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemShopListCellData
{
    public string itemID;
    public string itemName;
    public string iconName;
    public bool isNew;

    /// <summary>
    /// An entry is an exchange item exactly when exchangeItemInfo is set; the price panel, icon and
    /// blink behaviour switch on this.
    /// </summary>
    public bool IsExchangeItem()
    {
        return exchangeItemInfo != null;
    }

    public string GetContentsSelectedKey()
    {
        // Key identifying the entry for selection: the exchange master id for exchange items,
        // otherwise the item id.
        return IsExchangeItem() ? exchangeItemInfo.exchangeItemMasterData.id : itemID;
    }

    public int rare;
    public int price;

    public long sortValue;

    public bool isEnable;

    public ExchangeItemInfo exchangeItemInfo;

    /// <summary>
    /// Holds the exchange master data plus either item or equipment master data, depending on which
    /// constructor ran.
    /// </summary>
    public class ExchangeItemInfo
    {
        private ItemMasterData m_ItemMasterData;
        private EquipmentsMasterData m_EquipmentsMasterData;

        public ExchangeItemInfo(ExchangeItemMasterData _exchangeItemMasterData, ItemMasterData _itemMasterData)
        {
            exchangeItemMasterData = _exchangeItemMasterData;
            m_ItemMasterData = _itemMasterData;
        }

        public ExchangeItemInfo(ExchangeItemMasterData _exchangeItemMasterData, EquipmentsMasterData _equipmentsMasterData)
        {
            exchangeItemMasterData = _exchangeItemMasterData;
            m_EquipmentsMasterData = _equipmentsMasterData;
        }

        public ExchangeItemMasterData exchangeItemMasterData
        {
            get;
            private set;
        }

        public string GetIconName()
        {
            // Uses the item master icon when one was given, otherwise the equipment master icon.
            return m_ItemMasterData == null ? m_EquipmentsMasterData.icon : m_ItemMasterData.icon;
        }
    }
}

public class ItemShopListCell : MonoBehaviour
{
    [SerializeField]
    private UISprite _iconSprite;
    [SerializeField]
    private UISprite _rareSprite;
    [SerializeField]
    private UISprite _newIconSprite;
    [SerializeField]
    private UILabel _nameLabel;
    [SerializeField]
    private UILabel _priceLabel;

    [SerializeField]
    private UISprite _exchangeItemIconSprite;
    [SerializeField]
    private UILabel _exchangeItemCountLabel;

    [SerializeField]
    private GameObject _GoldItemInfo;
    [SerializeField]
    private GameObject _ExchangeItemInfo;

    [SerializeField]
    private float _tapHoldThreshold = 5f;
    [SerializeField]
    private float _longPressTime = 0.5f;

    private Vector2 _startTouchPosition;
    private Vector2 _currentTouchPosition;
    private float _newAnimTimer;
    private float _pressTime;
    private bool _hasNotEnoghGold;
    private int _blinkCount;
    private int _blinkLoopCount;
    private Color _defaultPriceTextColor;
    private ItemShopListCellData _cellData;
    private Action<ItemShopListCellData> _onPressCellCallback;
    private Action<ItemShopListCellData> _onLongPressCellCallback;

    public ItemShopListCellData cellData
    {
        get
        {
            return _cellData;
        }
        set
        {
            _cellData = value;
        }
    }

    public Action<ItemShopListCellData> onPressCellCallback
    {
        get
        {
            return _onPressCellCallback;
        }
        set
        {
            _onPressCellCallback = value;
        }
    }

    public Action<ItemShopListCellData> onLongPressCellCallback
    {
        get
        {
            return _onLongPressCellCallback;
        }
        set
        {
            _onLongPressCellCallback = value;
        }
    }

    void Awake()
    {
        // Captured once so UpdateGpTextColor can restore the price color after blink tweens have
        // changed it.
        _defaultPriceTextColor = _priceLabel.color;
    }

    public void UpdateCellData(ItemShopListCellData data)
    {
        // Resets animation, press and blink state so a reused cell starts fresh. Exchange entries
        // show the exchange icon and count, gold entries show the price, and each hides the other
        // panel.
        _cellData = data;

        _iconSprite.spriteName = _cellData.iconName;
        _rareSprite.spriteName = string.Format("Icon_Rarity{0}", _cellData.rare.ToString());
        _newIconSprite.gameObject.SetActive(_cellData.isNew);
        _nameLabel.text = _cellData.itemName;
        _newAnimTimer = 0f;
        _pressTime = 0f;
        _hasNotEnoghGold = false;
        _blinkCount = 0;
        _blinkLoopCount = 0;

        if (_cellData.IsExchangeItem())
        {
            _exchangeItemIconSprite.spriteName = _cellData.exchangeItemInfo.GetIconName();
            _exchangeItemCountLabel.text = string.Format("x {0}", _cellData.exchangeItemInfo.exchangeItemMasterData.exchangeItemCount.ToString());

            _GoldItemInfo.SetActive(false);
            _ExchangeItemInfo.SetActive(true);
        }
        else
        {
            _priceLabel.text = string.Format("iCoin{0}", _cellData.price.ToString());

            _GoldItemInfo.SetActive(true);
            _ExchangeItemInfo.SetActive(false);
        }
    }

    void Update()
    {
        if (_newIconSprite.gameObject.activeSelf)
        {
            _newAnimTimer = NewIcon.UpdateNewIconSprite(_newIconSprite.gameObject, _newAnimTimer, 0.25f);
        }

        // Every 20 frames while unaffordable, a 0.4 second color tween starts; the parity of the
        // blink count alternates it between red-to-faded-white and white-to-faded-red.
        if (_hasNotEnoghGold)
        {
            _blinkLoopCount++;
            if (_blinkLoopCount % 20 == 0)
            {
                QUABERENTweenColor tween = UITweener.Begin<QUABERENTweenColor>(_priceLabel.gameObject, 0.4f);
                _blinkCount++;
                if (_blinkCount % 2 == 0)
                {
                    tween.from = new Color(1f, 0f, 0f, 1f);
                    tween.to = new Color(1f, 1f, 1f, 0.5f);
                }
                else
                {
                    tween.from = new Color(1f, 1f, 1f, 1f);
                    tween.to = new Color(1f, 0f, 0f, 0.5f);
                }
                _blinkLoopCount = 0;
            }
        }

        bool hasTouch = false;
        if (Input.touchCount > 0)
        {
            _currentTouchPosition = Input.GetTouch(0).position;
            hasTouch = true;

        }

        // A start position of float.MinValue marks that no press is in progress. Hold time grows
        // only while a touch stays within _tapHoldThreshold pixels of the start, compared squared
        // (5 gives 25); moving further or lifting the finger resets it.
        if (hasTouch && _startTouchPosition.x != float.MinValue)
        {
            if ((_currentTouchPosition - _startTouchPosition).sqrMagnitude <= _tapHoldThreshold * _tapHoldThreshold)
            {
                _pressTime += Time.deltaTime;
            }
            else
            {
                ResetTouchInfo();
            }
        }
        else
        {
            ResetTouchInfo();
        }

        // Once held for _longPressTime (0.5 s by default) the long-press callback fires; resetting
        // the start ends the press, so it fires once per hold.
        if (_pressTime >= _longPressTime)
        {
            if (_onLongPressCellCallback != null)
            {
                _onLongPressCellCallback(_cellData);
            }
            ResetTouchInfo();
            _newIconSprite.gameObject.SetActive(false);
        }
    }

    public void UpdateGpTextColor(int gp)
    {
        _priceLabel.color = _defaultPriceTextColor;
        // Exchange entries never blink; a gold entry blinks when gp is below its price, e.g. gp
        // 100 against a price of 150.
        _hasNotEnoghGold = _cellData.IsExchangeItem() ? false : gp < _cellData.price;
    }

    private void ResetTouchInfo()
    {
        // Sentinel checked in Update; any distance measured from it is so large that the tap check
        // in OnPress fails.
        _startTouchPosition = new Vector2(float.MinValue, float.MinValue);
        _pressTime = 0f;
    }

    // ButtonのsendMessage経由
    private void OnPress(bool isDown)
    {
        // On press down the start is taken from the first touch; with no touch it keeps its
        // previous value.
        if (isDown)
        {
            if (Input.touchCount > 0)
            {
                _startTouchPosition = Input.GetTouch(0).position;
            }
        }
        else if ((_currentTouchPosition - _startTouchPosition).sqrMagnitude <= _tapHoldThreshold * _tapHoldThreshold)
        {
            // A release near the start counts as a tap. After a long press the start was reset to
            // the sentinel, so the distance check fails and no tap follows it.
            DRAudioManager.GetInstance().PlaySE("system_button_possitive");
            if (_onPressCellCallback != null)
            {
                _onPressCellCallback(_cellData);
            }
            _newIconSprite.gameObject.SetActive(false);
        }
    }
}
