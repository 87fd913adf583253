/*
 * Holds references to the continue screen's parts. Start and Update do nothing.
 */
using UnityEngine;

public class ContinueView : MonoBehaviour
{
	public GameObject overlay;
	public GameObject riceBallObj;
	public GameObject selectWindow;
	public GameObject flash;

	void Start()
	{
	}

	void Update()
	{
	}
}
