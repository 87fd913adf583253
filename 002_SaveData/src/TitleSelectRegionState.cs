using UnityEngine;

/// <summary>
/// タイトル - 地域選択.
/// </summary>
// TitleState
// └ TitleSelectRegionState
// 　├ TitleSelectRegionIdleState (地域選択ダイアログ)
// 　└ TitleSelectRegionSelectedState
public class TitleSelectRegionState : StateMachine
{
	// 選択された地域
	private RegionInfo.eRegion _selectedRegion;

	public RegionInfo.eRegion selectedRegion
	{
		get { return _selectedRegion; }
		set { _selectedRegion = value; }
	}

	protected override void EvStateEnter()
	{
		ChangeSubState("TitleSelectRegionIdleState");
	}

	/// <summary>
	/// 戻るボタン. 戻るボタンはタイトルの待機中から開いた時だけ表示される.
	/// </summary>
	public void ReturnPreviousState()
	{
		ChangeState("TitleIdleState");
	}
}
