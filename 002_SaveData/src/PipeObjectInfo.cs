/*
 * Holds one pipe's direction, monster group ID and rate as read-only values. The group's master
 * data is looked up once, in the constructor through MonsterGroupMasterManager, so later reads of
 * monsterGroupData do no lookup.
 */
using UnityEngine;

public class PipeObjectInfo
{

    private string _direction;
    private string _monsterGroupID;
    private int _rate;

    private MonsterGroupMasterData _monsterGroupData;

    public PipeObjectInfo(string d, string groupID, int r)
    {
        _direction = d;
        _monsterGroupID = groupID;
        _rate = r;

        _monsterGroupData = MonsterGroupMasterManager.GetInstance().GetMasterData(groupID);
    }

    public string direction { get { return _direction; } }
    public string monsterGroupID { get { return _monsterGroupID; } }
    public int rate { get { return _rate; } }

    public MonsterGroupMasterData monsterGroupData { get { return _monsterGroupData; } }
}
