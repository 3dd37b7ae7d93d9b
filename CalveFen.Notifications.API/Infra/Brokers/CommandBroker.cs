using CalveFen.Notifications.Domain.ValueObjects;
using MediatR;
using System;
using System.Collections.Generic;

namespace CalveFen.Infra.Brokers
{
    public class CommandBroker : ICommandBroker
    {
        private readonly IMediator _mediator;

        public CommandBroker(IMediator mediator)
        {
            _mediator = mediator;
        }

        /// <summary>
        /// A handler refuses a command by throwing ArgumentException: that is reported as invalid with
        /// status 400; any other exception is left to the caller.
        /// </summary>
        public CommandResult Execute<TResponse>(IRequest<TResponse> command)
        {
            try
            {
                return new CommandResult { Data = _mediator.Send(command).GetAwaiter().GetResult() };
            }
            catch (ArgumentException ex)
            {
                return new CommandResult
                {
                    Success = false,
                    Message = ex.Message,
                    StatusCode = 400,
                    ServiceMessages = new List<ServiceMessage>
                    {
                        new ServiceMessage { Code = ex.HResult.ToString(), Message = ex.Message }
                    }
                };
            }
        }
    }
}
