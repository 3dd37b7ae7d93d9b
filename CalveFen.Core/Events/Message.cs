/*
 * Base for MediatR requests whose handlers reply with a bool.
 */
using MediatR;

namespace CalveFen.Core.Events {
    public abstract class Message : IRequest<bool> {
        public string MessageType { get; protected set; }
    }
}
