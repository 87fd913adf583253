// Stand-in for NGUI's UIRoot: marks the top of a UI tree.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
