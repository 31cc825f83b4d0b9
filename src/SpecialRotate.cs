/*
 * Abstract base for rotation strategies, holding an accumulated specialRotated vector and an
 * ExecuteOrder, with setup, horizontal and vertical up/down rotation hooks for subclasses.
 */
using UnityEngine;

public abstract class SpecialRotate
{
    public Vector3 specialRotated = Vector3.zero;
    public ExecuteOrder executeOrder;

    public abstract void initTransfomrAndScript(ExecuteOrder executeOrderPara);
    public abstract void specialInit();
    public abstract void setHorizenSpecialRotate();
    public abstract void setVerticalRotateBySpecialUpward();
    public abstract void setVerticalRotateBySpecialDownward();
}
