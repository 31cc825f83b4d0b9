/*
 * Adds four-, five- and seven-argument forms of the string-keyed event messenger, all writing to
 * the one table held by MessengerInternal. Listeners for an event name are combined into one
 * multicast delegate. MessengerInternal hooks run before adding, removing and broadcasting, and
 * again after a removal.
 */
using System;
using System.Collections.Generic;

public static class Messenger<T, U, V, K>
{
	/// <summary>
	/// Holds the same dictionary instance as MessengerInternal.eventTable, so every arity shares
	/// one set of event names, and a name registered with another signature fails the casts here.
	/// </summary>
	private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

	/// <summary>
	/// The indexer read needs the key to exist when this line runs, or it throws
	/// KeyNotFoundException; a stored delegate of another type makes the cast throw
	/// InvalidCastException. Adding the same handler twice makes it run twice per broadcast.
	/// </summary>
	public static void AddListener(string eventType, Callback<T, U, V, K> handler)
	{
		MessengerInternal.OnListenerAdding(eventType, handler);
		eventTable[eventType] = (Callback<T, U, V, K>)eventTable[eventType] + handler;
	}

	/// <summary>
	/// Delegate subtraction drops the last matching handler; removing the only handler leaves null
	/// in the table before OnListenerRemoved runs.
	/// </summary>
	public static void RemoveListener(string eventType, Callback<T, U, V, K> handler)
	{
		MessengerInternal.OnListenerRemoving(eventType, handler);
		eventTable[eventType] = (Callback<T, U, V, K>)eventTable[eventType] - handler;
		MessengerInternal.OnListenerRemoved(eventType);
	}

	/// <summary>
	/// Uses MessengerInternal.DEFAULT_MODE.
	/// </summary>
	public static void Broadcast(string eventType, T arg1, U arg2, V arg3, K arg4)
	{
		Broadcast(eventType, arg1, arg2, arg3, arg4, MessengerInternal.DEFAULT_MODE);
	}

	/// <summary>
	/// An event name with no entry does nothing past the hook. An entry that is not this exact
	/// Callback type, null included, throws the signature exception. Handlers run synchronously in
	/// the order they were added.
	/// </summary>
	public static void Broadcast(string eventType, T arg1, U arg2, V arg3, K arg4, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting(eventType, mode);
		Delegate registered;
		if (eventTable.TryGetValue(eventType, out registered))
		{
			Callback<T, U, V, K> callback = registered as Callback<T, U, V, K>;
			if (callback != null)
			{
				callback(arg1, arg2, arg3, arg4);
			}
			else
			{
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}
}

/// <summary>
/// Same pattern as the four-argument form, for five arguments and Callback&lt;T, U, V, K, Z&gt;.
/// </summary>
public static class Messenger<T, U, V, K, Z>
{
	private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

	public static void AddListener(string eventType, Callback<T, U, V, K, Z> handler)
	{
		MessengerInternal.OnListenerAdding(eventType, handler);
		eventTable[eventType] = (Callback<T, U, V, K, Z>)eventTable[eventType] + handler;
	}

	public static void RemoveListener(string eventType, Callback<T, U, V, K, Z> handler)
	{
		MessengerInternal.OnListenerRemoving(eventType, handler);
		eventTable[eventType] = (Callback<T, U, V, K, Z>)eventTable[eventType] - handler;
		MessengerInternal.OnListenerRemoved(eventType);
	}

	public static void Broadcast(string eventType, T arg1, U arg2, V arg3, K arg4, Z arg5)
	{
		Broadcast(eventType, arg1, arg2, arg3, arg4, arg5, MessengerInternal.DEFAULT_MODE);
	}

	public static void Broadcast(string eventType, T arg1, U arg2, V arg3, K arg4, Z arg5, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting(eventType, mode);
		Delegate registered;
		if (eventTable.TryGetValue(eventType, out registered))
		{
			Callback<T, U, V, K, Z> callback = registered as Callback<T, U, V, K, Z>;
			if (callback != null)
			{
				callback(arg1, arg2, arg3, arg4, arg5);
			}
			else
			{
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}
}

/// <summary>
/// Same pattern for seven arguments; a table entry must be exactly Callback&lt;T, U, V, K, Z, X,
/// Y&gt; for its broadcast to succeed.
/// </summary>
public static class Messenger<T, U, V, K, Z, X, Y>
{
	private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

	public static void AddListener(string eventType, Callback<T, U, V, K, Z, X, Y> handler)
	{
		MessengerInternal.OnListenerAdding(eventType, handler);
		eventTable[eventType] = (Callback<T, U, V, K, Z, X, Y>)eventTable[eventType] + handler;
	}

	public static void RemoveListener(string eventType, Callback<T, U, V, K, Z, X, Y> handler)
	{
		MessengerInternal.OnListenerRemoving(eventType, handler);
		eventTable[eventType] = (Callback<T, U, V, K, Z, X, Y>)eventTable[eventType] - handler;
		MessengerInternal.OnListenerRemoved(eventType);
	}

	public static void Broadcast(string eventType, T arg1, U arg2, V arg3, K arg4, Z arg5, X arg6, Y arg7)
	{
		Broadcast(eventType, arg1, arg2, arg3, arg4, arg5, arg6, arg7, MessengerInternal.DEFAULT_MODE);
	}

	public static void Broadcast(string eventType, T arg1, U arg2, V arg3, K arg4, Z arg5, X arg6, Y arg7, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting(eventType, mode);
		Delegate registered;
		if (eventTable.TryGetValue(eventType, out registered))
		{
			Callback<T, U, V, K, Z, X, Y> callback = registered as Callback<T, U, V, K, Z, X, Y>;
			if (callback != null)
			{
				callback(arg1, arg2, arg3, arg4, arg5, arg6, arg7);
			}
			else
			{
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}
}
