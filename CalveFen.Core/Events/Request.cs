/*
 * Base for requests sent through the bus's Request method.
 */
using System;

namespace CalveFen.Core.Events {
    public abstract class Request {
        public DateTime Timestamp { get; protected set; }
    }
}
