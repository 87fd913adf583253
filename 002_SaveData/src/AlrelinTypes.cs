/// <summary>
/// Each value equals its constant's name. LOCKDUNGEON and YAMATE also appear in
/// AlrelinMenuActionType with identical strings, so the string alone doesn't tell which set it came
/// from.
/// </summary>
public static class AlrelinFunctionActionType {
    public const string NONE = "NONE";
    public const string GOLD = "GOLD";
    public const string PLAY = "PLAY";
    public const string SOKO = "SOKO";
    public const string EQUIP = "EQUIP";
    public const string ENHANCE = "ENHANCE";
    public const string SELL = "SELL";
    public const string KIFU = "KIFU";
    public const string RANKING = "RANKING";
    public const string KINGDEVILEVT = "KINGDEVILEVT";
    public const string KINGDEVIL = "KINGDEVIL";
    public const string EVENTDUNGEON = "EVENTDUNGEON";
    public const string LOCKDUNGEON = "LOCKDUNGEON";
    public const string YAMATE = "YAMATE";
    public const string HARAHERI = "HARAHERI";
    public const string ITEMSHOP = "ITEMSHOP";
    public const string BUY = "BUY";
}

/// <summary>
/// NONE is 0, so an unset int field reads as NONE.
/// </summary>
public static class AlrelinFunctionType {
    public const int NONE = 0;
    public const int MENU = 1;
    public const int OTHER = 2;
}

/// <summary>
/// Each value equals its constant's name.
/// </summary>
public static class AlrelinMenuActionType {
    public const string NONE = "NONE";
    public const string SCHEDULE = "SCHEDULE";
    public const string MONSTER = "MONSTER";
    public const string SET_EQUIP = "SET_EQUIP";
    public const string MEMORY = "MEMORY";
    public const string JALNOTOR = "JALNOTOR";
    public const string MOVIE = "MOVIE";
    public const string CUSTOMIZEROOM = "CUSTOMIZEROOM";
    public const string OPTION = "OPTION";
    public const string LOCKDUNGEON = "LOCKDUNGEON";
    public const string LOCKDUNGEONSEARCH = "LOCKDUNGEONSEARCH";
    public const string YAMATE = "YAMATE";
    public const string GOTITLE = "GOTITLE";
    public const string STAMPSHEET = "STAMPSHEET";
    public const string SEARCHINFO = "SEARCHINFO";
}

/// <summary>
/// As in AlrelinFunctionType, NONE is 0 and matches an unset int.
/// </summary>
public static class AlrelinMenuType {
    public const int NONE = 0;
    public const int DEFAULT = 1;
    public const int SOKO = 2;
}
