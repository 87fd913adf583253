using UnityEngine;


public class RoomMainMenuDungeonListState : StateMachine
{
    protected const int RAY_DISTANCE = 10;

	public RoomMainMenuDungeonListState()
	{
	}
	
    protected override void EvStateEnter()
    {
        string gameObjectName = base.gameObject.name;

        if(!RoomViewController.GetInstance().IsMainMenuActive())
        {
            RoomViewController.GetInstance().SetActiveMainMenu(true);
        }
        
        if (!RoomViewController.GetInstance().IsExistDungeonListObject())
        {
            RoomViewController.GetInstance().AddDungeonListMenu(true, gameObjectName, RoomState.GetInstance().onPressMainManuButtonAnchorPosOffsetPosition);
        }
        else
        {
            RoomViewController.GetInstance().SetActiveDungeonListView(true);
        }
        RoomViewController.GetInstance().GetDungeonListView().SetOnPressButtonCallback(RoomState.GetInstance().OnPressDungeonListButton);
    }

    protected override void EvStateExit()
    {
    }

    private void Update()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray ray = RoomViewController.GetInstance().lookTarget[0].ScreenPointToRay(Input.mousePosition);
#if UNITY_EDITOR
                Debug.DrawRay(ray.origin, ray.direction * RAY_DISTANCE, Color.blue, 0.25f);
#endif
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(ray, out hit, RAY_DISTANCE))
                {
                    GameObject hitObj = hit.collider.gameObject;
                    if (hitObj.name == "BlockCollision")
                    {
                        ReturnPreviousState();
                    }
                }
            }
        }
    }
    
    protected virtual void ReturnPreviousState()
    {
        RoomViewController.GetInstance().GetDungeonListView().SetOnPressButtonCallback(null);
        RoomViewController.GetInstance().DestroyDungeonListMenu(true, false);
        ChangeState("RoomMainMenuIdleState");
    }

    protected void PressDungeonListButtonAction()
    {
        RoomViewController.GetInstance().ResetDuckSignal();
    }

    public virtual void EvOnPressDungeonListButton(EventContext context)
    {
        PressDungeonListButtonAction();
        RoomViewController.GetInstance().GetDungeonListView().SetOnPressButtonCallback(null);
        RoomViewController.GetInstance().SetActiveMainMenu(false);
        RoomViewController.GetInstance().SetActiveDungeonListView(false);
        RoomState.GetInstance().previousDungeonListStateName = base.gameObject.name;

        ChangeState("RoomMainMenuDungeonDetailState");
    }

    /**
     * Escキーを押した場合の処理.
     */ 
    public void EvPressEscapeKey()
    {
        ReturnPreviousState();
    }
}
