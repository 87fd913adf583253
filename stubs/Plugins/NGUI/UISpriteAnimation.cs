// Stand-in for NGUI's UISpriteAnimation: a sprite flip-book, switched on and off by enabled.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
}
