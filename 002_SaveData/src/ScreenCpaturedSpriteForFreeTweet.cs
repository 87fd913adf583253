/// <summary>
/// フリーつぶやき用の画面キャプチャー. 画面全体を screen.png に保存する.
/// </summary>
public class ScreenCpaturedSpriteForFreeTweet : ScreenCpaturedSprite
{
}
