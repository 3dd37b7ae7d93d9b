/*
 * Declares the bus contract. Commands go through SendCommand, which reports success as a bool.
 * Events are published to handlers registered with Subscribe. Requests get an answer through
 * Request from handlers registered with RequestSubscribe.
 */
using System.Threading.Tasks;
using CalveFen.Core.Commands;
using CalveFen.Core.Events;

namespace CalveFen.Core.Bus {
    public interface IEventBus {
        Task<bool> SendCommand<T>(T command) where T : Command;
        void Publish<T>(T @event) where T : Event;
        void RequestSubscribe<T, TR, TRH>()
            where T : class
            where TR : Request
            where TRH : IRequestHandler<TR>;
        void Subscribe<T, TH>()
            where T : Event
            where TH : IEventHandler<T>;
        /// <summary>
        /// R is the type of the reply and must be a class.
        /// </summary>
        R Request<R, TR>(TR request) where R : class where TR : Request;
    }
    public interface IEventHandler {
    }
    public interface IRequestHandler {
    }
    public interface IEventHandler<in TEvent> : IEventHandler where TEvent : Event {
        Task Handle(TEvent @event);
    }
    public interface IRequestHandler<in TRequest> : IRequestHandler where TRequest : Request {
        Task Handle(TRequest request);
    }
}
