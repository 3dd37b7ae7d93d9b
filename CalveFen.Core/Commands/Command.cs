/*
 * Base for commands; as a Message it is a MediatR request answered with a bool.
 */
using System;
using CalveFen.Core.Events;

namespace CalveFen.Core.Commands {
    public abstract class Command() : Message() {
        public DateTime Timestamp { get; protected set; }
    }
}
