/*
 * Raises ObObjectEnabled or ObObjectDisabled through MelteRen, passing the object's name wrapped
 * in double quotes.
 */
using UnityEngine;

public class QUABERENLuaTriggerer : MonoBehaviour {
	private void OnEnable(){
		MelteRen.GetInstance().RaiseEvent( "ObObjectEnabled", new object[] { "\""+gameObject.name+"\"" } );
	}

	private void OnDisable(){
		MelteRen.GetInstance().RaiseEvent( "ObObjectDisabled", new object[] { "\""+gameObject.name+"\"" } );
	}
}
