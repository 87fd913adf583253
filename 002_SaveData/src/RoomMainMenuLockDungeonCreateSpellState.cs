/*
 * Creates a gift spell for the lock dungeon selected on the parent state and saves it. After a
 * one-frame wait it refreshes the server time, creates the spell and decrypts it back to JSON.
 * When the parsed status is 0 it consumes the spell, records history, passes name, spell and
 * rarity to the event functions, rewrites the save entry and starts the playable event. An empty
 * result, a null parse or a non-zero status ends silently and leaves this state where it is.
 */
using LitJson;
using System.Collections;
using UnityEngine;

public class RoomMainMenuLockDungeonCreateSpellState : StateMachine
{
	protected override void EvStateEnter()
	{
		StartCoroutine(CreateSpellRequest());
	}

	protected override void EvStateExit()
	{
	}

	private IEnumerator CreateSpellRequest()
	{
		yield return new WaitForSeconds(Time.deltaTime);
		RoomMainMenuLockDungeonState parent = GetParentStateMachine() as RoomMainMenuLockDungeonState;
		SelectedLockDungeonInfo info = parent.selectedLockDungeonInfo;
		PlayerParamsManager.GetInstance().UpdateUnixTime(delegate
		{
			double serverTime = PlayerParamsManager.GetInstance().GetServerTime();
			Debug.Log("RoomMainMenuLockDungeonCreateSpellState CreateSpellRequest createDate:" + serverTime);
			// info.dungeonID must be numeric, since int.Parse throws otherwise. The cast truncates
			// the server time to whole seconds.
			string text = InAppPurchasePlugin.CreateGiftSpell(RegionInfo.Region, int.Parse(info.dungeonID), info.level, (int)serverTime);
			if (!string.IsNullOrEmpty(text))
			{
				string text2 = InAppPurchasePlugin.DecryptoGiftSpell(RegionInfo.Region, text);
				if (!string.IsNullOrEmpty(text2))
				{
					// Double quotes are turned into single quotes before the LitJson parse.
					text2 = text2.Replace("\"", "'");
					LockDungeonData lockDungeonData = JsonMapper.ToObject<LockDungeonData>(text2);
					if (lockDungeonData != null)
					{
						if (lockDungeonData.status == 0)
						{
							InAppPurchasePlugin.ConsumeGiftSpell(RegionInfo.Region, text);
							string key = DungeonsMasterData.ConvDungeonIdFromLockDungeonId(lockDungeonData.dungeonID);
							DungeonsMasterData masterData = DungeonsMasterManager.GetInstance().GetMasterData(key);
							// Expiration offset from the dungeon's rarity and master expiry,
							// floored to a whole number. It is added to createDate for the saved
							// value.
							double num = Mathf.Floor((float)lockDungeonData.GetExpirationDate(masterData.rare, masterData.dungeonExpireDate));
							LockDungeonHistoryMasterManager.GetInstance().AddHistory(lockDungeonData.createDate, lockDungeonData.folkCraftKey, lockDungeonData.dungeonID, lockDungeonData.level);
							EventSequenceFunctions.GetInstance().lockDungeonName = info.name;
							EventSequenceFunctions.GetInstance().FormatSpell(text);
							EventSequenceFunctions.GetInstance().lockDungeonRare = info.rare;
							EventSequenceFunctions.GetInstance().isLockDungeonCastAll = false;
							// The saved entry is the old entry data, the spell and the expiry time
							// joined by "|", with newlines removed. For example, data D, spell S,
							// createDate 1000 and offset 86400 give "D|S|87400".
							string text3 = info.strdata + "|" + text + "|" + (lockDungeonData.createDate + num).ToString();
							text3 = text3.Replace("\n", string.Empty);
							SaveDataManager.GetInstance().PlayerParams.lockDungeonList[info.dataIndex] = text3;
							PlayerParamsManager.GetInstance().Save();
							parent.ChangePlayableEventState();
						}
					}
				}
			}
		});
	}
}
