/// <summary>
/// チャージ中、選択式の扉（リワード専用ドア）へ向かう。扉はゴールの扉と同じく扱う（ドラッグの終点・フロアのゴール）
/// </summary>
public class GameChargePlayerSelectDoorState : GameChargePlayerGoalState
{
}
