/// <summary>
/// State that, on entry, has the Lua context dispatch the title debug-menu request event; its exit
/// does nothing.
/// </summary>
public class TitleDebugMenuState : StateMachine
{
	protected override void EvStateEnter()
	{
		PlayShowDebugMenuEvent();
	}

	protected override void EvStateExit()
	{
	}

	private void PlayShowDebugMenuEvent()
	{
		MelteRen.GetInstance().luaContext.doString("DispatchEvent('TitleEvent.title_show_debug_menu_request')");
	}
}
