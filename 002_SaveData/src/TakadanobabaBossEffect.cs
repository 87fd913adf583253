/*
 * Plays a timed burst of effect objects. Enabling the component starts five coroutines that clone
 * entries of child under parent and destroy each clone destoryTime seconds later. Entries 0 and 1
 * start at once and entries 2 and 3 after groupSpawnInterval, each repeating at spawnInterval.
 * Entry 4 appears twice after twice groupSpawnInterval, once on each side, so child must hold at
 * least five entries.
 */
using UnityEngine;
using System.Collections;

public class TakadanobabaBossEffect : MonoBehaviour {

	public GameObject[] child;
	public int childAmount;
	public float spawnInterval;
	public float spawnInterval2;
	public float groupSpawnInterval;
	public float destoryTime;
	public GameObject parent;
	public float penguinPosOffset;

	void OnEnable()
	{
		// Each enable starts a fresh set of the five coroutines.
		StartCoroutine("SpawnChild0");
		StartCoroutine("SpawnChild1");
		StartCoroutine("SpawnChild2");
		StartCoroutine("SpawnChild3");
		StartCoroutine("SpawnChild4");
	}
	
	// Update is called once per frame
	void Update () {

	}

    IEnumerator SpawnChild0()
    {
        // n runs from 1 while below childAmount, so each repeating coroutine spawns childAmount -
        // 1 clones: 4 gives 3, and 1 or less gives none.
        int n = 1;
        while( n < childAmount )
        {
			GameObject spawnObjcet = child[0];
            GameObject spawnedChild = NGUITools.AddChild(parent, spawnObjcet);
            // 遅延時間込みで破棄処理を呼ぶ
            Destroy(spawnedChild, destoryTime);
            yield return new WaitForSeconds(spawnInterval);
            n++;
        }
    }
	
    IEnumerator SpawnChild1()
    {
        int n = 1;
        while( n < childAmount )
        {
			GameObject spawnObjcet = child[1];
            GameObject spawnedChild = NGUITools.AddChild(parent, spawnObjcet);
            // 遅延時間込みで破棄処理を呼ぶ
            Destroy(spawnedChild, destoryTime);
            yield return new WaitForSeconds(spawnInterval);
            n++;
        }
    }
	
    IEnumerator SpawnChild2()
    {
		yield return new WaitForSeconds(groupSpawnInterval);
        int n = 1;
        while( n < childAmount )
        {
			GameObject spawnObjcet = child[2];
            GameObject spawnedChild = NGUITools.AddChild(parent, spawnObjcet);
            // 遅延時間込みで破棄処理を呼ぶ
            Destroy(spawnedChild, destoryTime);
            yield return new WaitForSeconds(spawnInterval);
            n++;
        }
    }
	
    IEnumerator SpawnChild3()
    {
		yield return new WaitForSeconds(groupSpawnInterval);
        int n = 1;
        while( n < childAmount )
        {
			GameObject spawnObjcet = child[3];
            GameObject spawnedChild = NGUITools.AddChild(parent, spawnObjcet);
            // 遅延時間込みで破棄処理を呼ぶ
            Destroy(spawnedChild, destoryTime);
            yield return new WaitForSeconds(spawnInterval);
            n++;
        }
    }
	
    IEnumerator SpawnChild4()
    {
		yield return new WaitForSeconds(groupSpawnInterval * 2);
        
        		
		GameObject spawnObjcet = child[4];
		GameObject spawnedChild = NGUITools.AddChild(parent, spawnObjcet);
		// The first clone lands right of centre, with x between 25 and 25 + penguinPosOffset and y
		// between -penguinPosOffset and 0.
		spawnedChild.transform.localPosition = new Vector3(Random.Range(25.0f,25.0f+penguinPosOffset),Random.Range(penguinPosOffset * -1,0.0f),0);
		// 遅延時間込みで破棄処理を呼ぶ
		Destroy(spawnedChild, destoryTime);
	
		yield return new WaitForSeconds(spawnInterval2);
	
		GameObject spawnedChild2 = NGUITools.AddChild(parent, spawnObjcet);
		// The second clone, spawnInterval2 seconds later, is mirrored by a negative x scale and
		// placed left, with x between -25 - penguinPosOffset and -25.
		spawnedChild2.transform.localScale = new Vector3(-1.0f,1.0f,1.0f);
		spawnedChild2.transform.localPosition = new Vector3(Random.Range(-25.0f+penguinPosOffset*-1,-25.0f),Random.Range(penguinPosOffset * -1,0.0f),0);
		// 遅延時間込みで破棄処理を呼ぶ
		Destroy(spawnedChild2, destoryTime);
    }
	
}
