/*
 * Destroys its own GameObject once autoDestroyInterval seconds, three by default, have passed
 * after Start.
 */
using System.Collections;
using UnityEngine;

public class AutoDestroyUIComponent : MonoBehaviour
{
	[SerializeField]
	private float autoDestroyInterval = 3f;

	private void Start()
	{
		StartCoroutine(ExeAutoDestroy());
	}

	private IEnumerator ExeAutoDestroy()
	{
		yield return new WaitForSeconds(autoDestroyInterval);
		Object.Destroy(base.gameObject);
	}
}
