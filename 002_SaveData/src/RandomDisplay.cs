using UnityEngine;

/// <summary>
/// Hides its object at Start with a chance of (100 - percentage)%. Example: 50 shows it half the
/// time, 0 always hides it, 100 never hides it.
/// </summary>
public class RandomDisplay : MonoBehaviour {

	public int value = 0;
	public int percentage = 50;

	// Use this for initialization
	void Start () {

		// 1 - 100の数字をランダムに取得
		value = Random.Range(1, 101);
		
		// 設置した数字がランダム数値より小さければ非表示
		if (value > this.percentage)
		{
			this.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
