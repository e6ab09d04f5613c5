// Stand-ins for the camera's blur and fog image effects. The renderer is not rebuilt, so they only
// carry the enabled switch that CameraUnderwaterEffects sets.
using UnityEngine;

public class Blur : MonoBehaviour
{
}

public class GlobalFog : MonoBehaviour
{
}
