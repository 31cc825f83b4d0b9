// Stand-in for Photon PUN 1.x's RPC attribute: marks the methods a PhotonView may call by name.
using System;

[AttributeUsage(AttributeTargets.Method)]
public class RPC : Attribute
{
}
