/*
 * Builds a trap tile's runtime state from its TrapMasterManager entry. HP and turn count start at
 * the master values, and the state starts as Idle.
 */
using UnityEngine;

public class TileTrapInfo : TileObjectInfo
{

    public enum eState
    {
        Idle,
        Active,
        Used,
        Invalid,
    }

    private TrapMasterData _master;
    public TrapMasterData master { get { return _master; } }

    public int currentHP;

    public int currentTurn;

    public bool isHidden;

    public eState state;

    private string _floorTrapID;
    public string floorTrapID { get { return _floorTrapID; } }

    public TileTrapInfo(string objID, string fID, string hidden)
        : base(objID)
    {

        _master = TrapMasterManager.GetInstance().GetMasterData(objID);

        currentHP = master.hp;

        currentTurn = master.turn;

        if (string.IsNullOrEmpty(hidden))
        {
            // An empty or null hidden string means the master data decides whether the trap starts
            // hidden.
            isHidden = master.isHidden;
        }
        else
        {
            // bool.Parse accepts only "True" or "False", in any case, and throws on any other
            // non-empty text.
            isHidden = bool.Parse(hidden);
        }

        state = eState.Idle;

        // Any fID that already contains "Trap" is kept unchanged; otherwise it gets the prefix, so
        // "5" becomes "Trap_5".
        if (fID.Contains("Trap"))
        {
            _floorTrapID = fID;
        }
        else
        {
            _floorTrapID = string.Format("Trap_{0}", fID);
        }
    }
}
