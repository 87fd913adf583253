/// <summary>
/// ロックダンジョンの呪文共有用の画面キャプチャー. 画面全体を screen.png に保存する.
/// </summary>
public class ScreenCpaturedSpriteForLockedDungen : ScreenCpaturedSprite
{
}
