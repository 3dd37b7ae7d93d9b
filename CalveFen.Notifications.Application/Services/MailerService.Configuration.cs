/*
 * Gives the partial mailer service the application configuration, kept in a read-only property.
 */
namespace CalveFen.Notifications.Application.Services
{
	using Microsoft.Extensions.Configuration;

	public partial class MailerService
	{
		private IConfiguration Configuration { get; }

		public MailerService(IConfiguration configuration)
		{
			Configuration = configuration;
		}
	}
}
