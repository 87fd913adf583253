/*
 * Each frame this records the pointer's world position through the room's first look camera and
 * animates the new icon. On release, an enabled button that moved less than the threshold hides
 * its new icon, plays a sound and passes its sprite name to the collection view's callback.
 */
using UnityEngine;

public class SetEquipCollectionContentsBtn : MonoBehaviour
{
    public GameObject newIcon;
    public System.Action onCloseCallback = null;
    public UISprite spr;

	public bool isEnabled = false;
	Vector3 _touchStartPos;
	Vector3 _touchOldPos;
	float _newAnimTimer = 0f;
	float _tapHoldThreshold = 0.01f;
	
    void Start ()
    {
		_tapHoldThreshold = 0.02f;
    }
	
    void Update ()
	{
		if( RoomViewController.GetInstance() != null )
			_touchOldPos = RoomViewController.GetInstance().lookTarget[0].ScreenToWorldPoint(Input.mousePosition);
		_newAnimTimer = NewIcon.UpdateNewIconSprite( newIcon, _newAnimTimer, 0.5f );
    }
	
	void OnPress( bool isDown ) {
		
		string matchID = spr.spriteName;
		
		if ( isDown ) {
			_touchStartPos = RoomViewController.GetInstance().lookTarget[0].ScreenToWorldPoint(Input.mousePosition);
			return;
		}
		
		if ( !isEnabled )
			return;
		
		// Movement of 0.02 world units or more since the press counts as a drag, not a tap.
		if ( Vector3.Distance( _touchStartPos, _touchOldPos ) >= _tapHoldThreshold )
			return;

       
        if (RoomViewController.GetInstance().GetSetEquipCollectionView().onIconClickedCallback == null) return;
        
        

        newIcon.SetActive(false);
        DRAudioManager.GetInstance().PlaySE("system_button_possitive");
        

        RoomViewController.GetInstance().GetSetEquipCollectionView().onIconClickedCallback(matchID);
	}
	
}
