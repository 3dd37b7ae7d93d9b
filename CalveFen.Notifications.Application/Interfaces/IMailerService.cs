/*
 * Contract for sending one mail with a subject and body to one recipient.
 */
namespace CalveFen.Notifications.Application.Interfaces
{
	public interface IMailerService
	{
		void Send(string recipient, string subject, string body);
	}
}
