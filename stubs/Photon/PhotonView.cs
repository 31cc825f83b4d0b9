// Stand-in for Photon PUN 1.x's PhotonView: a view's id, owner and observed component; RPCs to All, the master or the local player run at once on this GameObject's [RPC] methods, RPCs to others reach nobody.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// RPCs run in process by reflection: each MonoBehaviour on this GameObject gets its first [RPC]
/// method of that name whose parameters fit, plus a PhotonMessageInfo when a trailing parameter
/// takes one.
/// </summary>
public class PhotonView : Photon.MonoBehaviour
{
    public PhotonViewID viewID = PhotonViewID.unassigned;
    public Component observed;
    public ViewSynchronization synchronization;

    public PhotonPlayer owner
    {
        get { return viewID == null ? null : viewID.owner; }
    }

    /// <summary>True for a view of the local player, and for a scene view on the master client.</summary>
    public bool isMine
    {
        get
        {
            PhotonPlayer o = owner;
            if (o == null) return PhotonNetwork.isMasterClient;
            return o == PhotonNetwork.player;
        }
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        switch (target)
        {
            case PhotonTargets.All:
            case PhotonTargets.AllBuffered:
                ExecuteLocally(methodName, parameters);
                break;
            case PhotonTargets.MasterClient:
                // On a client that is not the master, this stub drops a MasterClient RPC, where
                // PUN would send it to the master.
                if (PhotonNetwork.isMasterClient) ExecuteLocally(methodName, parameters);
                break;
            default:
                // Others / OthersBuffered: the local player is alone.
                break;
        }
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        // This stub drops an RPC aimed at any other player, where PUN would send it over the
        // network.
        if (targetPlayer != null && targetPlayer == PhotonNetwork.player)
            ExecuteLocally(methodName, parameters);
    }

    void ExecuteLocally(string methodName, object[] parameters)
    {
        if (parameters == null) parameters = new object[] { null };
        bool found = false;
        foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
        {
            if (mb == null) continue;
            MethodInfo method;
            object[] args;
            if (!FindRpc(mb.GetType(), methodName, parameters, out method, out args)) continue;
            found = true;
            try
            {
                method.Invoke(method.IsStatic ? null : mb, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
        if (!found)
            Debug.LogError("PhotonView with ID " + viewID.ID + " has no method \"" + methodName + "\" marked with the [RPC] attribute that takes " + parameters.Length + " argument(s).");
    }

    static bool FindRpc(Type type, string methodName, object[] parameters, out MethodInfo method, out object[] args)
    {
        const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name != methodName || !m.IsDefined(typeof(RPC), false)) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == parameters.Length && Fits(ps, parameters))
                {
                    method = m;
                    args = parameters;
                    return true;
                }
                if (ps.Length == parameters.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo) && Fits(ps, parameters))
                {
                    method = m;
                    args = new object[parameters.Length + 1];
                    Array.Copy(parameters, args, parameters.Length);
                    args[parameters.Length] = new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time);
                    return true;
                }
            }
        }
        method = null;
        args = null;
        return false;
    }

    static bool Fits(ParameterInfo[] ps, object[] parameters)
    {
        for (int i = 0; i < parameters.Length; i++)
        {
            Type pt = ps[i].ParameterType;
            if (parameters[i] == null)
            {
                if (pt.IsValueType && Nullable.GetUnderlyingType(pt) == null) return false;
            }
            else if (!pt.IsInstanceOfType(parameters[i]))
            {
                return false;
            }
        }
        return true;
    }
}
