namespace CalveFen.Core.Bus;

/// <summary>
/// The envelope a request travels in; the handler side reads Request.
/// </summary>
public class EssMessage<T>(T request, string requestName)
{
    public T Request { get; } = request;
    public string RequestName { get; } = requestName;
}
