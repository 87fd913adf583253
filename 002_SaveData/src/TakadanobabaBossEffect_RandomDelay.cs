/*
 * On start, waits a random time between spawnTimingMin and spawnTimingMax, then adds one
 * bombEffect under parent.
 */
using UnityEngine;
using System.Collections;

public class TakadanobabaBossEffect_RandomDelay : MonoBehaviour {

	public GameObject bombEffect;
	public GameObject parent;
	public float spawnTimingMin;
	public float spawnTimingMax;
	
	// Use this for initialization
	void Start () {
		StartCoroutine("SpawnBomb");
	}
	
    IEnumerator SpawnBomb()
    {
		float spawnTiming = Random.Range (spawnTimingMin, spawnTimingMax);
        yield return new WaitForSeconds( spawnTiming );
        NGUITools.AddChild(parent, bombEffect);
    }
}
