/*
 * Sends one HTML mail per call over SMTP, reading server, port, credentials and sender from the
 * App:Notifications:Smtp configuration section on every call.
 */
namespace CalveFen.Notifications.Application.Services
{
	using CalveFen.Notifications.Application.Interfaces;
	using System.Net;
	using System.Net.Mail;
	using Microsoft.Extensions.Configuration;

	public partial class MailerService : IMailerService
	{
		public void Send(string recipient, string subject, string body)
		{
			var config = Configuration.GetSection("App:Notifications:Smtp")
				.Get<SmtpConfig>();

			using SmtpClient client = new SmtpClient();
			// Port is stored as text, so int.Parse throws on a missing or non-numeric value and no
			// mail is sent.
			client.Port = int.Parse(config.Port);
			client.DeliveryMethod = SmtpDeliveryMethod.Network;
			client.UseDefaultCredentials = false;
			client.Host = config.Server;
			NetworkCredential credential = new NetworkCredential(config.Username, config.Password, config.Domain);
			client.Credentials = credential;

			using MailMessage mess = new MailMessage(config.From, recipient);
			mess.IsBodyHtml = true;
			mess.Subject = subject;
			mess.Body = body;

			client.Send(mess);
		}
	}
}
