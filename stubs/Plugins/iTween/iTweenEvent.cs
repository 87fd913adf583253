// Stand-in for iTween's event component: a named tween whose kind and arguments come with the object; plays when it starts or on Play.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
	public enum TweenType
	{
		MoveTo,
		ScaleTo
	}

	public string tweenName = "";

	[SerializeField] TweenType type = TweenType.MoveTo;
	Dictionary<string, object> mValues = new Dictionary<string, object>();
	iTween mTween;

	public Dictionary<string, object> Values
	{
		get { return mValues; }
		set { mValues = value; }
	}

	void Start()
	{
		Play();
	}

	public void Play()
	{
		Stop();
		Hashtable args = new Hashtable();
		foreach (KeyValuePair<string, object> kv in mValues) {
			args[kv.Key] = kv.Value;
		}
		if (!string.IsNullOrEmpty(tweenName) && !args.ContainsKey("name")) {
			args["name"] = tweenName;
		}
		mTween = iTween.Launch(gameObject, args, type == TweenType.ScaleTo ? "scale" : "move");
	}

	public void Stop()
	{
		if (mTween != null) {
			mTween.Dispose();
			mTween = null;
		}
	}
}
