namespace CalveFen.Gateway
{
    /// <summary>
    /// One authenticated non-GET request that passed through the gateway.
    /// </summary>
    public class RequestLog
    {
        public int Id { get; set; }
        public string UserId { get; set; }
        public string User { get; set; }
        public string Microservice { get; set; }
        public string Path { get; set; }
        public string Method { get; set; }
        public string Data { get; set; }
        public DateTime Date { get; set; }
        public string Params { get; set; }
    }
}
