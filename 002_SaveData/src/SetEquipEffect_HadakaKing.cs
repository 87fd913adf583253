/*
 * After waiting delayTime seconds, slides targetObject left by stepSize every changeTime seconds,
 * stepCount times: 3 steps of 10 move it 30 units in all. currentPos is overwritten at each step.
 */
using UnityEngine;
using System.Collections;

public class SetEquipEffect_HadakaKing : MonoBehaviour {

	public	GameObject	targetObject;
	public	float		changeTime;
	public	float		delayTime;
	public	int		stepCount;
	public	float		stepSize;
	public	Vector3 currentPos;

	// Use this for initialization
	void Start () 
	{
		StartCoroutine("StartAnimation");
	}

	IEnumerator StartAnimation()
	{
		yield return new WaitForSeconds(delayTime);

		for(int i = 0; i < stepCount; i++)
		{
			currentPos 	= targetObject.transform.localPosition;
			currentPos.x 	= currentPos.x - stepSize;
			targetObject.transform.localPosition= currentPos;
			yield return new WaitForSeconds(changeTime);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
