namespace CalveFen.Core.Domain {
    /// <summary>
    /// The fields are readonly: the constructor sets them, and Json.NET passes them to it by name.
    /// </summary>
    public class NotificationData {
        public readonly string Link;
        public readonly string Title;
        public readonly string Body;

        public NotificationData(string link, string title, string body)
        {
            Link = link;
            Title = title;
            Body = body;
        }
    }
}
