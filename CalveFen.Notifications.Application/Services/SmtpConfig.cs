/*
 * Bound from the App:Notifications:Smtp section by MailerService; Port stays text and is parsed
 * there.
 */
namespace CalveFen.Notifications.Application.Services
{
	internal class SmtpConfig
	{
		public string Domain { get; set; }

		public string Server { get; set; }

		public string Port { get; set; }

		public string Username { get; set; }

		public string Password { get; set; }

		public string From { get; set; }
	}
}
