/// <summary>
/// ダンジョン一覧で押されたボタン (TowerSelectBtns) のダンジョン. 通常のダンジョンではロックダンジョンの項目は空.
/// </summary>
public class SelectedDungeonInfo
{
    public string id;
    public string lockDungeonKey;
    public int lockDungeonLevel;
    public int lockDungeonPlayCount;
    public long craftKey;
    public bool isYamanote;
    // 同じダンジョンで集めたロックダンジョンのキー (1件以上ある時はレベル選択を表示する)
    public string[] collectLockDungeonKeyArray;
    // 押されたボタンのラベル (レベル選択の表示位置に使う)
    public UILabel targetLabel;
}
