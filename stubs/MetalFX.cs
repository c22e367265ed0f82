// Stand-in for the 2DxFX metal shader effect: its enabled flag is all that the game uses.
using UnityEngine;

public class _2dxFX_MetalFX : MonoBehaviour
{
}
