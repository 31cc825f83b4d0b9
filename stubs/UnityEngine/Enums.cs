// Stand-in for Unity's small enums (UnityEngine): SendMessageOptions, Space, FogMode, CameraClearFlags, WrapMode, ...
namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public enum Space { World = 0, Self = 1 }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    /// <summary>
    /// Unity's LightType also has an area light value, which this stub does not.
    /// </summary>
    public enum LightType { Spot = 0, Directional = 1, Point = 2 }
}
