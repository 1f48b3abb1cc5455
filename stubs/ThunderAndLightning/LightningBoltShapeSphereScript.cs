// Stand-in for Digital Ruby's Thunder and Lightning (DigitalRuby.ThunderAndLightning.LightningBoltShapeSphereScript):
// a lightning effect component that only holds its settings (set by the host as in the inspector); nothing is drawn.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class LightningBoltShapeSphereScript : MonoBehaviour
    {
        public float Radius;
        public int Generations;
        public float ChaosFactor;
    }
}
