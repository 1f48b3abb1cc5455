// Stand-in for Thinksquirrel CShake (Thinksquirrel.CShake.CameraShake). Camera shake is a renderer
// effect: the calls are accepted and no camera moves.
using UnityEngine;

namespace Thinksquirrel.CShake
{
    public class CameraShake : MonoBehaviour
    {
        /// <summary>Shakes every camera that has a CameraShake (nothing to draw here).</summary>
        public static void ShakeAll() { }
    }
}
