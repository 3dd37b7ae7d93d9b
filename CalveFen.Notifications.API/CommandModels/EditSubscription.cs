namespace CalveFen.Notifications.API.CommandModels
{
    /// <summary>
    /// Edita uma inscrição de usuário em assuntos do sistema de notificação
    /// </summary>
    public class EditSubscription
    {
        /// <summary>
        /// Id de assunto
        /// </summary>
        public int SubjectId { get; set; }

        /// <summary>
        /// Id de usuário
        /// </summary>
        public string? UserId { get; set; }

        /// <summary>
        /// Email
        /// </summary>
        public string? UserEmail { get; set; }

        /// <summary>
        /// Tipo de notificação a ser manipulado
        /// </summary>
        public string NotificationType { get; set; }
    }
}
