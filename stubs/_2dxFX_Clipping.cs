// Stand-in for the _2dxFX_Clipping sprite effect: it keeps the clip amounts the game sets.
using UnityEngine;

public class _2dxFX_Clipping : MonoBehaviour
{
    public float _ClipUp;
}
