// Stand-in for Unity's standard image effects: renderer effects, so here only behaviours that are
// switched on or off.
namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : UnityEngine.MonoBehaviour { }
    public class ColorCorrectionCurves : UnityEngine.MonoBehaviour { }
    public class SunShafts : UnityEngine.MonoBehaviour { }
    public class GlobalFog : UnityEngine.MonoBehaviour { }
}
