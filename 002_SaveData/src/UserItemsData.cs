/// <summary>
/// Item Template
/// </summary>
public class UserItemsData {
    private int _hp;
    private int _atk;
    private int _def;
    private int _speed;
    private int _accuracy;
    private int _luck;
    /// <summary>
    /// Unlike the other stats, guard is protected, so subclasses can read or change it directly.
    /// </summary>
    protected int _guard;
    private bool _isTwoHanded;
    private string[] _skillIDs;
    private string _attackSEName;

    /// <summary>
    /// Arguments map in order to the fields above; no value is checked or clamped. The skill array
    /// is stored as given, not copied.
    /// </summary>
    public UserItemsData (int h, int at, int df, int spd, int acc, int lck, int gd, bool th, string[] sk, string se) {
        _hp = h;
        _atk = at;
        _def = df;
        _speed = spd;
        _accuracy = acc;
        _luck = lck;
        _guard = gd;
        _isTwoHanded = th;
        _skillIDs = sk;
        _attackSEName = se;
    }
    //装備アイテムのステータス


    public int hp {
        get {
            return this._hp;
        }
    }

    public int atk {
        get {
            return this._atk;
        }
    }

    public int def {
        get {
            return this._def;
        }
    }

    public int speed {
        get {
            return this._speed;
        }
    }

    public int accuracy {
        get {
            return this._accuracy;
        }
    }

    public int luck {
        get {
            return this._luck;
        }
    }

    public int guard {
        get {
            return this._guard;
        }
    }

    public bool isTwoHanded {
        get {
            return this._isTwoHanded;
        }
    }

    /// <summary>
    /// Returns the stored array itself, so changes made through it alter this item's skill list.
    /// </summary>
    public string[] skillIDs {
        get {
            return this._skillIDs;
        }
    }

    public string attackSEName {
        get {
            return this._attackSEName;
        }
    }
}
