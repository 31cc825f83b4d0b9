// Stand-in for EZ GUI's Rect3D: a rectangle in 3D space given by three corners.
using UnityEngine;

public struct Rect3D
{
    Vector3 topLeft;
    Vector3 topRight;
    Vector3 bottomLeft;

    public void FromPoints(Vector3 tl, Vector3 tr, Vector3 bl)
    {
        topLeft = tl;
        topRight = tr;
        bottomLeft = bl;
    }

    public void MultFast(Matrix4x4 matrix)
    {
        topLeft = matrix.MultiplyPoint3x4(topLeft);
        topRight = matrix.MultiplyPoint3x4(topRight);
        bottomLeft = matrix.MultiplyPoint3x4(bottomLeft);
    }
}
