using System;
using System.Collections.Generic;

/// <summary>
/// The table and checks shared by every Messenger arity. One entry per event name holds the
/// combined delegate of its listeners, so an event keeps the signature of its first listener.
/// </summary>
public static class MessengerInternal
{
    public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    /// <summary>
    /// Broadcasts reach scenes where nobody listens (menus, HUD, training), so by default an event
    /// without listeners is ignored.
    /// </summary>
    public static readonly MessengerMode DEFAULT_MODE = MessengerMode.DONT_REQUIRE_LISTENER;

    /// <summary>
    /// Creates the event's entry if needed; a listener whose type differs from the event's
    /// registered delegate type is refused.
    /// </summary>
    public static void OnListenerAdding(string eventType, Delegate listenerBeingAdded)
    {
        if (!eventTable.ContainsKey(eventType))
        {
            eventTable.Add(eventType, null);
        }

        Delegate d = eventTable[eventType];
        if (d != null && d.GetType() != listenerBeingAdded.GetType())
        {
            throw new InvalidOperationException(string.Format(
                "Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}",
                eventType, d.GetType().Name, listenerBeingAdded.GetType().Name));
        }
    }

    /// <summary>
    /// The event must be known and the listener of its registered type.
    /// </summary>
    public static void OnListenerRemoving(string eventType, Delegate listenerBeingRemoved)
    {
        Delegate d;
        if (!eventTable.TryGetValue(eventType, out d))
        {
            throw new InvalidOperationException(string.Format(
                "Attempting to remove listener for type {0} but Messenger doesn't know about this event type.", eventType));
        }

        if (d == null)
        {
            throw new InvalidOperationException(string.Format(
                "Attempting to remove listener for {0} but current listener is null.", eventType));
        }

        if (d.GetType() != listenerBeingRemoved.GetType())
        {
            throw new InvalidOperationException(string.Format(
                "Attempting to remove listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being removed has type {2}",
                eventType, d.GetType().Name, listenerBeingRemoved.GetType().Name));
        }
    }

    /// <summary>
    /// Drops the entry once its last listener is gone, so a later broadcast finds no entry.
    /// </summary>
    public static void OnListenerRemoved(string eventType)
    {
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d) && d == null)
        {
            eventTable.Remove(eventType);
        }
    }

    /// <summary>
    /// With REQUIRE_LISTENER, broadcasting an event nobody listens to throws.
    /// </summary>
    public static void OnBroadcasting(string eventType, MessengerMode mode)
    {
        if (mode == MessengerMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType))
        {
            throw new InvalidOperationException(string.Format(
                "Broadcasting message {0} but no listener found.", eventType));
        }
    }

    public static Exception CreateBroadcastSignatureException(string eventType)
    {
        return new InvalidOperationException(string.Format(
            "Broadcasting message {0} but listeners have a different signature than the broadcaster.", eventType));
    }
}
