/*
 * Once at start, sets this object's UIPanel depth relative to the UIPanel on topObject's parent: a
 * parent depth of 10 with additionalDepthValue 2 gives 12.
 */
using UnityEngine;

public class PanelDepthAdjuster : MonoBehaviour 
{
	public	GameObject	topObject;
	public	int		additionalDepthValue;
	
	private	int		parentObjectPanelDepth;
	private	GameObject	parentObject;

	// Use this for initialization
	void Start () 
	{
		parentObject	      = topObject.transform.parent.gameObject;
		parentObjectPanelDepth = parentObject.GetComponent<UIPanel>().depth;

		var panel			= GetComponent<UIPanel>();
		panel.depth			= parentObjectPanelDepth + additionalDepthValue;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
