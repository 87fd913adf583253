/*
 * Each time the object is enabled it spawns copies of the first child prefab under parent every
 * spawnInterval, each destroyed after destoryTime. When isenemy is set it also tweens itself
 * toward the target position after timeToStart.
 */
using UnityEngine;
using System.Collections;

public class ReimuBossEffect00 : MonoBehaviour {
	public GameObject[] child;
	public int childAmount;
	public float spawnInterval;
	public float groupSpawnInterval;
	public float destoryTime;
	public GameObject parent;
	public float penguinPosOffset;
	public float targetPosX;
	public float targetPosY;
	public float timeToTarget;
	public float timeToStart;
	public bool isenemy;

	// Use this for initialization
	void OnEnable () {
		StartCoroutine ("SpawnChild0");
		if (!isenemy) {
			return;
		}
		iTween.MoveTo
			(gameObject, iTween.Hash("X", targetPosX,
			                         "Y", targetPosY,
			                         "time", timeToTarget,
			                         "delay", timeToStart,
			                         "easeType", "easeInQuart"));
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator SpawnChild0(){
		// n starts at 1, so childAmount 5 spawns 4 copies, with a wait of spawnInterval after each
		// one.
		for(int n = 1;n < childAmount;n++){
			GameObject spawnObjcet = child[0];
			GameObject spawnedChild = NGUITools.AddChild (parent,spawnObjcet);
			Destroy (spawnedChild,destoryTime);
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
