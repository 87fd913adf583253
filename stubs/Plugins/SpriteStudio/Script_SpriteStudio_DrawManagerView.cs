// Stand-in for SpriteStudio's draw manager view: the render queue its animations are drawn at.
using UnityEngine;
using Library_SpriteStudio;

public class Script_SpriteStudio_DrawManagerView : MonoBehaviour
{
	public DrawManager.KindDrawQueue KindRenderQueueBase = DrawManager.KindDrawQueue.TRANSPARENT;
	public int OffsetDrawQueue;

	// Made when the view first draws (at the end of a frame).
	public DrawManager.ArrayListMeshDraw ArrayListMeshDraw;

	public void RenderQueueSet(DrawManager.KindDrawQueue kind, int offset)
	{
		KindRenderQueueBase = kind;
		OffsetDrawQueue = offset;
		if (ArrayListMeshDraw != null) {
			ArrayListMeshDraw.OffsetDrawQueue = offset;
		}
	}

	void LateUpdate()
	{
		if (ArrayListMeshDraw == null) {
			ArrayListMeshDraw = new DrawManager.ArrayListMeshDraw();
		}
		ArrayListMeshDraw.OffsetDrawQueue = OffsetDrawQueue;
	}
}
