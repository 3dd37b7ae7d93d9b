/*
 * Gives the partial subscriptions service its repository through the constructor, kept in a
 * read-only property and passed to no base constructor.
 */
namespace CalveFen.Notifications.Application.Services
{
	using CalveFen.Notifications.Data.Interfaces;

	public partial class SubscriptionsService
	{
		private ISubscriptionsRepository SubscriptionsRepository { get; }

		public SubscriptionsService(ISubscriptionsRepository subscriptionsRepository)
		{
			SubscriptionsRepository = subscriptionsRepository;
		}
	}
}
