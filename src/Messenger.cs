using System;
using System.Collections.Generic;
/// <summary>
/// Listener signatures for zero to three arguments.
/// </summary>
#if REPEATED_IN_POPUP_UITYPE // these Callback delegates stand in Popup_UIType.cs
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
#endif

/// <summary>
/// All Messenger classes share MessengerInternal.eventTable, which holds one combined delegate per
/// event name. An event's delegate type is fixed by its listeners; broadcasting with other argument
/// types throws a signature exception.
/// </summary>
public static class Messenger
{
    private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler); 
        // The indexer read throws for a missing key, so the entry must exist before this line. +
        // appends the handler to the ones already registered.
        eventTable[eventType] = (Callback)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);   
        // Subtracting the last handler leaves null in the entry.
        eventTable[eventType] = (Callback)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    public static void Broadcast(string eventType)
    {
        Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);  
          
        Delegate d;
        // Broadcasting an event that has no entry does nothing. An entry that holds null, or a
        // delegate of another type, fails the cast and throws.
        if (eventTable.TryGetValue(eventType, out d))
        {
            Callback callback = d as Callback;

            if (callback != null)
            {
                // Handlers run synchronously in the order added. An exception in one stops the
                // ones after it.
                callback();
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}

/// <summary>
/// Same rules with one argument. T must match the registered Callback&lt;T&gt; exactly; e.g.
/// broadcasting an int to an event registered with Callback&lt;string&gt; throws.
/// </summary>
public static class Messenger<T>
{
    private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler); 
        eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    public static void Broadcast(string eventType, T arg1)
    {
        Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);  
          
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            // The cast fails when the listeners were registered with a different argument type.
            Callback<T> callback = d as Callback<T>;

            if (callback != null)
            {
                callback(arg1);
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}

/// <summary>
/// Same rules with two arguments; both types must match the listeners'.
/// </summary>
public static class Messenger<T, U>
{
    private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback<T, U> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler); 
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback<T, U> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    public static void Broadcast(string eventType, T arg1, U arg2)
    {
        Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);  
          
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            Callback<T, U> callback = d as Callback<T, U>;

            if (callback != null)
            {
                callback(arg1, arg2);
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}

/// <summary>
/// Same rules with three arguments; all three types must match the listeners'.
/// </summary>
public static class Messenger<T, U, V>
{
    private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback<T, U, V> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);         
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback<T, U, V> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3)
    {
        Broadcast(eventType, arg1, arg2, arg3, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);  
          
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))   
        {
            Callback<T, U, V> callback = d as Callback<T, U, V>;

            if (callback != null)
            {
                callback(arg1, arg2, arg3);
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}
