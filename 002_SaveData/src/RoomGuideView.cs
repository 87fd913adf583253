/*
 * Guide overlay that asks the room controller to remove it when closed, and can copy objects into
 * itself so they keep their screen position and size.
 */
using UnityEngine;

public class RoomGuideView : MonoBehaviour
{
    public void OnCloseGuide()
    {
        RoomViewController.GetInstance().RemoveGuide();
    }

    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The clone keeps the original's world position, and dividing the lossy scales keeps its world
    /// size: an original at world scale 2 under this view at 0.5 gets local scale 4.
    /// </summary>
    public GameObject AddObject(GameObject original)
    {
        GameObject go = GameObject.Instantiate(original) as GameObject;
        go.transform.parent = this.transform;
        go.transform.position = original.transform.position;
        go.transform.localScale = new Vector3(original.transform.lossyScale.x / this.transform.lossyScale.x,
                                              original.transform.lossyScale.y / this.transform.lossyScale.y,
                                              original.transform.lossyScale.z / this.transform.lossyScale.z);
        // 親のScaleを見て位置決定するがZがおかしくなる為、ここで判定する
        Vector3 position = go.transform.localPosition;
        position.z = -1;
        go.transform.localPosition = position;
        return go;
    }
}
