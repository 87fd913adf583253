/*
 * Provides phase-change master records through a lazily created singleton. A lookup converts the
 * enum value to its name and searches an optional added data object first, then falls back to the
 * object loaded from Resources. A found record is copied and its six text fields are passed
 * through the localization manager. LoadMasterData must be called before any lookup that reaches
 * the base object.
 */
using UnityEngine;

public class PhaseChangeMasterManager
{
	private static PhaseChangeMasterManager instance;

	private PhaseChangeMasterDataObject masterDataObject;

	private PhaseChangeMasterDataObject masterDataObjectAdd;

	public PhaseChangeMasterManager()
	{
	}

	public static PhaseChangeMasterManager GetInstance()
	{
		if (instance == null)
		{
			instance = new PhaseChangeMasterManager();
		}
		return instance;
	}

	public void LoadMasterData()
	{
		masterDataObject = Resources.Load<PhaseChangeMasterDataObject>("ScriptableObject/PhaseChange/PhaseChangeMasterDataObject");
	}

	/// <summary>
	/// Storing null removes the override, and every lookup then goes straight to the base object.
	/// </summary>
	public void SetMasterDataObjectAdd(PhaseChangeMasterDataObject obj)
	{
		masterDataObjectAdd = obj;
	}

	public PhaseChangeMasterData GetMasterData(PhaseChangeMasterData.ePhaseChange phaseChange)
	{
		// Unity's overloaded != also treats a destroyed object as missing, so in that case the
		// lookup skips to the base data.
		PhaseChangeMasterData phaseChangeMasterData = ((!(masterDataObjectAdd != null)) ? null : masterDataObjectAdd.GetMasterData(phaseChange.ToString()));
		if (phaseChangeMasterData == null)
		{
			phaseChangeMasterData = masterDataObject.GetMasterData(phaseChange.ToString());
			if (phaseChangeMasterData == null)
			{
				Debug.LogError("PhaseChangeMasterManager GetMasterData masterData is null. phaseChange:" + phaseChange);
				// Callers receive null when neither object has the name and must check for it.
				return null;
			}
		}
		// Localized strings are written onto this new instance, not onto the record held by the
		// data object, so the asset's keys stay unchanged between calls.
		PhaseChangeMasterData phaseChangeMasterData2 = new PhaseChangeMasterData(phaseChangeMasterData);
		phaseChangeMasterData2.name = LocalizedStringManager.GetInstance().getLocalizedString(phaseChangeMasterData2.name, true);
		phaseChangeMasterData2.description = LocalizedStringManager.GetInstance().getLocalizedString(phaseChangeMasterData2.description, true);
		phaseChangeMasterData2.disableText = LocalizedStringManager.GetInstance().getLocalizedString(phaseChangeMasterData2.disableText, true);
		phaseChangeMasterData2.removeText = LocalizedStringManager.GetInstance().getLocalizedString(phaseChangeMasterData2.removeText, true);
		phaseChangeMasterData2.firstDescription = LocalizedStringManager.GetInstance().getLocalizedString(phaseChangeMasterData2.firstDescription, true);
		phaseChangeMasterData2.updateText = LocalizedStringManager.GetInstance().getLocalizedString(phaseChangeMasterData2.updateText, true);
		return phaseChangeMasterData2;
	}
}
