// Stand-in for NGUI's UISlider: a value between 0 and 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float value;
}
