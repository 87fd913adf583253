/// <summary>
/// Holds the four save-data keys for the dungeon spell guide flags. Its static constructor runs
/// before any key is first read and adds every missing key to the player's guide dictionary with
/// value 0, so lookups such as guide[key] in the state classes find an entry.
/// </summary>
public static class DungeonSpellGuide
{
    static DungeonSpellGuide()
    {
        SaveDataManager savedData = SaveDataManager.GetInstance();

        string[] keys =
        {
            UseDungeonSpellKey,
            SearchForDungeonSpellKey,
            ShareDungeonSpell1Key,
            ShareDungeonSpell2Key
        };

        foreach (var key in keys)
        {
            if (!savedData.PlayerParams.guide.ContainsKey(key))
            {
                savedData.PlayerParams.guide.Add(key, 0);
            }
        }
    }

    public static string UseDungeonSpellKey { get { return "use_dungeon_spell"; } }
    public static string SearchForDungeonSpellKey { get { return "search_for_dungeon_spell"; } }
    public static string ShareDungeonSpell1Key { get { return "share_dungeon_spell1"; } }
    public static string ShareDungeonSpell2Key { get { return "share_dungeon_spell2"; } }
}
