// What the menu scene holds for online play through Photon (rooms, room list, robots), as the host builds it.
using System;
using UnityEngine;

public static class OnlineScene
{
    public static void Menu(SceneBuilder b)
    {
    }
}
