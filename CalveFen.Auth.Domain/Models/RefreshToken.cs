namespace CalveFen.Auth.Domain.Models
{
    /// <summary>
    /// A refresh token issued to a user for one connection; Used once it has been exchanged.
    /// </summary>
    public class RefreshToken
    {
        public string Token { get; set; }
        public string UserId { get; set; }
        public string ConnectionId { get; set; }
        public DateTime ExpirationDate { get; set; }
        public bool Used { get; set; }
    }
}
