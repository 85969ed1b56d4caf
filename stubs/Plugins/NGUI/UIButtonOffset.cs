// Stand-in for NGUI's UIButtonOffset: no hover/press offset without input events.
using UnityEngine;

public class UIButtonOffset : MonoBehaviour
{
}
