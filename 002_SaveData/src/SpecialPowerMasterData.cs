/*
 * Serializable record holding one special power's time, attack, resistance, accuracy and luck
 * values.
 */
using UnityEngine;
using System;


#region Data
[Serializable]
public class SpecialPowerMasterData
{
	public float time;
	public int attack;
	public float resistance;
	public int accuracy;
	public int luck;
}
#endregion Data
