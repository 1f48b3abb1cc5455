// Stand-in for 2DxFX's disintegration sprite shader component (_2dxFX_DesintegrationFX): it only holds
// its settings; nothing is drawn.
using UnityEngine;

public class _2dxFX_DesintegrationFX : MonoBehaviour
{
    public float _Alpha = 1f;
    public float Desintegration;
    public float Seed;
}
