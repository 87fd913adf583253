/*
 * At start, sets the material render queue of this object and of its direct children, but not
 * deeper descendants, to _RenderQueue, which is 4000 unless overridden.
 */
using UnityEngine;

public class RenderFrontThanNGUI : MonoBehaviour 
{
	[SerializeField]
	private int 			_RenderQueue = 4000;

	// Use this for initialization
	void Start () {
		if(GetComponent<Renderer>() != null && GetComponent<Renderer>().material != null)
		{
						GetComponent<Renderer>().material.renderQueue = _RenderQueue;
						Transform	tHis		= this.transform;
						for(int i = 0; i < tHis.childCount; i++)
						{
								Transform	tChild		= tHis.GetChild(i);	
								GameObject	childObj	= tChild.gameObject;
								Renderer	childComp	= childObj.GetComponent<Renderer>();
								if(childComp != null)
								{
										childComp.material.renderQueue = _RenderQueue;
								}
						}

				}
	}
		
	/// <summary>
	/// Only stores the value, so it has an effect only if called before Start runs.
	/// </summary>
	public void SetRenderQueue(int val)	
	{
		_RenderQueue = val;
	}

}
