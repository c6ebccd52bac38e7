/*
 * Wraps one saved entity for publication through the event store.
 */
namespace Shared.Events;

public class EntityChangedEvent<T>(T entity)
{
    public T Entity { get; } = entity;
}
