/*
 * Carries commands, events and request messages over RabbitMQ and dispatches incoming ones to
 * handlers resolved from dependency injection. Publish sends each event under its type name.
 * Subscribe records the event type and the handler type, then starts consuming, and each delivery
 * is matched by routing key to its handlers, which are invoked by reflection. Request wraps the
 * request in an envelope with a fresh GUID and the expected response type name, then returns what
 * WaitForResponse yields. RequestSubscribe records the type triple that ProcessRequest uses to
 * deserialize the envelope and send the inner request through MediatR.
 */
using System.Collections.Concurrent;
using CalveFen.Core.Commands;
using CalveFen.Core.Events;
using CalveFen.Core.Settings;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.Exceptions;
using System.Text;
using System.Threading.Channels;

namespace CalveFen.Core.Bus;

public sealed partial class RabbitMQBus : IEventBus
{
    private readonly IMediator _mediator;
    /// <summary>
    /// Maps an event type's Name to its handler types in subscription order; ProcessEvent looks up
    /// deliveries here by routing key.
    /// </summary>
    private readonly Dictionary<string, List<Type>> _handlers;
    /// <summary>
    /// Maps a request type's Name to [response type, request type, handler type]; ProcessRequest
    /// reads these by index.
    /// </summary>
    private readonly Dictionary<string, Type[]> _requestHandlers;
    /// <summary>
    /// Each subscribed event type needs a distinct Name, because ProcessEvent finds it by Name with
    /// SingleOrDefault.
    /// </summary>
    private readonly List<Type> _eventTypes;
    private readonly QueueConfig _queueEvents;
    private readonly QueueConfig _queueCommandConsult;

    public RabbitMQBus(IMediator mediator, IServiceScopeFactory scopeFactory)
    {
        _mediator = mediator;
        _scopeFactory = scopeFactory;
        _handlers = new Dictionary<string, List<Type>>();
        _requestHandlers = new Dictionary<string, Type[]>();

        // No queue is set: Publish uses the event type's Name as the target.
        _queueEvents = new QueueConfig
        {
            Url = $"amqp://{Settings.User}:{Settings.Pass}@{Settings.Host}:{Settings.Port}"
        };

        _queueCommandConsult = new QueueConfig
        {
            Url = $"amqp://{Settings.User}:{Settings.Pass}@{Settings.Host}:{Settings.Port}",
            Queue = "queue.command.consult"
        };

        _eventTypes = new List<Type>();
        // Lazy defers connecting until Connection is first read; the default Lazy mode creates it
        // only once even across threads.
        _connection = new Lazy<IConnection>(() => new ConnectionFactory { Uri = new Uri(_queueEvents.Url) }
            .CreateConnectionAsync().GetAwaiter().GetResult());
        _consumerChannel = new Lazy<IChannel>(() => Connection.CreateChannelAsync().GetAwaiter().GetResult());
    }

    public Task<bool> SendCommand<T>(T command) where T : Command
    {
        SendMqService(command, _queueCommandConsult.Url, _queueCommandConsult.Queue, null, null);
        // The task is already completed with true as soon as SendMqService returns.
        return Task.FromResult(true);
    }

    public void Publish<T>(T @event) where T : Event
    {
        // For example, Publish(new UserCreated()) sends under the name "UserCreated", and
        // subscribers match on that same name.
        SendMqService(@event, _queueEvents.Url, typeof(T).Name, null, null);
    }

    public void Subscribe<T, TH>()
        where T : Event
        where TH : IEventHandler<T>
    {
        var eventName = typeof(T).Name;
        var handlerType = typeof(TH);

        if (!_eventTypes.Contains(typeof(T)))
            _eventTypes.Add(typeof(T));

        if (!_handlers.ContainsKey(eventName))
            _handlers.Add(eventName, new List<Type>());

        // A second Subscribe with the same handler for the same event throws; a different handler
        // is appended, and consumption is started again for it.
        if (_handlers[eventName].Any(s => s == handlerType))
        {
            throw new ArgumentException(
                $"Handler Type {handlerType.Name} already is registered for '{eventName}'",
                nameof(handlerType));
        }

        _handlers[eventName].Add(handlerType);
        StartBasicConsume<T>();
    }

    private async Task Consumer_Received(object? sender, BasicDeliverEventArgs e)
    {
        // The routing key must equal the event type's Name used at Publish, or the message finds
        // no handlers.
        var eventName = e.RoutingKey;
        var message = Encoding.UTF8.GetString(e.Body.Span);

        try
        {
            await ProcessEvent(eventName, message).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            throw;
        }
    }

    private async Task ProcessEvent(string eventName, string message)
    {
        // Events with no registered handlers are ignored.
        if (_handlers.ContainsKey(eventName))
        {
            // One scope of the program's own services per message; unregistered handlers are skipped.
            using var scope = _scopeFactory.CreateScope();
            var subscriptions = _handlers[eventName];
            foreach (var subscription in subscriptions)
            {
                var handler = scope.ServiceProvider.GetService(subscription);
                if (handler == null) continue;
                var eventType = _eventTypes.SingleOrDefault(t => t.Name == eventName);
                // The message is deserialized again for each handler, so handlers do not share one
                // event instance.
                var @event = JsonConvert.DeserializeObject(message, eventType);
                if (@event == null) continue;

                var concreteType = typeof(IEventHandler<>).MakeGenericType(eventType);
                // Handlers are awaited one after another; an exception from one stops the rest for
                // this message and propagates out of Consumer_Received.
                await (Task)concreteType.GetMethod("Handle").Invoke(handler, new object[] { @event });
            }
        }
    }

    public R Request<R, T>(T request) 
        where R : class 
        where T : Request
    {
        var requestName = typeof(T).Name;
        var requestMessage = new EssMessage<T>(request, requestName);
        var requestCall = Guid.NewGuid().ToString();

        R response = null;
        // For example, Request<UserDto, GetUser> sends to "GetUser_Queue" and passes "UserDto" as
        // the expected response name.
        SendMqService(requestMessage, _queueEvents.Url, $"{requestName}_Queue", requestCall, typeof(R).Name);
        WaitForResponse<R, T>(out response, requestName);
        return response;
    }

    public void RequestSubscribe<T, TR, TRH>()
        where T : class
        where TR : Request
        where TRH : IRequestHandler<TR>
    {
        var requestName = typeof(TR).Name;
        var handlerTypes = new Type[] { typeof(T), typeof(TR), typeof(TRH) };
        // Dictionary.Add throws if the same request type is subscribed twice.
        _requestHandlers.Add(requestName, handlerTypes);
        StartBasicRequest<TR, T>(requestName);
    }
    
    private async Task<T> ProcessRequest<T> (string requestName, string message)
    {
        using var scope = _scopeFactory.CreateScope();
        // requestName must have been registered by RequestSubscribe; otherwise handlerTypes is
        // null and the indexing below throws.
        var handlerTypes = _requestHandlers.SingleOrDefault(t => t.Key == requestName).Value;
        var handler = scope.ServiceProvider.GetService(handlerTypes[2]);
        var requestMsgType = typeof(EssMessage<>).MakeGenericType(handlerTypes[1]);
        var instance = JsonConvert.DeserializeObject(message, requestMsgType);
        // The deserialized envelope's Request is dispatched through the scope's MediatR rather than
        // the resolved handler instance.
        var response = scope.ServiceProvider.GetRequiredService<IMediator>().Send((object)((dynamic)instance).Request);
        // Awaits the task returned by Send and converts its result to T at runtime through
        // dynamic.
        return await response as dynamic;
    }
}
