// What the menu scene holds for local (GameKit) and Game Center play and the on-screen debug panel, as the host
// builds it.
using System;
using UnityEngine;

public static class LocalScene
{
    public static void Menu(SceneBuilder b)
    {
    }
}
