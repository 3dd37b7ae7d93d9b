namespace Infra.Exceptions
{
    /// <summary>
    /// A request the rules refuse; the message is a code such as "DuplicateItem".
    /// </summary>
    public class TechnicalException : Exception
    {
        public TechnicalException(string message) : base(message)
        {
        }
    }
}
