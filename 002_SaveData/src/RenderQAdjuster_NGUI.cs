/*
 * On Start only, sets this object's UIPanel to the starting render queue and depth of the UIPanel
 * on rootObject's parent plus the configured offsets. For example, a queue of 3000 with an offset
 * of 10 gives 3010. Later changes to the parent panel are not followed.
 */
using UnityEngine;

public class RenderQAdjuster_NGUI : MonoBehaviour
{

    public GameObject rootObject;
    public int renderQueueOffset;
    public int depthOffset;

	// Use this for initialization
	void Start () 
    {
        UIPanel panel = rootObject.transform.parent.GetComponent<UIPanel>();

        int rootRenderQueue = panel.startingRenderQueue;
        int rootDepth = panel.depth;

        UIPanel thisPanel = GetComponent<UIPanel>();
        thisPanel.startingRenderQueue = rootRenderQueue + this.renderQueueOffset;
        thisPanel.depth = rootDepth + this.depthOffset;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
