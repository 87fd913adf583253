/*
 * Places one icon per enabled match equipment in a three-column grid and counts those found in the
 * player's set-equip history. Found icons are enabled and drawn in full color, while the rest
 * become black silhouettes. Afterwards it sizes the background and gives the scroll manager the
 * placed count.
 */
using System.Linq;
using UnityEngine;



public class SetEquipCollectionContentsView : MonoBehaviour
{
	public UISprite bg;
	
	int _currentMatchEquipmentCount = 0;
	public int currentMatchEquipmentCount
	{
		get { return _currentMatchEquipmentCount; }
	}
	
	int _maxMatchEquipmentCount = 0;
	public int maxMatchEquipmentCount
	{
		get { return _maxMatchEquipmentCount; }
	}
	
	public void Initialize()
	{
		_currentMatchEquipmentCount = 0;
		_maxMatchEquipmentCount = 0;

		var data = EquipmentsMasterManager.GetInstance().GetMatchEquipmentDataArray()
			.Where(x => DRMasterManager.GetInstance().IsEnableMatchEquipmentId(x.matchID))
			.ToArray();

		for( int i = 0,l = data.Length;i < l; i++ ) {
			string id = data[i].matchID;

			GameObject   go  = RoomViewController.GetInstance().GetSetEquipCollectionObject( id );
			if( go != null ) {
				SetEquipCollectionContentsBtn script = go.GetComponent<SetEquipCollectionContentsBtn>();
				
				// The index counts placed icons rather than data entries, so a missing object
				// leaves no gap. For example, index 4 is column 1, row 1, at x 264 and y -200.
				int index = _maxMatchEquipmentCount;

				go.transform.localScale = new Vector3( 6.0f, 6.0f, 6.0f );
				
				float cx = (float)(64) + ( 200 * Mathf.Floor( index % 3 ));
				float cy = - 200 * Mathf.Floor( index / 3 );

				go.transform.localPosition = new Vector3( cx, cy, 0.0f );

				script.spr.spriteName = id;
				script.spr.MakePixelPerfect();
				
				bool isNew = false;
				
				if( SaveDataManager.GetInstance().PlayerParams.checkSetEquipHistory( id ) == true ) {
					script.isEnabled = true;
					this.SetColor( go, false );
					
					isNew = !SaveDataManager.GetInstance().PlayerParams.checkSetEquipChecked( id );
					
					_currentMatchEquipmentCount++;
					
				} else {
					script.isEnabled = false;
					this.SetColor( go, true );
				}
				
				script.newIcon.SetActive( isNew );
				
				// Only the first 15 icons are activated here.
				if( index < 15 ) {
					go.SetActive( true );
				}
				
				++_maxMatchEquipmentCount;
			} else {
				Debug.LogWarning("SetEquipCollectionContentsView Initialize Contents is null. id:"+id);
			}
		}

		//背景描画
		bg.height = 24 + 40 * (int)Mathf.Floor(_maxMatchEquipmentCount / 3);
		//下スペースの追加
		bg.height += 40;
		
		base.gameObject.GetComponent<SetEquipScrollManager>().activeChildNum = _maxMatchEquipmentCount;
	}

	public void SetColor( GameObject target, bool isSiluet = false ) {
		
		Color c = QUABERENTweenColor.GetColor( target );
		
		float v = 1.0f;
		
		if( isSiluet )
			v = 0.0f;
		
		c.r = v;
		c.g = v;
		c.b = v;
		c.a = 1.0f;

		// Only direct children are recolored, and the target's own color is left unchanged.
		foreach (Transform child in target.transform) {
			var x = child.gameObject;
			QUABERENTweenColor.SetColor(x, c);
		}
	}

	public void Dispose() {
	}
}
