/*
 * Base for events published on the bus; derived types may set Timestamp.
 */
using System;

namespace CalveFen.Core.Events {
    public abstract class Event {
        public DateTime Timestamp { get; protected set; }
    }
}
