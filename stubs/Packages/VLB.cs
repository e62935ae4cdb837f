// Stand-in for the Volumetric Light Beam package: the beam's colour settings on the flashlight.
using UnityEngine;

namespace VLB
{
    public class VolumetricLightBeam : MonoBehaviour
    {
        public bool trackChangesDuringPlaytime;
        public bool colorFromLight = true;
        public Color color = Color.white;
    }
}
