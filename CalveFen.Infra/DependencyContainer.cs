using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using CalveFen.Core.Bus;

namespace CalveFen.Infra;

public class DependencyContainer
{
    /// <summary>
    /// The mediator is transient and resolves handlers from the scope it is taken from; the bus is
    /// one singleton per program.
    /// </summary>
    public static void RegisterServices(IServiceCollection services, IConfiguration Configuration)
    {
        // One bus per program: its subscriptions live in it.
        Configuration.GetSection("RabbitMQ").Bind(RabbitMQBus.Settings);
        services.AddTransient<IMediator, Mediator>();
        services.AddSingleton<IEventBus, RabbitMQBus>();
    }
}
