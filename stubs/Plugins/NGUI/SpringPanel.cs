// Stand-in for NGUI's SpringPanel: springs a panel's position to a target, moving its clip region along, then calls onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	bool mRunning;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel[] found = go.GetComponents<SpringPanel>();
		SpringPanel sp = found.Length > 0 ? found[0] : go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.mRunning = true;
		sp.enabled = true;
		return sp;
	}

	public void Cancel()
	{
		mRunning = false;
		enabled = false;
	}

	void Update()
	{
		if (!mRunning) {
			return;
		}
		Vector3 before = transform.localPosition;
		// This uses Time.deltaTime, so a time scale of zero halts the spring; NGUI's SpringPanel
		// advances on RealTime.deltaTime.
		float t = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		Vector3 after = Vector3.Lerp(before, target, t);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) {
			after = target;
		}
		transform.localPosition = after;
		UIPanel[] panels = GetComponents<UIPanel>();
		if (panels.Length > 0) {
			Vector2 co = panels[0].clipOffset;
			co.x -= after.x - before.x;
			co.y -= after.y - before.y;
			panels[0].clipOffset = co;
		}
		foreach (UIScrollView sv in GetComponents<UIScrollView>()) {
			sv.UpdateScrollbars(false);
		}
		if (done) {
			mRunning = false;
			enabled = false;
			if (onFinished != null) {
				onFinished();
			}
		}
	}
}
