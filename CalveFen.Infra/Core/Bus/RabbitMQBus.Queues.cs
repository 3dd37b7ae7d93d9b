using CalveFen.Core.Settings;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using System.Text;

namespace CalveFen.Core.Bus;

/// <summary>
/// The broker side of the bus: one connection per bus, every queue named after the event, request
/// or reply type it carries. Disposing it (when its program stops) closes the connection, so its
/// consumers stop taking messages.
/// </summary>
public sealed partial class RabbitMQBus : IDisposable
{
    public static BusSettings Settings { get; } = new();

    private static readonly TimeSpan ResponseTimeout = TimeSpan.FromSeconds(30);
    private readonly IServiceScopeFactory _scopeFactory;
    private readonly Lazy<IConnection> _connection;
    private readonly Lazy<IChannel> _consumerChannel;

    private IConnection Connection => _connection.Value;

    private void StartBasicConsume<T>()
    {
        var queue = typeof(T).Name;
        var channel = _consumerChannel.Value;
        channel.QueueDeclareAsync(queue, false, false, false).GetAwaiter().GetResult();
        var consumer = new AsyncEventingBasicConsumer(channel);
        consumer.ReceivedAsync += Consumer_Received;
        channel.BasicConsumeAsync(queue, true, consumer).GetAwaiter().GetResult();
    }

    private void StartBasicRequest<TR, T>(string requestName)
    {
        var channel = _consumerChannel.Value;
        var queue = $"{requestName}_Queue";
        channel.QueueDeclareAsync(queue, false, false, false).GetAwaiter().GetResult();
        var consumer = new AsyncEventingBasicConsumer(channel);
        consumer.ReceivedAsync += async (sender, e) =>
        {
            var response = await ProcessRequest<T>(requestName, Encoding.UTF8.GetString(e.Body.Span));
            SendMqService(response, _queueEvents.Url, e.BasicProperties.ReplyTo, e.BasicProperties.CorrelationId, null);
        };
        channel.BasicConsumeAsync(queue, true, consumer).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Puts the message, as JSON, on the queue; correlationId and replyTo go with it when given.
    /// </summary>
    private void SendMqService(object message, string url, string queue, string correlationId, string replyTo)
    {
        using var channel = Connection.CreateChannelAsync().GetAwaiter().GetResult();
        channel.QueueDeclareAsync(queue, false, false, false).GetAwaiter().GetResult();
        var properties = new BasicProperties { CorrelationId = correlationId, ReplyTo = replyTo };
        var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message));
        channel.BasicPublishAsync(string.Empty, queue, false, properties, body).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Waits on the reply queue, named after R, until the answer comes or the timeout passes.
    /// </summary>
    private void WaitForResponse<R, T>(out R response, string requestName) where R : class
    {
        using var channel = Connection.CreateChannelAsync().GetAwaiter().GetResult();
        var queue = typeof(R).Name;
        channel.QueueDeclareAsync(queue, false, false, false).GetAwaiter().GetResult();
        var deadline = DateTime.UtcNow + ResponseTimeout;
        while (DateTime.UtcNow < deadline)
        {
            var result = channel.BasicGetAsync(queue, true).GetAwaiter().GetResult();
            if (result != null)
            {
                response = JsonConvert.DeserializeObject<R>(Encoding.UTF8.GetString(result.Body.Span));
                return;
            }
            Thread.Sleep(50);
        }
        throw new TimeoutException($"No response to {requestName} within {ResponseTimeout}");
    }

    public void Dispose()
    {
        if (_connection.IsValueCreated) _connection.Value.Dispose();
    }
}
