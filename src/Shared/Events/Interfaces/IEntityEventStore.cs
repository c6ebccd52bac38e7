/*
 * Event store contract: register a typed handler, and publish any object as an event.
 */
namespace Shared.Events.Interfaces;

public interface IEntityEventStore
{
    void RegisterHandler<TEvent>(Action<TEvent> handler);
    void Publish(object @event);
}
