// Stand-in for the services' way back into the game (PUN's hidden handler, the native plugins' UnitySendMessage): callbacks run on a later frame and reach game objects as Unity messages.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class ServiceCallbacks : UnityEngine.MonoBehaviour
{
    struct Pending
    {
        public int frame;
        public bool photon;
        public Action action;
    }

    static ServiceCallbacks instance;
    readonly List<Pending> pending = new List<Pending>();

    /// <summary>Runs the action on the next frame of the player loop.</summary>
    internal static void NextFrame(Action action)
    {
        Add(action, false);
    }

    /// <summary>Like NextFrame, but held back while PhotonNetwork.isMessageQueueRunning is false, as PUN holds its incoming messages.</summary>
    internal static void NextFrameForPhoton(Action action)
    {
        Add(action, true);
    }

    static void Add(Action action, bool photon)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("ServiceCallbacks");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<ServiceCallbacks>();
        }
        Pending p;
        p.frame = EngineHost.Frame;
        p.photon = photon;
        p.action = action;
        instance.pending.Add(p);
    }

    void Update()
    {
        int now = EngineHost.Frame;
        List<Action> ready = new List<Action>();
        for (int i = 0; i < pending.Count; )
        {
            Pending p = pending[i];
            if (p.frame < now && (!p.photon || PhotonNetwork.isMessageQueueRunning))
            {
                ready.Add(p.action);
                pending.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
        foreach (Action a in ready)
            a();
    }

    /// <summary>Sends a Unity message with no argument to every live game object (no receiver needed).</summary>
    internal static void SendToAll(string methodName)
    {
        EngineHost.SendToAll(methodName, null);
    }

    /// <summary>Sends a Unity message with one argument to every live game object (no receiver needed).</summary>
    internal static void SendToAll(string methodName, object value)
    {
        EngineHost.SendToAll(methodName, value);
    }
}
