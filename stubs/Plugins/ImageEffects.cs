// Stand-ins for the camera post effects of UnityStandardAssets.ImageEffects and MorePPEffects: a renderer's part,
// not rebuilt. Each is a behaviour whose `enabled` CameraMotor switches.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour { }
    public class MotionBlur : MonoBehaviour { }
    public class ContrastEnhance : MonoBehaviour { }
    public class EdgeDetection : MonoBehaviour { }
    public class ColorCorrectionCurves : MonoBehaviour { }
}

namespace MorePPEffects
{
    public class Lens : MonoBehaviour { }
}
