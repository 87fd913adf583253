/*
 * Each time the object is enabled, waits delayTime seconds and then repeatedly clones the first
 * prefab in child under parent. Each clone is placed at a random x and y within plus or minus
 * childXPosOffsetRange, is destroyed after destoryTime seconds, and the next spawn waits
 * spawnInterval seconds.
 */
using UnityEngine;
using System.Collections;

public class MarisaBossEffect00 : MonoBehaviour {
	public GameObject[] child;
	public int childAmount;
	public float spawnInterval;
	public float destoryTime;
	public float delayTime;
	public float childXPosOffsetRange = 10.0f;
	public GameObject parent;

	void OnEnable(){
		StartCoroutine( "SpawnChild0" );
	}

	// Update is called once per frame
	void Update () {
	}

	IEnumerator SpawnChild0 () {
		yield return new WaitForSeconds (delayTime);

		for (int i = 1; i < childAmount; i++) {
			GameObject spawnObjcet = child[0];
			GameObject spawnedChild = NGUITools.AddChild (parent, spawnObjcet);
			Destroy (spawnedChild, destoryTime);
			spawnedChild.transform.localPosition = new Vector3(Random.Range(-1.0f*childXPosOffsetRange, childXPosOffsetRange), 
			                                                  Random.Range(-1.0f*childXPosOffsetRange, childXPosOffsetRange), 
			                                                  0.0f);
			yield return new WaitForSeconds (spawnInterval);
		}
	}
}
