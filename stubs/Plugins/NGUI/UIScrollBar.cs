// Stand-in for NGUI's UIScrollBar: the bar of a scroll view, with its alpha and end-of-drag callback.
public class UIScrollBar : UISlider
{
	public delegate void OnDragFinished();

	public float alpha = 1f;
	public OnDragFinished onDragFinished;
}
