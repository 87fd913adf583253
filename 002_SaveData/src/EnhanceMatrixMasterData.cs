/// <summary>
/// Holds seven stat values given to the constructor and exposes them through get-only properties,
/// so outside code cannot change them after construction. _guard and _arrowGuard are protected,
/// which leaves them reachable from derived classes.
/// </summary>
public class EnhanceMatrixMasterData
{
	private int _hp;
	private int _atk;
	private int _def;
	private int _speed;
	private int _accuracy;
	private int _luck;
	protected int _guard;
	protected int _arrowGuard;
	private int _breakrate;
	
	public EnhanceMatrixMasterData(int h, int at, int df, int spd, int acc, int lck, int gd)
	{
		this._hp = h;
		this._atk = at;
		this._def = df;
		this._speed = spd;
		this._accuracy = acc;
		this._luck = lck;
		this._guard = gd;
	}

	public int hp
	{
		get
		{
			return this._hp;
		}
	}
	
	public int atk
	{
		get
		{
			return this._atk;
		}
	}
	
	public int def
	{
		get
		{
			return this._def;
		}
	}

	public int speed
	{
		get
		{
			return this._speed;
		}
	}
	
	public int accuracy
	{
		get
		{
			return this._accuracy;
		}
	}
	
	public int luck
	{
		get
		{
			return this._luck;
		}
	}
	
	public int guard
	{
		get
		{
			return this._guard;
		}
	}
}
