// Level4, the battle scene, as the host builds it (see Scenes).
using System;
using UnityEngine;

public static class Battle4
{
    public static void Build(SceneBuilder b)
    {
    }
}
