// Stand-in for Unity Standard Assets (ImageEffects): the camera effects' settings; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public enum TweakMode34 { Basic = 0, Complex = 1 }
    public enum HDRBloomMode { Auto = 0, On = 1, Off = 2 }
    public enum BloomScreenBlendMode { Screen = 0, Add = 1 }
    public enum SunShaftsResolution { Low = 0, Normal = 1, High = 2 }
    public enum ShaftsScreenBlendMode { Screen = 0, Add = 1 }

    /// <summary>
    /// Like SunShafts and GlobalFog, only settings with the library's defaults, while the Standard
    /// Assets versions derive from PostEffectsBase and draw in OnRenderImage.
    /// </summary>
    public class BloomAndFlares : MonoBehaviour
    {
        public TweakMode34 tweakMode = TweakMode34.Complex;
        public BloomScreenBlendMode screenBlendMode = BloomScreenBlendMode.Add;
        public HDRBloomMode hdr = HDRBloomMode.Auto;
        public float sepBlurSpread = 1.5f;
        public float bloomIntensity = 1f;
        public float bloomThreshold = 0.5f;
        public int bloomBlurIterations = 2;
    }

    public class SunShafts : MonoBehaviour
    {
        public SunShaftsResolution resolution = SunShaftsResolution.Normal;
        public ShaftsScreenBlendMode screenBlendMode = ShaftsScreenBlendMode.Screen;
        public Transform sunTransform;
        public int radialBlurIterations = 2;
        public Color sunColor = Color.white;
        public Color sunThreshold = new Color(0.87f, 0.74f, 0.65f);
        public float sunShaftBlurRadius = 2.5f;
        public float sunShaftIntensity = 1.15f;
        public float maxRadius = 0.75f;
    }

    public class GlobalFog : MonoBehaviour
    {
        public bool distanceFog = true;
        public bool useRadialDistance;
        public bool heightFog = true;
        public float height = 1f;
        public float heightDensity = 2f;
        public float startDistance;
        public Shader fogShader;
    }

    // Turns its object around the up axis at a steady speed (degrees per second).
    public class SelfRotate : MonoBehaviour
    {
        public float speed = 10f;

        void Update()
        {
            transform.Rotate(0f, speed * Time.deltaTime, 0f);
        }
    }
}
