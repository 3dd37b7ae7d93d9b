namespace CalveFen.Core.Settings;

/// <summary>
/// A broker address and the queue used on it.
/// </summary>
public class QueueConfig
{
    public string Url { get; set; }
    public string Queue { get; set; }
}
