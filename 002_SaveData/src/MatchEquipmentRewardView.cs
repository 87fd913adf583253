/*
 * Fills the popup that shows the next equipment collection reward. Initialize looks up the next
 * MatchEquipment reward after the player's last received count. If there is one, SetNextRewardInfo
 * shows its threshold, name, icon and rarity; otherwise SetNotExistNextRewardInfo shows a fallback
 * text and hides the item widgets. OnClose plays a sound and asks the room controller to destroy
 * the view, while Close only deactivates it.
 */
using UnityEngine;

public class MatchEquipmentRewardView : MonoBehaviour {
	[SerializeField] private UILabel m_Title;
	[SerializeField] private UILabel m_NextReward;
	[SerializeField] private UILabel m_ItemName;
	[SerializeField] private UISprite m_ItemPic;
	[SerializeField] private UISprite m_ItemRarity;
	[SerializeField] private UIAtlas m_ItemAtlas ;
	[SerializeField] private UIAtlas m_EquipAtlas ;

	public void Initialize ()
	{
		m_Title.text = LocalizedStringManager.GetInstance ().getLocalizedString ("UI_MatchEquipmentReward_001");

		// なりそめの装備コレクションカウント
		int matchEquipmentCount = DRMasterManager.GetInstance ().GetMatchEquipmentCount ();
		// The reward lookup is keyed on the count already received, so the result depends on this
		// saved value.
		int lastReceiveCount = SaveDataManager.GetInstance ().PlayerParams.lastReceiveMatchEquipmentRewardCount;

		CollectionRewardMasterData nextReward = CollectionRewardMasterManager.GetInstance ().GetNextReward (
			CollectionRewardType.MatchEquipment, lastReceiveCount);

		if(nextReward != null)
		{
			SetNextRewardInfo(nextReward);
		}else
		{
			SetNotExistNextRewardInfo();
		}


	}

	public void SetNextRewardInfo(CollectionRewardMasterData reward)
	{
		// The localized format's placeholder receives the collection count needed for this reward.
		m_NextReward.text = string.Format (
			LocalizedStringManager.GetInstance ().getLocalizedString ("UI_MatchEquipmentReward_002"), 
			reward.collectionCount);

		EventSequenceFunctions nextRewardFuncs = EventSequenceFunctions.GetInstance ();


		string itemName = string.Empty;
		int rarity = 0;

		// The converted id drives the equipment check, both master lookups and the icon name
		// below.
		string id = EventSequenceFunctions.GetInstance().ConvItemId (reward.itemId);
		
		// Equipment and items come from different master tables, and each uses its own atlas,
		// which must be set before spriteName at the end.
		if (nextRewardFuncs.ExcuteIsEquipment (id)) {

			//装備品
			EquipmentsMasterData equip = EquipmentsMasterManager.GetInstance ().GetMasterData (id);
			itemName = equip.GetLocalizedName ();
			rarity = equip.rare;
			m_ItemPic.atlas = m_EquipAtlas;
			
		} else {
			//道具
			ItemMasterData item = ItemMasterManager.GetInstance ().GetMasterData (id);

			itemName = item.GetLocalizedName ();
			rarity = item.rare;
			m_ItemPic.atlas = m_ItemAtlas;
		}

		m_ItemName.text = itemName;
		m_ItemPic.spriteName = nextRewardFuncs.ExcuteGetItemIconName (id);
		// Rarity picks a sprite by suffix; for example, rare 3 gives Icon_Rarity3.
		m_ItemRarity.spriteName = "Icon_Rarity" + rarity.ToString();
	}

	public void SetNotExistNextRewardInfo()
	{
		// With the name, icon and rarity widgets hidden, the message label is moved to local y 15.
		m_NextReward.transform.SetLocalPositionY (15.0f);
		m_NextReward.text = LocalizedStringManager.GetInstance ().getLocalizedString ("UI_MatchEquipmentReward_003");

		m_ItemName.gameObject.SetActive (false);
		m_ItemPic.gameObject.SetActive (false);
		m_ItemRarity.gameObject.SetActive (false);
	}

	public void Close()
	{
		this.gameObject.SetActive (false);
	}

	public void OnClose ()
	{
		DRAudioManager.GetInstance ().PlaySE ("system_button_negative");
		RoomViewController.GetInstance ().DestroyMatchEquipmentRewardView ();
	}
}
