using MediatR;

namespace CalveFen.Infra.Brokers
{
    /// <summary>
    /// Runs a command through its MediatR handler.
    /// </summary>
    public interface ICommandBroker
    {
        CommandResult Execute<TResponse>(IRequest<TResponse> command);
    }
}
