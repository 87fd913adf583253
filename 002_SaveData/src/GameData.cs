/// <summary>
/// Serializable ID-and-rate pairs for dungeon gold, monster groups and treasure contents; monster
/// entries also carry an isSingle flag.
/// </summary>
[System.Serializable]
public struct DungeonsGoldInfo {
    public string goldID;
    public float rate;
}

[System.Serializable]
public struct MonsterGroupData {
    public string monsterID;
    public float rate;
    public bool isSingle;
}

[System.Serializable]
public struct TreasureContentsData {
    public string contentsID;
    public float rate;
}
