// Stand-in for NGUI's UIAtlas: an empty atlas (no art).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
