/*
 * Holds handlers keyed by exact event type and calls them synchronously on Publish. Every access
 * to the dictionary is guarded by a lock on it.
 */
using Shared.Events.Interfaces;

namespace Server.Services;

public class EntityEventStore : IEntityEventStore
{
    private readonly Dictionary<Type, List<Action<object>>> handlers = [];

    public void RegisterHandler<TEvent>(Action<TEvent> handler)
    {
        lock (handlers)
        {
            if (!handlers.TryGetValue(typeof(TEvent), out var eventHandlers))
            {
                handlers[typeof(TEvent)] = eventHandlers = [];
            }
            // Typed handlers are wrapped so they can be stored as Action<object>, with the cast
            // back done on each call.
            eventHandlers.Add(e => handler((TEvent)e));
        }
    }

    public void Publish(object @event)
    {
        List<Action<object>> eventHandlers;
        lock (handlers)
        {
            // Handlers run on a copy taken under the lock. Registering during a publish therefore
            // cannot change the list being iterated, and handlers run outside the lock. An event
            // type with no handlers gives an empty list.
            eventHandlers = handlers.TryGetValue(@event.GetType(), out var found) ? [.. found] : [];
        }
        foreach (var handler in eventHandlers)
        {
            handler(@event);
        }
    }
}
