/*
 * Equality comparer for Subscription that counts two subscriptions as equal when their Email flags
 * match.
 */
namespace CalveFen.Notifications.Application.EventHandlers
{
	using System.Collections.Generic;
	using CalveFen.Notifications.Domain.Models;

	internal class SubscriptionComparer : IEqualityComparer<Subscription>
	{
        public bool Equals(Subscription x, Subscription y)
        {
            // A null on either side is never equal, even when both are null.
            if (x == null || y == null)
            {
                return false;
            }
            return y.Email == x.Email;
        }

        public int GetHashCode(Subscription subscription)
        {
            return 0;
        }
    }
}
