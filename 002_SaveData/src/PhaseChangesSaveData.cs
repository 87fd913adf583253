/*
 * Plain record for one phase change: its master ID, turn, skill, value figures, two status buffs,
 * chance, permanence, item ID, and an effect prefab with its animation.
 */
using UnityEngine;

public class PhaseChangesSaveData
{
	public string masterID;
	public int turn;
	public string skillID;
	public int value;
	public int valueBlur;
	public int valuePar;
	public BaseStatusInfo buffStatus;
	public BaseStatusInfo buffStatusPar;
	public int probability;
	public bool isPermanence;
	public string actualItemID;
	public string effectPrefName;
	public string effectAnimName;
	
	/// <summary>
	/// Probability starts at 100, while every other field starts at zero, false or null.
	/// </summary>
	public PhaseChangesSaveData()
	{
		this.masterID = null;
		this.turn = 0;
		this.skillID = null;
		this.value = 0;
		this.valueBlur = 0;
		this.valuePar = 0;
		this.buffStatus = null;
		this.buffStatusPar = null;
		this.probability = 100;
		this.isPermanence = false;
		this.actualItemID = null;
		this.effectPrefName = null;
		this.effectAnimName = null;
	}
}
