namespace CalveFen.Core.Domain {
    /// <summary>
    /// The fields are readonly with no constructor, so they keep their defaults unless a subclass
    /// constructor sets them.
    /// </summary>
    public class NotificationData {
        public readonly string Link;
        public readonly string Title;
        public readonly string Body;
    }
}
