/*
 * Finds the subscriptions, with at least one delivery flag on, of the subject whose Code matches.
 */
using Microsoft.EntityFrameworkCore;
using CalveFen.Core.Domain;
using CalveFen.Notifications.Data.Interfaces;
using CalveFen.Notifications.Domain.Models;

namespace CalveFen.Notifications.Data.Repositories
{
    public partial class SubscriptionsRepository : ISubscriptionsRepository
    {
        public IEnumerable<Subscription> GetEmailSubscriptionsBySubject(NotificationSubjects subject)
        {
            // Not run here: this stays a query and becomes a subquery of the next statement, so a
            // single database query runs at ToList.
            var subjectIds = _context.Subjects.Where(s => s.Code == subject).Select(s => s.Id);
            return _context.Subscriptions.Where(s => subjectIds.Contains(s.SubjectId) && (s.InApp || s.Email)).ToList();
        }
    }
}
