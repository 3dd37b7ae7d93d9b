/*
 * Keeps one subscription row per subject and user, with separate in-app and email flags, through
 * the Entity Framework Core context passed in. Subscribe and Unsubscribe find that row by subject
 * and user, change it and save at once; the two getters return filtered queries.
 */
using Microsoft.EntityFrameworkCore;
using CalveFen.Notifications.Data.Interfaces;
using CalveFen.Notifications.Domain.Models;

namespace CalveFen.Notifications.Data.Repositories
{
    public partial class SubscriptionsRepository : ISubscriptionsRepository
    {
        private readonly NotificationsContext _context;

        public SubscriptionsRepository(NotificationsContext context)
        {
            _context = context;
        }

        public IEnumerable<Subscription> GetBySubject(int subjectId)
        {
            // The query is deferred and runs only when enumerated, so the context must still be
            // alive then.
            return _context.Subscriptions.Where(s => s.SubjectId == subjectId);
        }

        public void Subscribe(int subjectId, string userId, NotificationTypes type, string email)
        {
            var existing = _context.Subscriptions.FirstOrDefault(s => s.SubjectId == subjectId && s.UserId == userId);
            if (existing != null)
            {
                // Any type other than InApp counts as email, and only that branch replaces the
                // stored address.
                if (type == NotificationTypes.InApp)
                    existing.InApp = true;
                else
                {
                    existing.Email = true;
                    existing.UserEmail = email;
                }
            }
            else
            {
                // A new row gets exactly one flag set, for example Email gives Email true and
                // InApp false.
                _context.Subscriptions.Add(new Subscription
                {
                    UserId = userId,
                    SubjectId = subjectId,
                    Email = type == NotificationTypes.Email,
                    UserEmail = email,
                    InApp = type == NotificationTypes.InApp
                });
            }

            _context.SaveChanges();
        }

        public void Unsubscribe(int subjectId, string userId, NotificationTypes type)
        {
            var existing = _context.Subscriptions
                .FirstOrDefault(s => s.SubjectId == subjectId && s.UserId == userId);

            if (existing == null) return;

            // The row is kept even when both flags end up false.
            if (type == NotificationTypes.InApp) existing.InApp = false;
            else existing.Email = false;

            _context.SaveChanges();
        }
        public IEnumerable<Subscription> GetByUser(string userId)
        {
            return _context.Subscriptions.Where(s => s.UserId == userId);
        }
    }
}
