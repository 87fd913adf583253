/*
 * On Start, a coroutine splits the configured delay into four equal waits. Between them it unloads
 * all asset bundles, then unused resources, then forces a garbage collection, and finally loads
 * the configured scene by name. With the default delay of 1.0, each wait is 0.25 seconds, so the
 * reload begins about one second after Start.
 */
using UnityEngine;
using System.Collections;

public class ReloadSceneController : MonoBehaviour {

	[SerializeField]
	private string reloadSceneName = "druyoro";
	[SerializeField]
	private float delay = 1.0f;
	
	void Start () {
		StartCoroutine(ReloadScene());
	}
	
	private IEnumerator ReloadScene(){
		
        Debug.LogWarning("@@@ *** ReloadSceneController.ReloadScene ***");

		yield return new WaitForSeconds(delay / 4f);
		
        DRAssetBundleManager.GetInstance().UnloadAll(true);

        yield return new WaitForSeconds(delay / 4f);
		
        Resources.UnloadUnusedAssets();

        yield return new WaitForSeconds(delay / 4f);

        System.GC.Collect();

        yield return new WaitForSeconds(delay / 4f);

        Application.LoadLevel(reloadSceneName);
	}
}
