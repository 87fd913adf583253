/// <summary>
/// UIPanel.startingRenderQueue に使う描画順. ガイドは村のUIより前、ダイアログ (4060) より後ろに描く.
/// </summary>
public enum POST_DEPTH
{
	MENU_GUIDE = 4000,
	HELP_GUIDE = 4010,
}
