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
	// The arguments as the component serializes them, so that a copy made by Instantiate has them: each key with
	// its kind and its place in the array of that kind.
	[SerializeField] string[] keys = new string[0];
	[SerializeField] string[] metadatas = new string[0];
	[SerializeField] int[] indexes = new int[0];
	[SerializeField] float[] floats = new float[0];
	[SerializeField] bool[] bools = new bool[0];
	[SerializeField] Vector3[] vector3s = new Vector3[0];
	[SerializeField] string[] strings = new string[0];
	iTween mTween;

	public Dictionary<string, object> Values
	{
		get {
			Dictionary<string, object> values = new Dictionary<string, object>();
			for (int i = 0; i < keys.Length; i++) {
				switch (metadatas[i]) {
				case "float": values[keys[i]] = floats[indexes[i]]; break;
				case "bool": values[keys[i]] = bools[indexes[i]]; break;
				case "Vector3": values[keys[i]] = vector3s[indexes[i]]; break;
				default: values[keys[i]] = strings[indexes[i]]; break;
				}
			}
			return values;
		}
		set {
			List<string> k = new List<string>(), m = new List<string>(), s = new List<string>();
			List<int> index = new List<int>();
			List<float> f = new List<float>();
			List<bool> b = new List<bool>();
			List<Vector3> v = new List<Vector3>();
			foreach (KeyValuePair<string, object> kv in value) {
				k.Add(kv.Key);
				if (kv.Value is bool) {
					m.Add("bool");
					index.Add(b.Count);
					b.Add((bool)kv.Value);
				}
				else if (kv.Value is Vector3) {
					m.Add("Vector3");
					index.Add(v.Count);
					v.Add((Vector3)kv.Value);
				}
				else if (kv.Value is float || kv.Value is int || kv.Value is double) {
					m.Add("float");
					index.Add(f.Count);
					f.Add(System.Convert.ToSingle(kv.Value));
				}
				else {
					m.Add("string");
					index.Add(s.Count);
					s.Add(System.Convert.ToString(kv.Value));
				}
			}
			keys = k.ToArray();
			metadatas = m.ToArray();
			indexes = index.ToArray();
			floats = f.ToArray();
			bools = b.ToArray();
			vector3s = v.ToArray();
			strings = s.ToArray();
		}
	}

	void Start()
	{
		Play();
	}

	public void Play()
	{
		Stop();
		Hashtable args = new Hashtable();
		foreach (KeyValuePair<string, object> kv in Values) {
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
