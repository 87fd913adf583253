/*
 * Holds eight base stats as Unity-serialized protected fields behind read-only properties, so
 * outside code can only read them and values change only through the constructor or derived
 * classes.
 */
using UnityEngine;

/// <summary>
/// 基本ステータス（HP・攻撃・防御・素早さ・命中・運・ガード・魔力）
/// </summary>
[System.Serializable]
public class BaseStatusInfo {
	[SerializeField]
	protected int _hp;
	[SerializeField]
	protected int _atk;
	[SerializeField]
	protected int _def;
	[SerializeField]
	protected int _speed;
	[SerializeField]
	protected int _accuracy;
	[SerializeField]
	protected int _luck;
	[SerializeField]
	protected int _guard;
	[SerializeField]
	protected int _magic;

	public BaseStatusInfo() {
	}

	/// <summary>
	/// guard and magic default to 0, so callers that pass only six values get zero for both.
	/// </summary>
	public BaseStatusInfo(int h, int at, int df, int spd, int acc, int lck, int gd = 0, int mgc = 0) {
		_hp = h;
		_atk = at;
		_def = df;
		_speed = spd;
		_accuracy = acc;
		_luck = lck;
		_guard = gd;
		_magic = mgc;
	}

	public int hp { get { return _hp; } }
	public int atk { get { return _atk; } }
	public int def { get { return _def; } }
	public int speed { get { return _speed; } }
	public int accuracy { get { return _accuracy; } }
	public int luck { get { return _luck; } }
	public int guard { get { return _guard; } }
	public int magic { get { return _magic; } }
}
