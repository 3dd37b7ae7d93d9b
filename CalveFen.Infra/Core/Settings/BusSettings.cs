namespace CalveFen.Core.Settings;

/// <summary>
/// Where the RabbitMQ broker is; the "RabbitMQ" configuration section (or RabbitMQ__* environment
/// variables) overrides these defaults.
/// </summary>
public class BusSettings
{
    public string User { get; set; } = "guest";
    public string Pass { get; set; } = "guest";
    public string Host { get; set; } = "localhost";
    public int Port { get; set; } = 5672;
}
