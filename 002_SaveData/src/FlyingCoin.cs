/*
 * Each time it is enabled, it spawns copies of coinObject under parent one at a time and removes
 * each copy destoryTime seconds after it appears.
 */
using UnityEngine;
using System.Collections;

public class FlyingCoin : MonoBehaviour {



    //最大生成個数
    public int coinAmount;


    //生成するオブジェクト
    public GameObject coinObject;

    //生成した時の親オブジェクト
    public GameObject parent;

    //生成時間
    public float spawnInterval;

    public float destoryTime;

    void OnEnable() {

        StartCoroutine("SpawnChild0");



    }

    //生成
    private IEnumerator SpawnChild0()
    {
        // The loop starts at 1, so a coinAmount of 10 spawns 9 coins, spawnInterval seconds apart.
        // Enabling it again starts another run.
        for (int i = 1; i < coinAmount; i++)
        {
            GameObject spawnedChild = NGUITools.AddChild(parent, coinObject);

            // The template may be inactive, so each copy is switched on.
            spawnedChild.SetActive(true);

            Destroy(spawnedChild, destoryTime);

            yield return new WaitForSeconds(spawnInterval);
        }
    }



    
}
