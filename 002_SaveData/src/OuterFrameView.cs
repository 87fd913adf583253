/*
 * Shows exactly one of two frame objects: afterObject when isAfter is true, otherwise
 * beforeObject.
 */
using UnityEngine;

public class OuterFrameView : MonoBehaviour
{
	[SerializeField]
	private GameObject beforeObject = null;
	
	[SerializeField]
	private GameObject afterObject = null;

	public void UpdateOuterFrame( bool isAfter )
	{
		beforeObject.SetActive( !isAfter );
		afterObject.SetActive( isAfter );
	}
}
