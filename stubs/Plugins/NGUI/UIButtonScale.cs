// Stand-in for NGUI's UIButtonScale: no hover/press scaling without input events.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
