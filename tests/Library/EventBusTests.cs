/*
 * Builds the library's event bus the way DependencyContainer registers it and runs it against a
 * broker on localhost. The tests check that an event published by one bus reaches another bus's
 * handler, and that a request is answered through MediatR. They also check that a sent command is
 * left on the consult queue. Each NewProgramBus call builds a separate service provider, as a
 * separate program would.
 */
using System.Collections.Concurrent;
using CalveFen.Core.Bus;
using CalveFen.Core.Commands;
using CalveFen.Core.Events;
using CalveFen.Infra;
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using RabbitMQ.Client;
using Xunit;

namespace CalveFen.Tests.Library;

public class BusPingEvent(string marker) : Event
{
    public string Marker { get; } = marker;
}

public class BusPingHandler : CalveFen.Core.Bus.IEventHandler<BusPingEvent>
{
    /// <summary>
    /// Static so the test and the handler instance, created elsewhere, meet on the same completion
    /// per marker. GetOrAdd lets whichever side comes first create it.
    /// </summary>
    public static readonly ConcurrentDictionary<string, TaskCompletionSource> Received = new();

    public Task Handle(BusPingEvent @event)
    {
        Received.GetOrAdd(@event.Marker, _ => new TaskCompletionSource()).TrySetResult();
        return Task.CompletedTask;
    }
}

public class BusPingRequest : Request, IRequest<BusPongResponse>
{
    public int Number { get; set; }
}

public class BusPongResponse
{
    public int Doubled { get; set; }
}

/// <summary>
/// The bus's request interface is a no-op here; the MediatR handler gives the answer, Number times
/// two.
/// </summary>
public class BusPingRequestHandler : CalveFen.Core.Bus.IRequestHandler<BusPingRequest>, MediatR.IRequestHandler<BusPingRequest, BusPongResponse>
{
    public Task Handle(BusPingRequest request) => Task.CompletedTask;

    public Task<BusPongResponse> Handle(BusPingRequest request, CancellationToken cancellationToken) =>
        Task.FromResult(new BusPongResponse { Doubled = request.Number * 2 });
}

public class BusConsultCommand : Command
{
    public string Marker { get; set; }
}

public class EventBusTests
{
    // A program's own container, as BaseStartup builds it through DependencyContainer.
    private static IEventBus NewProgramBus()
    {
        var services = new ServiceCollection();
        // Registered with an empty configuration, so the bus works from its own defaults.
        DependencyContainer.RegisterServices(services, new ConfigurationBuilder().Build());
        services.AddTransient<BusPingHandler>();
        services.AddTransient<BusPingRequestHandler>();
        services.AddTransient<MediatR.IRequestHandler<BusPingRequest, BusPongResponse>, BusPingRequestHandler>();
        return services.BuildServiceProvider().GetRequiredService<IEventBus>();
    }

    [Fact]
    public async Task EventPublishedByOneBusReachesTheHandlerOfAnother()
    {
        var subscriber = NewProgramBus();
        subscriber.Subscribe<BusPingEvent, BusPingHandler>();
        var marker = Guid.NewGuid().ToString();
        // Created before publishing, so the handler's TrySetResult completes this same source
        // whenever it runs.
        var received = BusPingHandler.Received.GetOrAdd(marker, _ => new TaskCompletionSource());

        NewProgramBus().Publish(new BusPingEvent(marker));

        await received.Task.WaitAsync(TimeSpan.FromSeconds(20));
        // Subscribing the same event and handler pair a second time throws ArgumentException.
        Assert.Throws<ArgumentException>(() => subscriber.Subscribe<BusPingEvent, BusPingHandler>());
    }

    [Fact]
    public void RequestIsAnsweredByTheMediatRHandlerOfTheSubscribedBus()
    {
        NewProgramBus().RequestSubscribe<BusPongResponse, BusPingRequest, BusPingRequestHandler>();

        // A second bus sends 21, and the subscribed one answers 42.
        var response = NewProgramBus().Request<BusPongResponse, BusPingRequest>(new BusPingRequest { Number = 21 });

        Assert.Equal(42, response.Doubled);
    }

    [Fact]
    public async Task SendCommandLeavesTheCommandOnTheConsultQueue()
    {
        var marker = Guid.NewGuid().ToString();
        Assert.True(await NewProgramBus().SendCommand(new BusConsultCommand { Marker = marker }));

        await using var connection = await new ConnectionFactory { HostName = "localhost" }.CreateConnectionAsync();
        await using var channel = await connection.CreateChannelAsync();
        var found = false;
        // With autoAck true each message read is taken off the queue. The loop ends at the marker
        // or when BasicGetAsync returns null on an empty queue.
        while (!found && await channel.BasicGetAsync("queue.command.consult", true) is { } message)
            found = System.Text.Encoding.UTF8.GetString(message.Body.Span).Contains(marker);
        Assert.True(found);
    }
}
