using System;
using System.Collections.Generic;

/// <summary>
/// Listeners by event type, with or without the event as argument, called in the order added.
/// </summary>
public class CoreEventSystem
{
    static Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

    public static void AddEventListener(string type, Action<CoreEvent> listener)
    {
        Add(type, listener);
    }

    public static void AddEventListener(string type, Action listener)
    {
        Add(type, listener);
    }

    /// <summary>
    /// With removeAll every registration of the listener goes, else only the first.
    /// </summary>
    public static void RemoveEventListener(string type, Action<CoreEvent> listener, bool removeAll)
    {
        Remove(type, listener, removeAll);
    }

    public static void RemoveEventListener(string type, Action listener, bool removeAll)
    {
        Remove(type, listener, removeAll);
    }

    public static void DispatchEvent(string type)
    {
        DispatchEvent(new CoreEvent(type));
    }

    /// <summary>
    /// Calls a copy of the list, so listeners may add or remove listeners while it runs.
    /// </summary>
    public static void DispatchEvent(CoreEvent e)
    {
        List<Delegate> list;
        if (!listeners.TryGetValue(e.type, out list))
        {
            return;
        }
        foreach (Delegate listener in list.ToArray())
        {
            if (listener is Action<CoreEvent>)
            {
                ((Action<CoreEvent>)listener)(e);
            }
            else
            {
                ((Action)listener)();
            }
        }
    }

    static void Add(string type, Delegate listener)
    {
        List<Delegate> list;
        if (!listeners.TryGetValue(type, out list))
        {
            list = new List<Delegate>();
            listeners[type] = list;
        }
        list.Add(listener);
    }

    static void Remove(string type, Delegate listener, bool removeAll)
    {
        List<Delegate> list;
        if (!listeners.TryGetValue(type, out list))
        {
            return;
        }
        if (removeAll)
        {
            list.RemoveAll(l => l.Equals(listener));
        }
        else
        {
            list.Remove(listener);
        }
    }
}
