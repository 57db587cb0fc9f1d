/*
 * Disposable source whose subscribers are added and removed as EventHandler delegates.
 */
using System;

internal interface IEventSource : IDisposable
{
    void Subscribe(EventHandler handler);
    void Unsubscribe(EventHandler handler);
}
