using UnityEngine;

public class BigRewardDemoText : MonoBehaviour
{
	public UILabel lb;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// lb must be assigned in the inspector; the label is written directly.
	/// </summary>
	public void setText (string str)
	{
		lb.text = str;
	}
}
