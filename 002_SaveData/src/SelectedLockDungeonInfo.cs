/*
 * Plain data holders for a selected lock dungeon and for a pending deletion, each carrying its
 * index into a data list; neither has behavior.
 */
using UnityEngine;

public class SelectedLockDungeonInfo
{
    public string dungeonID;
    public string name;
    public string strdata;
    public int level;
    public int rare;
    public int dungeonExpireDate;

    public int dataIndex;
}

public class SelectedLockDungeonDeleteInfo
{
    public string name;
    public int level;

    public int dataIndex;
    public int deleteIndex;
}
