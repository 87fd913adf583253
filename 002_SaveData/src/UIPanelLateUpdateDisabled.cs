using UnityEngine;

public class UIPanelLateUpdateDisabled : MonoBehaviour {
    void Awake()
    {
		UIPanel uip = this.gameObject.GetComponent<UIPanel> ();
		// Requires a UIPanel on the same object. The flag is cleared before the panel's first
		// update.
		uip.isAnimate = false;
    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
