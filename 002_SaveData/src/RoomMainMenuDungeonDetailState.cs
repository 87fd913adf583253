/*
 * Parent state of the dungeon detail screen, holding the values its substates share: the chosen
 * special key type, the key name and consume count, the description text and the server connect
 * time. Entry starts the transition substate, exit destroys the detail view, and
 * ReturnPreviousState goes to the list state name that RoomState recorded.
 */
using UnityEngine;


public class RoomMainMenuDungeonDetailState : StateMachine
{
    public enum eSpecialDungeounKeyType
    {
        Key,
        Kakera,
        SuperPharaoh,
    }
    /// <summary>
    /// 特別な鍵用のダンジョンを選択する
    /// </summary>
    private eSpecialDungeounKeyType _selectedDungeounKeyType = eSpecialDungeounKeyType.Kakera;
    /// <summary>
    /// Defaults to Kakera; the special key state overwrites it with Key, Kakera or SuperPharaoh
    /// before going to connect.
    /// </summary>
    public eSpecialDungeounKeyType selectedDungeounKeyType
    {
        get{ return _selectedDungeounKeyType; }
        set{ _selectedDungeounKeyType = value; }
    }

    /// <summary>
    /// ダンジョンに入るときに減らす特別な鍵用のダンジョンの名前
    /// </summary>
    private string _selectedDungeonKeyName;
    public string selectedDungeonKeyName
    {
        get{ return _selectedDungeonKeyName; }
        set{ _selectedDungeonKeyName = value; }
    }
    
    /// <summary>
    /// ダンジョンに入るときに減らす>特別な鍵の数
    /// </summary>
    private int _selectedDungeonKeyConsumeCount;
    public int selectedDungeonKeyConsumeCount
    {
        get{ return _selectedDungeonKeyConsumeCount; }
        set{ _selectedDungeonKeyConsumeCount = value; }
    }

    /// <summary>
    /// ダンジョン詳細説明
    /// </summary>
    private string _dungeonDetailDescription;
    public string dungeonDetailDescription
    {
        get { return _dungeonDetailDescription; }
        set { _dungeonDetailDescription = value; }
    }

    /// <summary>
    /// サーバと接続した時の時間.
    /// </summary>
    private long _connectTime;
    /// <summary>
    /// Set by the connect state from the server time after UpdateUnixTime completes.
    /// </summary>
    public long connectTime
    {
        get { return _connectTime; }
        set { _connectTime = value; }
    }

	public RoomMainMenuDungeonDetailState()
	{
	}
	
    protected override void EvStateEnter()
    {
        this.ChangeSubState("RoomMainMenuDungeonDetailTransitionState");
    }

    protected override void EvStateExit()
    {
        RoomViewController.GetInstance().DestroyDungeonDetailView();
    }

    public void ReturnPreviousState()
    {
        ChangeState(RoomState.GetInstance().previousDungeonListStateName);
    }
}
