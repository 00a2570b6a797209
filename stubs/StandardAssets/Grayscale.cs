// Stand-in for Standard Assets' Grayscale image effect: holds how grey the camera image is (0..1).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : MonoBehaviour
    {
        public float _EffectAmount;
    }
}
