// Stand-in for Unity's standard-assets blur image effect (UnityStandardAssets.ImageEffects): a
// renderer effect, so here a plain component holding its shader.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public Shader blurShader;
    }
}
