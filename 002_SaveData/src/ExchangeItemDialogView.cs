/*
 * Confirmation dialog for exchanging one item for another. Initialize stores the yes and no
 * callbacks and looks up two ids in equipment or item master data: the present shown to the player
 * and the item paid. It fills the labels and greys out Yes when too few of the paid item are
 * owned. Initialize must run before either button is pressed, since the buttons invoke the stored
 * callbacks.
 */
using System;
using UnityEngine;


public class ExchangeItemDialogView : MonoBehaviour 
{
    [SerializeField]
    UILabel m_PresentItemName;

    [SerializeField]
    UILabel m_ExchangeItemName;

    [SerializeField]
    UISprite m_ExchangeItemIcon;
    
    [SerializeField]
    UILabel m_ExchangeItemRequiredCount;
    
    [SerializeField]
    UILabel m_ExchangeItemOwnedCount;

    [SerializeField]
    private GameObject m_YesButton;
    
    private Action m_OnYesCallback;
    private Action m_OnNoCallback;

    
    public void Initialize(ExchangeItemMasterData exchangeItemData, Action onYesCallback, Action onNoCallback) 
    {
        m_OnYesCallback = onYesCallback;
        m_OnNoCallback = onNoCallback;
        
        string presentItemName;
        // An id may refer to equipment or to an ordinary item. ExcuteIsEquipment picks which
        // master table to read, and the same split is repeated below for the paid item.
        if (EventSequenceFunctions.GetInstance().ExcuteIsEquipment(exchangeItemData.showPresentItemId)) {
            EquipmentsMasterData equipMasData = EquipmentsMasterManager.GetInstance().GetMasterData(exchangeItemData.showPresentItemId);
            presentItemName = equipMasData.GetLocalizedName();
        } else {
            ItemMasterData itemMasData = ItemMasterManager.GetInstance().GetMasterData(exchangeItemData.showPresentItemId);
            presentItemName = itemMasData.GetLocalizedName();
        }
        // The localized format string receives the present's name as its first argument.
        m_PresentItemName.text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_ItemShop_010"), presentItemName);
        
        string exchangeItemName, exchangeItemSpriteName;
        if (EventSequenceFunctions.GetInstance().ExcuteIsEquipment(exchangeItemData.exchangeItemId)) {
            EquipmentsMasterData equipMasData = EquipmentsMasterManager.GetInstance().GetMasterData(exchangeItemData.exchangeItemId);

            exchangeItemName = equipMasData.GetLocalizedName();
            exchangeItemSpriteName = equipMasData.icon;
        } else {
            ItemMasterData itemMasData = ItemMasterManager.GetInstance().GetMasterData(exchangeItemData.exchangeItemId);

            exchangeItemName = itemMasData.GetLocalizedName();
            exchangeItemSpriteName = itemMasData.icon;
        }
        m_ExchangeItemName.text = exchangeItemName;
        m_ExchangeItemIcon.spriteName = exchangeItemSpriteName;
        m_ExchangeItemRequiredCount.text = exchangeItemData.exchangeItemCount.ToString();
        
        // The owned count comes from EventSequenceFunctions and is shown through a localized
        // format string.
        var ownedItemCount = EventSequenceFunctions.GetInstance().GetOwnedItemCount(exchangeItemData.exchangeItemId);
        m_ExchangeItemOwnedCount.text = string.Format(LocalizedStringManager.GetInstance().getLocalizedString("UI_ItemShop_006"), ownedItemCount.ToString());

        // With 5 required, owning 3 disables Yes while owning 5 leaves it enabled. Nothing here
        // re-enables the button later.
        if (ownedItemCount < exchangeItemData.exchangeItemCount) {
            DisableYesButton();
        }
    }
    
    private void DisableYesButton() 
    {
        GameUIUtility.SetDisableButton(m_YesButton, false, 0.3f);
    }

    public void OnYesButton() 
    {
        // A disabled Yes returns before the sound and the callback, so m_OnYesCallback runs only
        // when ownership was sufficient at Initialize.
        if (!GameUIUtility.IsEnabledButton(m_YesButton)) return;
        DRAudioManager.GetInstance().PlaySE("system_button_possitive");
        m_OnYesCallback();
    }

    public void OnNoButton() 
    {
        // No has no enabled check, so it always plays the sound and invokes the stored callback.
        DRAudioManager.GetInstance().PlaySE("system_button_negative");
        m_OnNoCallback();
    }
}
